/*
 * Picks the icon and description shown for four Fenlemex device types (ELC, IR receiver, LF
 * exciter and tag) from each device's current monitor state. Each class fills two parallel key
 * arrays in its constructor: image resource keys and description resource keys. LoadCustomImage
 * then sets _currentKey to a position in those arrays. It does this by turning the attached core
 * data object into its lite form and switching on that object's MonitorState enum. When no data
 * object is attached, the key falls back to 0, the first entry of each array.
 */
using Fenlemex.Victor.Objects;
using Fenlemex.Common.Definitions;
using TORLEVO.Enterprise.Client.Core.Misc;
using TORLEVO.Enterprise.Client.Core.MiscControls;
using TORLEVO.Enterprise.Client.Framework.Interfaces;

namespace Fenlemex.Victor.Client
{
    /// <summary>
    /// State image for the ELC device, driven by FenlemexELCMonitorState.
    /// </summary>
    public class FenlemexELCClassImage :StateImageBase
    {
        /// <summary>
        /// Numbered from 1 so each state lines up with its entry in the four-entry key arrays.
        /// Position 0 is left for the case where no data object is attached.
        /// </summary>
        public enum key
        {
            Unknown = 1,
            Button1 = 2,
            Button2 = 3,
        }

        public FenlemexELCClassImage()
        {
            // The first two entries name the same base image, so position 0 (no data object) and
            // position 1 (Unknown) show the same icon. Only Button1 and Button2 get their own
            // status images.
            StateImageKeys = new string[]
            {
                @"FenlemexAddInImage_FenlemexELC",
                @"FenlemexAddInImage_FenlemexELC",
                @"FenlemexAddInImage_FenlemexELCStatus_Button1",
                @"FenlemexAddInImage_FenlemexELCStatus_Button2",
            };

            // Parallel to StateImageKeys, so they must stay the same length and order. Position 0
            // describes the device type; the later entries describe the monitor states.
            StateImageDescriptionKeys = new string[]
            {
                @"Fenlemex.Victor.Objects.FenlemexELCLite",
                @"Fenlemex.Victor.Objects.FenlemexELCMonitorState_Unknown",
                @"Fenlemex.Victor.Objects.FenlemexELCMonitorState_Button1",
                @"Fenlemex.Victor.Objects.FenlemexELCMonitorState_Button2",
            };
        }

        /// <summary>
        /// Each known monitor state maps to its key value. For example, Button2 gives 3, which
        /// selects the fourth image and the fourth description.
        /// </summary>
        public override void LoadCustomImage()
        {
            if (_dataObject != null)
            {
                // The lite form of the core object carries the MonitorState that the switch reads.
                var elc = GuiStaticLibrary.GetLiteDsoFromCoreDso(_dataObject) as FenlemexELCLite;
                switch (elc.MonitorState)
                {
                    case FenlemexELCMonitorState.Unknown:
                        {
                            _currentKey = (int)key.Unknown;
                            break;
                        }
                    case FenlemexELCMonitorState.Button1:
                        {
                            _currentKey = (int)key.Button1;
                            break;
                        }
                    case FenlemexELCMonitorState.Button2:
                        {
                            _currentKey = (int)key.Button2;
                            break;
                        }
                    // Any other state assigns nothing, so _currentKey keeps whatever value it
                    // already had.
                    default:
                        break;
                }
            }
            else
                _currentKey = 0;

        }
    }
    /// <summary>
    /// State image for the IR receiver, following the same layout as the ELC class but driven by
    /// FenlemexIRMonitorState.
    /// </summary>
    public class FenlemexIRReceiverClassImage : StateImageBase
    {
        public enum key
        {
            Unknown = 1,
            Button1 = 2,
            Button2 = 3,
        }

        public FenlemexIRReceiverClassImage()
        {
            // As with the ELC, positions 0 and 1 share the base IR receiver image.
            StateImageKeys = new string[]
            {
                @"FenlemexAddInImage_FenlemexIRReceiver",
                @"FenlemexAddInImage_FenlemexIRReceiver",
                @"FenlemexAddInImage_FenlemexIRReceiverStatus_Button1",
                @"FenlemexAddInImage_FenlemexIRReceiverStatus_Button2",
            };

            StateImageDescriptionKeys = new string[]
            {
                @"Fenlemex.Victor.Objects.FenlemexIRReceiverLite",
                @"Fenlemex.Victor.Objects.FenlemexIRMonitorState_Unknown",
                @"Fenlemex.Victor.Objects.FenlemexIRMonitorState_Button1",
                @"Fenlemex.Victor.Objects.FenlemexIRMonitorState_Button2",
            };
        }

