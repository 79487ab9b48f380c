/*
 * Gives client code a typed view of an IR receiver record, where each property reads or writes one
 * keyed field of the _dataObject inherited from CoreDeviceLite. Getters replace a null field with
 * a fixed fallback: an empty string, false, or FenlemexButtonState.Unknown. Setters pass values
 * through unchanged. MonitorState is derived on each read by translating ButtonState into the IR
 * receiver's own monitor enum for map display.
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
    /// The class-level attribute makes this device type appear in dynamic views and on maps, and
    /// allows alert configuration on it.
    /// </summary>
    [ClientDisplay(DescriptionId = "Fenlemex.Victor.Objects.FenlemexIRReceiverLite",
                   DisplayInDynamicView = true,
                   ShowInMaps = true,
                   EnableAlertConfiguration = true)]
    public class FenlemexIRReceiverLite : CoreDeviceLite
    {
        /// -------------------------------------------------------------
        /// <summary>
        /// Public default constructor, required by the operator database.
        /// </summary>
        /// -------------------------------------------------------------
        public FenlemexIRReceiverLite():
            base("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver")
        {
        }

        /// -------------------------------------------------------------
        /// <summary>
        /// Public constructor, required by the client tool framework.
        /// </summary>
        /// <param name="dataObject">Core Data Service Object of
        /// underlying server type.</param>
        /// -------------------------------------------------------------
        public FenlemexIRReceiverLite(CoreDSO dataObject):
            base(dataObject, "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver")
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
            // Only delegates, so the text shown for this object comes entirely from
            // CoreDeviceLite.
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
                // A null Name field becomes an empty string; any non-null value must be a string,
                // or the cast throws.
                object propertyValue = _dataObject["Name"]; 
                return (null == propertyValue) ? string.Empty : (string)propertyValue;
            }
            // A null written here is kept in the record and later reads back as an empty string.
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
                // Description follows the same null-to-empty rule as Name.
                object propertyValue = _dataObject["Description"]; 
                return (null == propertyValue) ? string.Empty : (string)propertyValue;
            }
            // The value is stored without validation.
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
                // An absent Enabled field is treated as false.
                object propertyValue = _dataObject["Enabled"]; 
                return (null == propertyValue) ? false : (bool)propertyValue;
            }
            // Stores the flag boxed under the Enabled key.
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
                // Address is kept as free text; absence reads as an empty string.
                object propertyValue = _dataObject["Address"]; 
                return (null == propertyValue) ?
                    string.Empty : (string)propertyValue;
            }
            // No format or uniqueness check is applied before writing.
            set { _dataObject["Address"] = value; }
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
                // Returns an empty string until some tag ID has been stored.
                object propertyValue = _dataObject["LastTagID"]; 
                return (null == propertyValue) ?
                    string.Empty : (string)propertyValue;
            }
            // The ReadOnly flag in the attribute limits only the client display; this setter still
            // writes to the record.
            set { _dataObject["LastTagID"] = value; }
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
                // A missing field yields Unknown, and otherwise the boxed value is unboxed to
                // FenlemexButtonState.
                object propertyValue = _dataObject["ButtonState"]; 
                return (null == propertyValue) ? 
                    FenlemexButtonState.Unknown :
                    (FenlemexButtonState)propertyValue;
            }
            // Writing here changes what MonitorState reports on its next read.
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
        public FenlemexIRMonitorState MonitorState
        { 
            get
            {
                // ButtonOn and ButtonOff map one-to-one onto the IR monitor enum, and ButtonState
                // is re-read for each test.
                if (ButtonState == FenlemexButtonState.ButtonOn)
                {
                    return FenlemexIRMonitorState.ButtonOn;
                }
                if (ButtonState == FenlemexButtonState.ButtonOff)
                {
                    return FenlemexIRMonitorState.ButtonOff;
                }
                // Any button value other than on or off, including a missing field, ends up as
                // Unknown.
                return FenlemexIRMonitorState.Unknown;
            }
        }
    }
}
