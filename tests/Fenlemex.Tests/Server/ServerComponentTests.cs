/*
 * Drives the running Fenlemex server component with datagrams sent to ELC ports, and checks the
 * property changes recorded on ELCs, receivers, exciters and tags. The tests rely on objects the
 * shared fixture sets up under fixed names, such as ELC A, IR, LF, Tag and Other Tag, along with
 * disabled and template ones. Each test takes a mark, sends, then uses WaitForChange to wait for a
 * last expected change and inspects the list it returns. Sending a valid datagram last means that
 * wait also shows the earlier datagrams were processed.
 */
using System.Collections.Generic;
using System.Linq;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using Fenlemex.Common.Definitions;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.DataServiceLayer;
using Xunit;
using F = Fenlemex.Tests.ComponentFixture;

namespace Fenlemex.Tests.Server
{
    /// <summary>The component connected on the stand-in store, fed datagrams on 127.0.0.1.</summary>
    [Collection("Component")]
    public class ServerComponentTests
    {
        private readonly ComponentFixture _fixture;

        public ServerComponentTests(ComponentFixture fixture)
        {
            _fixture = fixture;
            // xUnit creates a new instance for each test, so Settle runs before every test in the
            // class.
            _fixture.Settle();
        }

        [Fact]
        public void ConnectListensOnEnabledNonTemplateELCPortsUpToOpenPortCount()
        {
            Assert.True(F.IsListening(F.PortC));
            Assert.True(F.IsListening(F.PortA));
            Assert.True(F.IsListening(F.PortD));
            // PortE stays closed although PortC, PortA and PortD listen, which fits the limit the
            // test name gives. The ports of the disabled ELC and the template ELC are not opened.
            Assert.False(F.IsListening(F.PortE));
            Assert.False(F.IsListening(F.PortDisabled));
            Assert.False(F.IsListening(F.PortTemplate));
        }

        [Fact]
        public void ELCButtonSetsELCAndTagStateAndResetsAfterTriggerReset()
        {
            int mark = _fixture.Mark();
            F.Send(F.PortA, F.MacA, "000000", "Button1", "000000", F.TagID);

            List<F.Change> changes = _fixture.WaitForChange(mark, "Tag", "ButtonState", FenlemexButtonState.None);
            // For ELC A, ButtonState goes to ButtonOne, LastTagID is set, then ButtonState resets
            // to None. Tag follows the same pattern, with LastLocationID set to ELC A's MAC and
            // LastLocationName to its name. Only these two objects' changes are compared, in the
            // order they were recorded.
            Assert.Equal(new[] { "ELC A.ButtonState=" + FenlemexButtonState.ButtonOne, "ELC A.LastTagID=" + F.TagID, "ELC A.ButtonState=" + FenlemexButtonState.None,
                                 "Tag.ButtonState=" + FenlemexButtonState.ButtonOne, "Tag.LastLocationID=" + F.MacA, "Tag.LastLocationName=ELC A", "Tag.ButtonState=" + FenlemexButtonState.None },
                changes.Where(c => c.Name == "ELC A" || c.Name == "Tag").Select(c => c.ToString()));
        }

        [Fact]
        public void IRReceiverButtonSetsReceiverAndTagState()
        {
            int mark = _fixture.Mark();
            // The source carries the IR receiver's address, so the press is credited to that
            // receiver. ELC A, which only carried the datagram, records nothing.
            F.Send(F.PortA, F.MacA, F.IRAddress, "Button2", "000000", F.TagID);

            List<F.Change> changes = _fixture.WaitForChange(mark, "Tag", "ButtonState", FenlemexButtonState.None);
            Assert.Contains(changes, c => c.Name == "IR" && c.Property == "ButtonState" && Equals(c.Value, FenlemexButtonState.ButtonTwo));
            Assert.Contains(changes, c => c.Name == "IR" && c.Property == "LastTagID" && Equals(c.Value, F.TagID));
            Assert.Contains(changes, c => c.Name == "Tag" && c.Property == "ButtonState" && Equals(c.Value, FenlemexButtonState.ButtonTwo));
            Assert.Contains(changes, c => c.Name == "Tag" && c.Property == "LastLocationName" && Equals(c.Value, "IR"));
            Assert.DoesNotContain(changes, c => c.Name == "ELC A");
        }

        [Theory]
        [InlineData("000000", true, FenlemexButtonState.None)]
        [InlineData("000003", true, FenlemexButtonState.None)]
        [InlineData("000001", false, FenlemexButtonState.ButtonOne)]
        [InlineData("000002", false, FenlemexButtonState.ButtonTwo)]
        public void LFEventLocatesTheTagOrPressesItsButton(string source, bool located, FenlemexButtonState button)
        {
            int mark = _fixture.Mark();
            F.Send(F.PortA, F.MacA, source, "LF", F.LFID, F.OtherTagID);

            // The test waits first for the exciter's TagDetected to go false and then for the
            // tag's location. Both updates are then in the list that is checked.
            _fixture.WaitForChange(mark, "LF", "TagDetected", false);
            List<F.Change> changes = _fixture.WaitForChange(mark, "Other Tag", "LastLocationName", "LF");
            // The first three LF changes must be TagDetected, ButtonState and LastTagID, in that
            // order. For example, source "000002" gives false, ButtonTwo and the tag ID.
            F.Change[] lf = changes.Where(c => c.Name == "LF").Take(3).ToArray();
            Assert.Equal(new object[] { located, button, F.OtherTagID }, lf.Select(c => c.Value));
            Assert.Contains(changes, c => c.Name == "Other Tag" && c.Property == "ButtonState" && Equals(c.Value, button));
            Assert.Contains(changes, c => c.Name == "Other Tag" && c.Property == "LastLocationID" && Equals(c.Value, F.LFAddress));
        }