        /// <summary>
        /// Converts to FenlemexIRReceiverLite and maps Unknown, Button1 and Button2 to key values
        /// 1, 2 and 3.
        /// </summary>
        public override void LoadCustomImage()
        {
            if (_dataObject != null)
            {
                var irReceiver = GuiStaticLibrary.GetLiteDsoFromCoreDso(_dataObject) as FenlemexIRReceiverLite;
                switch (irReceiver.MonitorState)
                {
                    case FenlemexIRMonitorState.Unknown:
                        {
                            _currentKey = (int)key.Unknown;
                            break;
                        }
                    case FenlemexIRMonitorState.Button1:
                        {
                            _currentKey = (int)key.Button1;
                            break;
                        }
                    case FenlemexIRMonitorState.Button2:
                        {
                            _currentKey = (int)key.Button2;
                            break;
                        }
                    default:
                        break;
                }
            }
            else
                _currentKey = 0;
        }

    }
    /// <summary>
    /// State image for the LF exciter. It has an extra TagDetected state, so its arrays hold five
    /// entries instead of four.
    /// </summary>
    public class FenlemexLFExciterClassImage : StateImageBase
    {
        /// <summary>
        /// TagDetected takes value 2, which pushes Button1 to 3 and Button2 to 4. Any new state
        /// must be inserted into both arrays at the matching position.
        /// </summary>
        public enum key
        {
            Unknown = 1,
            TagDetected = 2,
            Button1 = 3,
            Button2 = 4,
        }

        public FenlemexLFExciterClassImage()
        {
            StateImageKeys = new string[]
            {
                @"FenlemexAddInImage_FenlemexLFExciter",
                @"FenlemexAddInImage_FenlemexLFExciter",
                @"FenlemexAddInImage_FenlemexLFExciterStatus_TagDetected",
                @"FenlemexAddInImage_FenlemexLFExciterStatus_Button1",
                @"FenlemexAddInImage_FenlemexLFExciterStatus_Button2",
            };

            StateImageDescriptionKeys = new string[]
            {
                @"Fenlemex.Victor.Objects.FenlemexLFExciterLite",
                @"Fenlemex.Victor.Objects.FenlemexLFMonitorState_Unknown",
                @"Fenlemex.Victor.Objects.FenlemexLFMonitorState_TagDetected",
                @"Fenlemex.Victor.Objects.FenlemexLFMonitorState_Button1",
                @"Fenlemex.Victor.Objects.FenlemexLFMonitorState_Button2",
            };
        }

        /// <summary>
        /// Same mapping as the other classes, over the four LF states. For example, TagDetected
        /// sets 2 and selects the TagDetected status image.
        /// </summary>
        public override void LoadCustomImage()
        {
            if (_dataObject != null)
            {
                var lfExciter = GuiStaticLibrary.GetLiteDsoFromCoreDso(_dataObject) as FenlemexLFExciterLite;
                switch (lfExciter.MonitorState)
                {
                    case FenlemexLFMonitorState.Unknown:
                        {
                            _currentKey = (int)key.Unknown;
                            break;
                        }
                    case FenlemexLFMonitorState.TagDetected:
                        {
                            _currentKey = (int)key.TagDetected;
                            break;
                        }
                    case FenlemexLFMonitorState.Button1:
                        {
                            _currentKey = (int)key.Button1;
                            break;
                        }
                    case FenlemexLFMonitorState.Button2:
                        {
                            _currentKey = (int)key.Button2;
                            break;
                        }
                    default:
                        break;
                }
            }
            else
                _currentKey = 0;

        }

    }
    /// <summary>
    /// State image for the tag device, using the same four-entry layout as the ELC class.
    /// </summary>
    public class FenlemexTagClassImage : StateImageBase
    {
        public enum key
        {
            Unknown = 1,
            Button1 = 2,
            Button2 = 3,
        }

        public FenlemexTagClassImage()
        {
            StateImageKeys = new string[]
            {
                @"FenlemexAddInImage_FenlemexTag",
                @"FenlemexAddInImage_FenlemexTag",
                @"FenlemexAddInImage_FenlemexTagStatus_Button1",
                @"FenlemexAddInImage_FenlemexTagStatus_Button2",
            };

            StateImageDescriptionKeys = new string[]
            {
                @"Fenlemex.Victor.Objects.FenlemexTagLite",
                @"Fenlemex.Victor.Objects.FenlemexTagMonitorState_Unknown",
                @"Fenlemex.Victor.Objects.FenlemexTagMonitorState_Button1",
                @"Fenlemex.Victor.Objects.FenlemexTagMonitorState_Button2",
            };
        }

        /// <summary>
        /// Converts to FenlemexTagLite and maps its MonitorState to key values 1 through 3.
        /// Unmatched states leave the key unchanged.
        /// </summary>
        public override void LoadCustomImage()
        {
            if (_dataObject != null)
            {
                var tag = GuiStaticLibrary.GetLiteDsoFromCoreDso(_dataObject) as FenlemexTagLite;
                switch (tag.MonitorState)
                {
                    case FenlemexTagMonitorState.Unknown:
                        {
                            _currentKey = (int)key.Unknown;
                            break;
                        }
                    case FenlemexTagMonitorState.Button1:
                        {
                            _currentKey = (int)key.Button1;
                            break;
                        }
                    case FenlemexTagMonitorState.Button2:
                        {
                            _currentKey = (int)key.Button2;
                            break;
                        }
                    default:
                        break;
                }
            }
            else
                _currentKey = 0;


        }

    }
}
