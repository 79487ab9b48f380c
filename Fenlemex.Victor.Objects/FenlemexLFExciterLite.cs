/*
 * Wraps an LF exciter record for the client, mapping each property to one keyed field of the
 * _dataObject inherited from CoreDeviceLite. Getters return a fallback when a field is null: an
 * empty string for text, false for flags, and Unknown for the button state. Setters write values
 * straight through. MonitorState combines two stored fields, TagDetected and ButtonState, into one
 * value for map display, and a detected tag takes priority over any button state.
 */
namespace Fenlemex.Victor.Objects
{
    #region Using Directives

    using TORLEVO.Enterprise.Client.Core.Misc;
    using TORLEVO.Enterprise.Client.Core.Objects;
    using Fenlemex.Common.Definitions;
    using LanneDex.CrossFire.Common.DataServiceLayer;
    
    #endregion // Using Directives

    /// <summary>
    /// The class-level attribute enables listing in dynamic views, display on maps, and alert
    /// configuration for LF exciters.
    /// </summary>
    [ClientDisplay(DescriptionId = "Fenlemex.Victor.Objects.FenlemexLFExciterLite",
                   DisplayInDynamicView = true,
                   ShowInMaps = true,
                   EnableAlertConfiguration = true)]
    public class FenlemexLFExciterLite : CoreDeviceLite
    {
        /// -------------------------------------------------------------
        /// <summary>
        /// Public default constructor, required by the operator database.
        /// </summary>
        /// -------------------------------------------------------------
        public FenlemexLFExciterLite():
            base("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexLFExciter")
        {
        }

        /// -------------------------------------------------------------
        /// <summary>
        /// Public constructor, required by the client tool framework.
        /// </summary>
        /// <param name="dataObject">Core Data Service Object of
        /// underlying server type.</param>
        /// -------------------------------------------------------------
        public FenlemexLFExciterLite(CoreDSO dataObject):
            base(dataObject, "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexLFExciter")
        {
        }

        /// -------------------------------------------------------------
        /// <summary>
        /// ToString override.
        /// </summary>
        /// <returns>String representation of the object.</returns>
        /// -------------------------------------------------------------
        public override string ToString()
        {
            // A pass-through to the base ToString, adding nothing of its own.
            return base.ToString();
        }

        /// <summary>
        /// Name.
        /// </summary>
        [ClientDisplay(UserSelectable = true,
                       DisplayInDynamicView = true,
                       DisplayInDefaultDynamicView = true,
                       ReadOnly = false)]
        public override string Name
        {
            get 
            { 
                // A null field gives an empty string; a non-string value in the record would make
                // the cast throw.
                object propertyValue = _dataObject["Name"]; 
                return (null == propertyValue) ? string.Empty : (string)propertyValue;
            }
            // Null is stored as given and reads back as an empty string.
            set { _dataObject["Name"] = value; }
        }

        /// <summary>
        /// Description.
        /// </summary>
        [ClientDisplay(UserSelectable = true,
                       DisplayInDynamicView = true,
                       DisplayInDefaultDynamicView = true,
                       ReadOnly = false)]
        public override string Description
        {
            get 
            { 
                // Description uses the same null-to-empty fallback as Name.
                object propertyValue = _dataObject["Description"]; 
                return (null == propertyValue) ? string.Empty : (string)propertyValue;
            }
            // Written without any check.
            set { _dataObject["Description"] = value; }
        }

        /// <summary>
        /// Enabled.
        /// </summary>
        [ClientDisplay(UserSelectable = true,
                       DisplayInDynamicView = true,
                       DisplayInDefaultDynamicView = true,
                       ReadOnly = false)]
        public override bool Enabled
        {
            get 
            { 
                // If the Enabled field is absent, the exciter reads as disabled.
                object propertyValue = _dataObject["Enabled"]; 
                return (null == propertyValue) ? false : (bool)propertyValue;
            }
            // Stores the flag boxed, which matches the getter's unboxing cast.
            set { _dataObject["Enabled"] = value; }
        }

        /// <summary>
        /// Address.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = false)]
        public virtual string Address
        {
            get 
            { 
                // An unset Address reads as an empty string.
                object propertyValue = _dataObject["Address"]; 
                return (null == propertyValue) ? 
                    string.Empty : (string)propertyValue;
            }
            // Any string is accepted, with no format check.
            set { _dataObject["Address"] = value; }
        }

        /// <summary>
        /// LFID.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = false)]
        public virtual string LFID
        {
            get 
            { 
                // LFID is user-editable text and falls back to an empty string when unset.
                object propertyValue = _dataObject["LFID"]; 
                return (null == propertyValue) ? 
                    string.Empty : (string)propertyValue;
            }
            // LFID is stored unchecked, so duplicates across exciters are not prevented here.
            set { _dataObject["LFID"] = value; }
        }

        /// <summary>
        /// LastTagID.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = true)]
        public virtual string LastTagID
        {
            get 
            { 
                // Empty until a tag ID has been recorded.
                object propertyValue = _dataObject["LastTagID"]; 
                return (null == propertyValue) ? 
                    string.Empty : (string)propertyValue;
            }
            // ReadOnly applies only to the client display; code can still set this.
            set { _dataObject["LastTagID"] = value; }
        }

        /// <summary>
        /// TagDetected.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = true)]
        public virtual bool TagDetected
        {
            get 
            { 
                // An absent flag reads as false, so MonitorState moves on to the button checks.
                object propertyValue = _dataObject["TagDetected"]; 
                return (null == propertyValue) ? false : (bool)propertyValue;
            }
            // Setting this to true makes MonitorState report TagDetected no matter what
            // ButtonState holds.
            set { _dataObject["TagDetected"] = value; }
        }

        /// <summary>
        /// ButtonState.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = true)]
        public virtual FenlemexButtonState ButtonState
        {
            get 
            { 
                // A missing field gives Unknown; otherwise the value is unboxed to the enum.
                object propertyValue = _dataObject["ButtonState"]; 
                return (null == propertyValue) ? 
                    FenlemexButtonState.Unknown :
                    (FenlemexButtonState)propertyValue;
            }
            // Changes here affect MonitorState only while TagDetected is false.
            set { _dataObject["ButtonState"] = value; }
        }

        /// <summary>
        /// MonitorState.
        /// </summary>
        [ClientDisplay(
            UserSelectable = false,
            ShowInMaps = true,
            DisplayInDynamicView = false,
            ReadOnly = true)]
        public FenlemexLFMonitorState MonitorState
        { 
            get
            {
                // The tag check comes first, so a record with TagDetected true and ButtonState
                // ButtonOn reports TagDetected, not ButtonOn.
                if (TagDetected)
                {
                    return FenlemexLFMonitorState.TagDetected;
                }

                // These checks are reached only when no tag is detected, and each one reads
                // ButtonState again from the record.
                if (ButtonState == FenlemexButtonState.ButtonOn)
                {
                    return FenlemexLFMonitorState.ButtonOn;
                }
                if (ButtonState == FenlemexButtonState.ButtonOff)
                {
                    return FenlemexLFMonitorState.ButtonOff;
                }
                // Reached when there is no tag and the button state is neither on nor off, which
                // includes a missing field.
                return FenlemexLFMonitorState.Unknown;
            }
        }
    }
}
