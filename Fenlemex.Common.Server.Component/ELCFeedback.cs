/*
 * Reads an XML feedback message into seven string fields plus a UTC timestamp, and can rebuild a
 * compact XML key from three of them. ParseXMLFeedback should run, or the properties be set,
 * before GenerateXMLKey; otherwise the key is built from empty fields. An element missing from the
 * input leaves that field's previous value in place, so reusing one instance for several messages
 * can mix their data.
 */
using System;
using System.Xml;
using System.IO;

namespace Fenlemex.Common.Server.Component
{
    public class ELCFeedback
    {
        private string _deviceId;
        private string _subtype;
        private string _source;
        private string _event;
        private string _message;
        private string _data;
        private string _neuron;
        private DateTime _dateTime;

        public ELCFeedback()
        {
        }

        public void ParseXMLFeedback(string rawXMLData)
        {
            XmlDocument feedbackDoc = new XmlDocument();
            XmlNode feedbackRecord = null;

            // With no resolver, external resources referenced by the input are not fetched while
            // loading.
            feedbackDoc.XmlResolver = null;
            // Malformed XML throws here, before any field is assigned, so a failed parse leaves
            // every field unchanged.
            feedbackDoc.LoadXml(rawXMLData);

            // The XPath "//" takes the first element of that name at any depth in document order,
            // with case-sensitive names; for
            // <a><DeviceId>7</DeviceId><b><DeviceId>9</DeviceId></b></a> the result is "7".
            feedbackRecord = feedbackDoc.SelectSingleNode("//DeviceId");
            if (feedbackRecord != null)
            {
                _deviceId = feedbackRecord.InnerText;
            }

            feedbackRecord = feedbackDoc.SelectSingleNode("//Subtype");
            if (feedbackRecord != null)
            {
                _subtype = feedbackRecord.InnerText;
            }

            feedbackRecord = feedbackDoc.SelectSingleNode("//Source");
            if (feedbackRecord != null)
            {
                _source = feedbackRecord.InnerText;
            }

            feedbackRecord = feedbackDoc.SelectSingleNode("//Event");
            if (feedbackRecord != null)
            {
                _event = feedbackRecord.InnerText;
            }

            feedbackRecord = feedbackDoc.SelectSingleNode("//Message");
            if (feedbackRecord != null)
            {
                _message = feedbackRecord.InnerText;
            }

            feedbackRecord = feedbackDoc.SelectSingleNode("//Data");
            if (feedbackRecord != null)
            {
                _data = feedbackRecord.InnerText;
            }

            feedbackRecord = feedbackDoc.SelectSingleNode("//Neuron");
            if (feedbackRecord != null)
            {
                _neuron = feedbackRecord.InnerText;
            }

            // The timestamp is the time of parsing, not a value from the message. It is set even
            // when no element matched.
            _dateTime = DateTime.Now.ToUniversalTime();
        }

        /// <summary>
        /// Builds &lt;Fenlemex&gt;&lt;Event/&gt;&lt;Message/&gt;&lt;Neuron/&gt;&lt;/Fenlemex&gt;
        /// from only these three fields; with no indentation, equal values give identical strings,
        /// so the result can be compared as a key.
        /// </summary>
        public string GenerateXMLKey()
        {
            XmlDocument feedbackDoc = new XmlDocument();
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);

            XmlNode mainNode = feedbackDoc.CreateElement("Fenlemex");
            feedbackDoc.AppendChild(mainNode);

            //Insert dynamic values
            XmlNode subNode = feedbackDoc.CreateNode(XmlNodeType.Element, "Event", "");
            subNode.InnerText = _event;
            mainNode.AppendChild(subNode);

            subNode = feedbackDoc.CreateNode(XmlNodeType.Element, "Message", "");
            subNode.InnerText = _message;
            mainNode.AppendChild(subNode);

            subNode = feedbackDoc.CreateNode(XmlNodeType.Element, "Neuron", "");
            subNode.InnerText = _neuron;
            mainNode.AppendChild(subNode);


            // The document has no declaration node, so none is written. Event "Start", Message
            // "a<b" and Neuron "n1" give
            // <Fenlemex><Event>Start</Event><Message>a&lt;b</Message><Neuron>n1</Neuron></Fenlemex>.
            feedbackDoc.WriteTo(xmlWriter);
            return stringWriter.ToString();
        }

        /// <summary>
        /// These setters let callers fill fields directly, for example to build a key without
        /// parsing.
        /// </summary>
        public string DeviceId { get { return _deviceId; } set { _deviceId = value; } }
        public string Subtype { get { return _subtype; } set { _subtype = value; } }
        public string Source { get { return _source; } set { _source = value; } }
        public string Event { get { return _event; } set { _event = value; } }
        public string Message { get { return _message; } set { _message = value; } }
        public string Data { get { return _data; } set { _data = value; } }
        public string Neuron { get { return _neuron; } set { _neuron = value; } }
        public DateTime DateTime { get { return _dateTime; } set { _dateTime = value; } }

    }

}
