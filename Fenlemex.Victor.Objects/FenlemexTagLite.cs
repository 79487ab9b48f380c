/*
 * Presents a tag record to the client by reading and writing keyed fields of the _dataObject
 * inherited from CoreDeviceLite. Getters turn a null field into an empty string, false, or
 * FenlemexButtonState.Unknown, and setters store values as given. Besides its own TagID, the tag
 * carries a last location ID and name, which the client shows as ReadOnly. MonitorState is derived
 * from ButtonState on each read and is meant for map display.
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
    /// The class-level attribute lets tags appear in dynamic views and on maps, and allows alert
    /// configuration on them.
    /// </summary>
    [ClientDisplay(DescriptionId = "Fenlemex.Victor.Objects.FenlemexTagLite",
                   DisplayInDynamicView = true,
                   ShowInMaps = true,
                   EnableAlertConfiguration = true)]
    public class FenlemexTagLite : CoreDeviceLite
    {
        /// -------------------------------------------------------------
        /// <summary>
        /// Public default constructor, required by the operator database.
        /// </summary>
        /// -------------------------------------------------------------
        public FenlemexTagLite():
            base("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag")
        {
        }

        /// -------------------------------------------------------------
        /// <summary>
        /// Public constructor, required by the client tool framework.
        /// </summary>
        /// <param name="dataObject">Core Data Service Object of
        /// underlying server type.</param>
        /// -------------------------------------------------------------
        public FenlemexTagLite(CoreDSO dataObject):
            base(dataObject, "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag")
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
            // Delegates to the base implementation with no change.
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
                // Null becomes an empty string; a non-string value in the record would make the
                // cast throw.
                object propertyValue = _dataObject["Name"]; 
                return (null == propertyValue) ? string.Empty : (string)propertyValue;
            }
            // A null assignment is stored and later reads back as an empty string.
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
                // Same null-to-empty fallback, applied to the Description field.
                object propertyValue = _dataObject["Description"]; 
                return (null == propertyValue) ? string.Empty : (string)propertyValue;
            }
            // Written through without checks.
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
                // A tag whose Enabled field was never set reads as disabled.
                object propertyValue = _dataObject["Enabled"]; 
                return (null == propertyValue) ? false : (bool)propertyValue;
            }
            // Stored boxed, matching the getter's cast.
            set { _dataObject["Enabled"] = value; }
        }

        /// <summary>
        /// TagID.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = false)]
        public virtual string TagID
        {
            get 
            { 
                // TagID is user-editable here, unlike the location fields below, and reads as an
                // empty string when unset.
                object propertyValue = _dataObject["TagID"]; 
                return (null == propertyValue) ? 
                    string.Empty : (string)propertyValue;
            }
            // Nothing here checks the ID's format or whether another tag uses the same value.
            set { _dataObject["TagID"] = value; }
        }

        /// <summary>
        /// LastLocationID.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = true)]
        public virtual string LastLocationID
        {
            get 
            { 
                // Empty until a location ID has been stored for this tag.
                object propertyValue = _dataObject["LastLocationID"]; 
                return (null == propertyValue) ? 
                    string.Empty : (string)propertyValue;
            }
            // Marked ReadOnly only for display; code can still write the field.
            set { _dataObject["LastLocationID"] = value; }
        }

        /// <summary>
        /// LastLocationName.
        /// </summary>
        [ClientDisplay(
            UserSelectable = true,
            DisplayInDynamicView = true,
            DisplayInDefaultDynamicView = true,
            ReadOnly = true)]
        public virtual string LastLocationName
        {
            get 
            { 
                // The name is kept in its own field, separate from LastLocationID, and nothing
                // here keeps the two in step.
                object propertyValue = _dataObject["LastLocationName"]; 
                return (null == propertyValue) ? 
                    string.Empty : (string)propertyValue;
            }
            // Setting the name does not touch LastLocationID, so a caller updating a location
            // should write both.
            set { _dataObject["LastLocationName"] = value; }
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
                // A missing field gives Unknown; otherwise the stored value is unboxed to the
                // enum.
                object propertyValue = _dataObject["ButtonState"]; 
                return (null == propertyValue) ? 
                    FenlemexButtonState.Unknown :
                    (FenlemexButtonState)propertyValue;
            }
            // A new value here shows up in MonitorState on its next read.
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
        public FenlemexTagMonitorState MonitorState
        { 
            get
            {
                // Translates the two known button states into the tag monitor enum, reading
                // ButtonState from the record for each test.
                if (ButtonState == FenlemexButtonState.ButtonOn)
                {
                    return FenlemexTagMonitorState.ButtonOn;
                }
                if (ButtonState == FenlemexButtonState.ButtonOff)
                {
                    return FenlemexTagMonitorState.ButtonOff;
                }
                // Unknown covers a missing field and any button value other than on or off.
                return FenlemexTagMonitorState.Unknown;
            }
        }
    }
}
