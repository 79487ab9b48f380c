/*
 * Presents one ELC device record to the client by reading and writing named fields of the
 * inherited data service object, _dataObject, which comes from CoreDeviceLite. Each getter looks
 * up its field by key and turns a null into a fallback: an empty string, false, Unknown, or, for
 * the port, a default that is first written back into the record. Setters store whatever value
 * they are given under the same key, without any checks. MonitorState has no field of its own and
 * is worked out from ButtonState on every read. The ClientDisplay attributes decide which
 * properties the client lists, lets the user edit, or draws on maps.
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
    /// The class-level attribute turns on dynamic view listing, map display and alert configuration
    /// for this device type, and its DescriptionId repeats the class's full name.
    /// </summary>
    [ClientDisplay(DescriptionId = "Fenlemex.Victor.Objects.FenlemexELCLite",
                   DisplayInDynamicView = true,
                   ShowInMaps = true,
                   EnableAlertConfiguration = true)]
    public class FenlemexELCLite : CoreDeviceLite
    {
        /// -------------------------------------------------------------
        /// <summary>
        /// Public default constructor, required by the operator database.
        /// </summary>
        /// -------------------------------------------------------------
        public FenlemexELCLite():
            base("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC")
        {
        }

        /// -------------------------------------------------------------
        /// <summary>
        /// Public constructor, required by the client tool framework.
        /// </summary>
        /// <param name="dataObject">Core Data Service Object of
        /// underlying server type.</param>
        /// -------------------------------------------------------------
        public FenlemexELCLite(CoreDSO dataObject):
            base(dataObject, "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC")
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
            // Adds nothing to the base text and only forwards to CoreDeviceLite, so the display
            // string is whatever the base builds.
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
                // A null field reads as an empty string, so this getter never returns null; a
                // stored value that is not a string would make the cast throw.
                object propertyValue = _dataObject["Name"]; 
                return (null == propertyValue) ? string.Empty : (string)propertyValue;
            }
            // Stores the value as given, null included, so setting null and reading back yields an
            // empty string rather than null.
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
                // Same lookup as Name, but under the Description key.
                object propertyValue = _dataObject["Description"]; 
                return (null == propertyValue) ? string.Empty : (string)propertyValue;
            }
            // No length or content check is made here.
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
                // A missing Enabled field reads as false, so a record whose field was never set
                // shows as disabled.
                object propertyValue = _dataObject["Enabled"]; 
                return (null == propertyValue) ? false : (bool)propertyValue;
            }
            // The bool is stored boxed, which is the form the getter's cast expects to read back.
            set { _dataObject["Enabled"] = value; }
        }

        /// <summary>
        /// MACAddress.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = false)]
        public virtual string MACAddress
        {
            get 
            { 
                // Missing MAC text reads as an empty string, which callers cannot tell apart from
                // an explicitly stored empty string.
                object propertyValue = _dataObject["MACAddress"]; 
                return (null == propertyValue) ?
                    string.Empty : (string)propertyValue;
            }
            // No format check is made on the MAC text; any string, or null, is written as is.
            set { _dataObject["MACAddress"] = value; }
        }

        /// <summary>
        /// PortNumber.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = false)]
        public virtual int PortNumber
        {
            get
            {
                // Unlike the other getters, a missing port is not just replaced on return but
                // persisted.
                object propertyValue = _dataObject["PortNumber"];
                if (null == propertyValue)
                {
                    // Trace for a record with no port: the field is null, 7777 is written into the
                    // record, and the getter calls itself; the second pass finds 7777 and returns
                    // it. This means a plain read can change the record.
                    _dataObject["PortNumber"] = 7777;
                    return PortNumber;
                }
                return (int)propertyValue;
            }
            // Any int is accepted, with no range check against valid port numbers.
            set { _dataObject["PortNumber"] = value; }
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
                // LastTagID falls back to an empty string when the record holds none.
                object propertyValue = _dataObject["LastTagID"]; 
                return (null == propertyValue) ?
                    string.Empty : (string)propertyValue;
            }
            // Although the attribute marks this ReadOnly for the client display, the setter still
            // writes to the record, so code can update it.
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
                // A missing field maps to FenlemexButtonState.Unknown, and a stored value is
                // unboxed straight to the enum.
                object propertyValue = _dataObject["ButtonState"]; 
                return (null == propertyValue) ? 
                    FenlemexButtonState.Unknown :
                    (FenlemexButtonState)propertyValue;
            }
            // Like LastTagID, this is display-ReadOnly but writable from code.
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
        public FenlemexELCMonitorState MonitorState
        { 
            get
            {
                // Each comparison goes through the ButtonState getter, so two record lookups can
                // happen in a single read.
                if (ButtonState == FenlemexButtonState.ButtonOn)
                {
                    return FenlemexELCMonitorState.ButtonOn;
                }
                if (ButtonState == FenlemexButtonState.ButtonOff)
                {
                    return FenlemexELCMonitorState.ButtonOff;
                }
                // A stored Unknown, a missing field, or any other enum value all fall through to
                // Unknown.
                return FenlemexELCMonitorState.Unknown;
            }
        }
    }
}
