/*
 * Checks ELCFeedback, which parses an ELC XML datagram into string properties and builds a key
 * from part of it. A single datagram constant feeds all three tests, and variants are made from it
 * by string replacement. The tests pin down three behaviours: parsing updates only the elements
 * that are present, a malformed datagram leaves the current values in place, and the generated key
 * ignores DeviceId and Source.
 */
using System.Xml;
using Fenlemex.Common.Server.Component;
using Xunit;

namespace Fenlemex.Tests.Server
{
    public class ELCFeedbackTests
    {
        private const string Datagram = "<ELC><DeviceId>00:1A:2B:3C:4D:5E</DeviceId><Subtype>7</Subtype><Source>000003</Source><Event>LF</Event><Message>42</Message><Data>0000C1</Data><Neuron>001001</Neuron></ELC>";

        [Fact]
        public void ParseReadsEveryElement()
        {
            ELCFeedback feedback = new ELCFeedback();
            feedback.ParseXMLFeedback(Datagram);

            Assert.Equal(new[] { "00:1A:2B:3C:4D:5E", "7", "000003", "LF", "42", "0000C1", "001001" },
                new[] { feedback.DeviceId, feedback.Subtype, feedback.Source, feedback.Event, feedback.Message, feedback.Data, feedback.Neuron });
        }

        [Fact]
        public void MissingElementKeepsTheOldValueAndMalformedInputThrows()
        {
            ELCFeedback feedback = new ELCFeedback();
            feedback.ParseXMLFeedback(Datagram);
            // The second datagram carries only Event, so Neuron keeps "001001" from the first
            // parse.
            feedback.ParseXMLFeedback("<ELC><Event>Button1</Event></ELC>");

            Assert.Equal("Button1", feedback.Event);
            Assert.Equal("001001", feedback.Neuron);
            // The unclosed ELC element throws XmlException. Event stays "Button1", so the broken
            // datagram's Event was not applied.
            Assert.Throws<XmlException>(() => feedback.ParseXMLFeedback("<ELC><Event>Button2</Event>"));
            Assert.Equal("Button1", feedback.Event);
        }

        [Fact]
        public void KeyHoldsOnlyEventMessageAndNeuron()
        {
            ELCFeedback first = new ELCFeedback();
            first.ParseXMLFeedback(Datagram);
            ELCFeedback otherSource = new ELCFeedback();
            // Changing Source and the DeviceId prefix leaves the key unchanged, while changing
            // Message from 42 to 43 changes it.
            otherSource.ParseXMLFeedback(Datagram.Replace("000003", "000001").Replace("00:1A", "00:FF"));
            ELCFeedback otherMessage = new ELCFeedback();
            otherMessage.ParseXMLFeedback(Datagram.Replace(">42<", ">43<"));

            // The key wraps Event, Message and Neuron, in that order, under a Fenlemex root
            // element.
            Assert.Equal("<Fenlemex><Event>LF</Event><Message>42</Message><Neuron>001001</Neuron></Fenlemex>", first.GenerateXMLKey());
            Assert.Equal(first.GenerateXMLKey(), otherSource.GenerateXMLKey());
            Assert.NotEqual(first.GenerateXMLKey(), otherMessage.GenerateXMLKey());
        }
    }
}
