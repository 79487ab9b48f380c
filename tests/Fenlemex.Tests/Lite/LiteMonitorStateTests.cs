/*
 * Checks how each lite client object derives MonitorState from the properties of the data object
 * it wraps. Each test writes ButtonState through the object's string indexer and then reads
 * MonitorState from the same lite instance. The lite instance is never recreated, so every later
 * write must show through it. For the ELC, the IR receiver and the tag, ButtonOne maps to
 * ButtonOn, ButtonTwo maps to ButtonOff and None maps to Unknown. Each uses its own monitor-state
 * enum. The LF exciter adds TagDetected on top of that mapping.
 */
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using Fenlemex.Common.Definitions;
using Fenlemex.Victor.Objects;
using LanneDex.CrossFire.Common.DataServiceLayer;
using Xunit;

namespace Fenlemex.Tests.Lite
{
    /// <summary>
    /// The client's lite objects wrap the data object the host hands them; the server component
    /// writes ButtonState (and an exciter's TagDetected) into that object by name.
    /// </summary>
    public class LiteMonitorStateTests
    {
        [Fact]
        public void ELCMonitorStateFollowsButtonState()
        {
            FenlemexELC elc = new FenlemexELC();
            // The lite is created once, before any write. Every assert below reads this same
            // instance after a new value has been written.
            FenlemexELCLite lite = new FenlemexELCLite(new CoreDSO(elc));

            elc["ButtonState"] = FenlemexButtonState.ButtonOne;
            Assert.Equal(FenlemexELCMonitorState.ButtonOn, lite.MonitorState);
            elc["ButtonState"] = FenlemexButtonState.ButtonTwo;
            Assert.Equal(FenlemexELCMonitorState.ButtonOff, lite.MonitorState);
            // Setting None after ButtonTwo must give Unknown. This shows the state is not held
            // over from the previous press.
            elc["ButtonState"] = FenlemexButtonState.None;
            Assert.Equal(FenlemexELCMonitorState.Unknown, lite.MonitorState);
        }

        [Fact]
        public void IRReceiverMonitorStateFollowsButtonState()
        {
            FenlemexIRReceiver ir = new FenlemexIRReceiver();
            FenlemexIRReceiverLite lite = new FenlemexIRReceiverLite(new CoreDSO(ir));

            ir["ButtonState"] = FenlemexButtonState.ButtonOne;
            Assert.Equal(FenlemexIRMonitorState.ButtonOn, lite.MonitorState);
            ir["ButtonState"] = FenlemexButtonState.ButtonTwo;
            Assert.Equal(FenlemexIRMonitorState.ButtonOff, lite.MonitorState);
            ir["ButtonState"] = FenlemexButtonState.None;
            Assert.Equal(FenlemexIRMonitorState.Unknown, lite.MonitorState);
        }

        [Fact]
        public void LFExciterMonitorStateShowsTagDetectedFirstThenButtonState()
        {
            FenlemexLFExciter lf = new FenlemexLFExciter();
            FenlemexLFExciterLite lite = new FenlemexLFExciterLite(new CoreDSO(lf));

            // TagDetected takes precedence over ButtonState. With both set, MonitorState is
            // TagDetected, and ButtonOne only shows as ButtonOn once TagDetected goes false.
            lf["TagDetected"] = true;
            lf["ButtonState"] = FenlemexButtonState.ButtonOne;
            Assert.Equal(FenlemexLFMonitorState.TagDetected, lite.MonitorState);
            lf["TagDetected"] = false;
            Assert.Equal(FenlemexLFMonitorState.ButtonOn, lite.MonitorState);
            lf["ButtonState"] = FenlemexButtonState.ButtonTwo;
            Assert.Equal(FenlemexLFMonitorState.ButtonOff, lite.MonitorState);
            // With TagDetected already false, None falls through to Unknown just as it does for
            // the other three types.
            lf["ButtonState"] = FenlemexButtonState.None;
            Assert.Equal(FenlemexLFMonitorState.Unknown, lite.MonitorState);
        }

        [Fact]
        public void TagMonitorStateFollowsButtonState()
        {
            FenlemexTag tag = new FenlemexTag();
            FenlemexTagLite lite = new FenlemexTagLite(new CoreDSO(tag));

            // The tag follows the same three-way mapping as the ELC and the IR receiver, through
            // FenlemexTagMonitorState.
            tag["ButtonState"] = FenlemexButtonState.ButtonOne;
            Assert.Equal(FenlemexTagMonitorState.ButtonOn, lite.MonitorState);
            tag["ButtonState"] = FenlemexButtonState.ButtonTwo;
            Assert.Equal(FenlemexTagMonitorState.ButtonOff, lite.MonitorState);
            tag["ButtonState"] = FenlemexButtonState.None;
            Assert.Equal(FenlemexTagMonitorState.Unknown, lite.MonitorState);
        }
    }
}
