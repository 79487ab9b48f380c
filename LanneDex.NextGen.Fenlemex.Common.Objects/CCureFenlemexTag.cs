/*
 * Client-side data object for a tag, built on FenlemexTag with the same pattern as the LF exciter
 * class: server fill through the proxy method named in the class attribute, ActionItem loading in
 * Initialize, save-time validation and a typed CopyTo. Validate caps new non-template tags at
 * 5000, checks the TagID format, and requires Name and TagID to be unique. The property overrides
 * forward to the base and carry the UI attributes, with the live location and button fields marked
 * read-only.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using LanneDex.CrossFire.Common.Core;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Common.Objects;
using LanneDex.CrossFire.Common.Shared;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using System.Linq;
using Fenlemex.Common.Definitions;
namespace LanneDex.NextGen.Fenlemex.Common.Objects
{
    /// <summary>
    /// Represents a CCureFenlemexTag entity, an Fenlemex tag.
    /// </summary>
    [UserSelectable]
    [ClassDescription(typeof(CCureFenlemexTag), "CCureFenlemexTagClassDescription")]
    [RemoteServiceRequestProxyObject("FillCCureFenlemexTag")]
    [Guid("A80C90A5-A643-40F0-9E87-BE5C86E5F067")]
    [DataContract(Namespace = "LanneDex.NextGen.Fenlemex.Common.Objects")]
	public class CCureFenlemexTag : FenlemexTag, ICCureFenlemexTag
    {

        /// <summary>
        /// Cap on stored non-template tags, 5000 here against 1600 for exciters. With 5000 stored,
        /// a new non-template tag fails Validate. Template saves are not checked, and the count
        /// query covers Template = false only.
        /// </summary>
        private const int _maxObjectCount = 5000;
        /// <summary>
        /// Same GUID as the exciter class's filter field, so one context ID keeps both kinds of
        /// object out of server fills.
        /// </summary>
        public static Guid RemoteProxyFilterContextID = new Guid("FC36ED17-645A-418E-AC1F-D2EB492A4B9E");
        public CCureFenlemexTag()
            : base()
        {
        }
        /// <summary>
        /// Proxy fill hook for tags; it follows the same rules as the exciter version. An empty
        /// property list forces a server request, and only the objects outside the filter context
        /// are sent.
        /// </summary>
        private static ServerResult FillCCureFenlemexTag(List<CoreDSO> objects, List<string> requestedProperties, bool forceRefresh)
        {
            // A list whose names all fall outside NonPersistentCacheProps gets an empty
            // ServerResult without contacting the server.
            if (requestedProperties.Count == 0 || requestedProperties.Where(c => NonPersistentCacheProps.Contains(c)).Count() > 0)
            {
                // Only the objects outside the filter context are sent.
                var queryObjects = objects.Where(c => !c.ContextId.Equals(RemoteProxyFilterContextID)).ToList();
                if (queryObjects.Count > 0)
                {
                    // Sends the filtered batch to the plural service method in one call and
                    // returns its result unchanged.
                    return ClientServerConnection.Instance.ServiceRequest(typeof(IProxyFenlemex).FullName, "FillCCureFenlemexTags",
                                                new object[] { queryObjects, forceRefresh });
                }
            }
            return new ServerResult();
        }
        /// <summary>
        /// For a stored tag with loadContainer set, attaches this tag's ActionItem records before
        /// the base class initializes. A data-service failure is passed on to the caller.
        /// </summary>
        protected override void Initialize(bool loadContainer)
        {
            if (State != ObjectState.New)
            {
                if (loadContainer)
                {
                    try
                    {
                        var query = "SourceID = ? and SourceType = ?";
                        // The first key value is unboxed as int, which throws InvalidCastException
                        // for another type. SourceType is this class's full name, so only
                        // ActionItems recorded against this class and number match.
                        var parameters = new object[] { (int)ObjectKey.Values[0], ObjectKey.ClassType.FullName };
                        // A result that is not an IDataServiceCollection becomes null and skips
                        // the load.
                        var actionItems = ClientServerConnection.Instance.FindCollection(typeof(ActionItem), query, parameters) as IDataServiceCollection;
                        if (actionItems != null)
                        {
                            actionItems.LoadContainerOnEnumeration = false;
                            try
                            {
                                foreach (IDataServiceObject dso in actionItems)
                                {
                                    Container.Add(dso);
                                }
                            }
                            finally
                            {
                                // Disposed also when enumeration throws.
                                actionItems.Dispose();
                            }
                        }
                    }
                    catch (DataServiceException)
                    {
                        // Rethrown unchanged, so the caller sees the failure and base.Initialize
                        // is not reached.
                        throw;
                    }
                }
            }
            // Runs after any ActionItems are in Container. It also runs for new tags and when
            // loadContainer is false.
            base.Initialize(loadContainer);
        }
        /// <summary>
        /// Checks run in order, and the first failure throws DataServiceException. Templates skip
        /// the cap and the TagID format check, but not the Name and TagID uniqueness checks.
        /// </summary>
        protected override void Validate(IDataServiceObject currentOperator)
        {
            try
            {
                if (!Template)
                {
                    if (State == ObjectState.New)
                    {
                        var query = "Template = ?";
                        var parameters = new object[] { false };
                        // Counts stored non-template tags, and the using block disposes the
                        // collection even when the limit is hit. The direct cast throws
                        // InvalidCastException on another collection type.
                        using (var actionItems = (DataServiceCollection)ClientServerConnection.Instance.FindCollection(typeof(CCureFenlemexTag), query, parameters, null, CollectionOptions.Count))
                        {
                            if (actionItems.Count >= _maxObjectCount)
                            {
                                throw new DataServiceException("Max Objects Reached", ClassType)
                                { ReasonCode = DataServiceLayerExceptionCode.GeneralError };
                            }
                        }
                    }
                    // TagID goes through the same validator the exciter class applies to Address
                    // and LFID.
                    if (!Validations.IsAddressValid(TagID))
                    {
                        throw new DataServiceException("Invalid Address", ClassType)
                        { ReasonCode = DataServiceLayerExceptionCode.GeneralError };
                    }
                }
                if (!Validations.IsPropertyUnique(this, "Name"))
                {
                    throw new DataServiceException("Name Not Unique", ClassType)
                    { ReasonCode = DataServiceLayerExceptionCode.ObjectNotUnique };
                }
                // A duplicate TagID fails with ObjectNotUnique. Name is checked first, so a tag
                // that duplicates both reports the name.
                if (!Validations.IsPropertyUnique(this, "TagID"))
                {
                    throw new DataServiceException("Port Number Not Unique", ClassType)
                    { ReasonCode = DataServiceLayerExceptionCode.ObjectNotUnique };
                }
            }
            catch (DataServiceException)
            {
                // Only DataServiceException is caught, and it is rethrown as is. Other exceptions
                // pass out untouched.
                throw;
            }
        }

        /// <summary>
        /// Copies Description, Enabled and TagID to another tag. LastLocationID, LastLocationName
        /// and ButtonState are not copied here. A target that does not implement ICCureFenlemexTag
        /// causes an ArgumentException.
        /// </summary>
        public override void CopyTo(IDataServiceObject newObject)
        {
            ICCureFenlemexTag fenlemexTagObject = newObject as ICCureFenlemexTag;
            if (fenlemexTagObject == null)
            {
                throw new System.ArgumentException("CopyTo of CCureFenlemexTag Object did not get an ICCureFenlemexTag Object passed in.");
            }
            fenlemexTagObject.Description = Description;
            fenlemexTagObject.Enabled = Enabled;
            fenlemexTagObject.TagID = TagID;
            // The base copy runs after the type check and the three field copies.
            base.CopyTo(newObject);
        }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// The overrides below forward to FenlemexTag and exist to carry the UI attributes. Name
        /// and Template are QuickSearch, and TagID is an editable text box.
        /// </summary>
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox", QuickSearch = true)]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexTag), "NameToolTipText")]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexTag), "DescriptionToolTipText")]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox")]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexTag), "EnabledToolTipText")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox", QuickSearch = true)]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexTag), "TemplateToolTipText")]
        public override bool Template
        {
            get { return base.Template; }
            set { base.Template = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexTag), "TagIDToolTipText")]
        public override string TagID
        {
            get { return base.TagID; }
            set { base.TagID = value; }
        }
        /// <summary>
        /// LastLocationID, LastLocationName and ButtonState are marked ReadOnly for selection, yet
        /// their setters still write through to the base.
        /// </summary>
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable(UserSelectableParams.ReadOnly)]
        [ToolTipText(typeof(FenlemexTag), "LastLocationIDToolTipText")]
        public override string LastLocationID
        {
            get { return base.LastLocationID; }
            set { base.LastLocationID = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable(UserSelectableParams.ReadOnly)]
        [ToolTipText(typeof(FenlemexTag), "LastLocationNameToolTipText")]
        public override string LastLocationName
        {
            get { return base.LastLocationName; }
            set { base.LastLocationName = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.ComboBox")]
        [UserSelectable(UserSelectableParams.ReadOnly)]
        [ToolTipText(typeof(FenlemexTag), "ButtonStateToolTipText")]
        public override FenlemexButtonState ButtonState
        {
            get { return base.ButtonState; }
            set { base.ButtonState = value; }
        }
    }
}