        [Fact]
        public void DuplicateWithinDupMesFilTimeIsDropped()
        {
            int mark = _fixture.Mark();
            string message = F.Send(F.PortD, F.MacD, "000000", "Button1", "000000", F.OtherTagID);
            // Passing back the string the first Send returned makes this an exact duplicate.
            // Exactly one ButtonOne change for ELC D shows the duplicate was dropped.
            F.Send(F.PortD, F.MacD, "000000", "Button1", "000000", F.OtherTagID, message);
            // Button2 makes a different datagram that is not dropped, and it gives the wait a
            // change to end on.
            F.Send(F.PortD, F.MacD, "000000", "Button2", "000000", F.OtherTagID);

            List<F.Change> changes = _fixture.WaitForChange(mark, "ELC D", "ButtonState", FenlemexButtonState.ButtonTwo);
            Assert.Single(changes, c => c.Name == "ELC D" && Equals(c.Value, FenlemexButtonState.ButtonOne));
        }

        [Fact]
        public void DisabledTemplateUnknownOrMalformedChangeNothing()
        {
            int mark = _fixture.Mark();
            F.Send(F.PortA, F.MacDisabled, "000000", "Button1", "000000", F.TagID);
            F.Send(F.PortA, F.MacA, F.DisabledIRAddress, "Button1", "000000", F.TagID);
            F.Send(F.PortA, F.MacA, "000000", "Button1", "000000", F.TemplateTagID);
            F.Send(F.PortA, "00:00:00:00:00:99", "000000", "Button1", "000000", F.TagID);
            // Each datagram above is one that should change nothing: the disabled ELC's MAC, the
            // disabled IR address, the template tag, an unknown MAC, and this unterminated XML.
            F.SendRaw(F.PortA, "<ELC><DeviceId>" + F.MacA + "</DeviceId><Event>Button1");
            F.Send(F.PortA, F.MacA, "000000", "Button2", "000000", F.OtherTagID);

            List<F.Change> changes = _fixture.WaitForChange(mark, "Other Tag", "ButtonState", FenlemexButtonState.ButtonTwo);
            Assert.DoesNotContain(changes, c => c.Name == "Tag" || c.Name == "Template Tag" || c.Name == "IR Disabled" || c.Name == "ELC Disabled");
            // ELC A changes LastTagID only once, from the final datagram, so none of the refused
            // datagrams reached it.
            Assert.Single(changes, c => c.Name == "ELC A" && c.Property == "LastTagID");
        }

        [Fact]
        public void SavingAnELCReopensOrClosesItsListener()
        {
            // The ELC is read fresh from the store and put back in finally. ELC C therefore keeps
            // PortC and stays enabled for later tests even when an assert fails.
            FenlemexELC elc = (FenlemexELC)ClientServerConnection.Instance.FindObject(_fixture.ElcC.ObjectKey);
            try
            {
                elc.PortNumber = F.PortTemplate + 10;
                // Saving a new port moves the listener: the new port opens and PortC closes.
                F.Save(elc);
                Assert.True(F.IsListening(F.PortTemplate + 10));
                Assert.False(F.IsListening(F.PortC));

                elc.Enabled = false;
                F.Save(elc);
                Assert.False(F.IsListening(F.PortTemplate + 10));
            }
            finally
            {
                elc.Enabled = true;
                elc.PortNumber = F.PortC;
                F.Save(elc);
            }
            Assert.True(F.IsListening(F.PortC));
        }

        [Fact]
        public void ComponentShutDownAndConnectedAgainListensAndMatches()
        {
            // The same MAC and tag still match after Restart, so connecting again restores both
            // the listeners and the matching.
            _fixture.Restart();

            int mark = _fixture.Mark();
            F.Send(F.PortA, F.MacA, "000000", "Button2", "000000", F.TagID);
            _fixture.WaitForChange(mark, "Tag", "ButtonState", FenlemexButtonState.ButtonTwo);
        }

        [Fact]
        public void FillRequestWithoutObjectsAnswersAnError()
        {
            // An empty object list comes back as a ServerResult carrying a DataServiceException,
            // not as a thrown exception.
            ServerResult result = ClientServerConnection.Instance.ServiceRequest(typeof(IProxyFenlemex).FullName, "FillCCureFenlemexIRReceivers", new List<CoreDSO>(), false);

            Assert.IsType<DataServiceException>(result.Exception);
        }
    }
}
