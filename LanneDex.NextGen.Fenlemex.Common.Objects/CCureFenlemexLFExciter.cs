/*
 * Client-side data object for an LF exciter, built on FenlemexLFExciter with server fill,
 * action-item loading, save-time validation and copying added on top. FillCCureFenlemexLFExciter,
 * whose name is the string in the class's proxy attribute, sends a batch of objects to the
 * IProxyFenlemex service unless no requested property needs it or every object carries the filter
 * context ID. Initialize puts the exciter's ActionItem records into Container before the base
 * class initializes. Validate caps new non-template exciters at 1600, checks Address and LFID
 * format, and requires Name, Address and LFID to be unique. The property overrides forward to the
 * base and carry the UI attributes.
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
    /// Represents a CCureFenlemexLFExciter entity, an Fenlemex LF exciter device.
    /// </summary>
    [UserSelectable]
    [ClassDescription(typeof(CCureFenlemexLFExciter), "CCureFenlemexLFExciterClassDescription")]
    [RemoteServiceRequestProxyObject("FillCCureFenlemexLFExciter")]
    [Guid("EF643F0A-067D-4657-AAB7-904B152F6C60")]
    [DataContract(Namespace = "LanneDex.NextGen.Fenlemex.Common.Objects")]
	public class CCureFenlemexLFExciter : FenlemexLFExciter, ICCureFenlemexLFExciter
    {

        /// <summary>
        /// Cap on stored non-template exciters, checked in Validate only when a new non-template
        /// object is saved. With 1599 stored the save passes and makes 1600; with 1600 stored the
        /// next one is rejected.
        /// </summary>
        private const int _maxObjectCount = 1600;
        /// <summary>
        /// Objects carrying this context ID are left out of the server refresh, so a batch made
        /// only of them never triggers a request.
        /// </summary>
        public static Guid RemoteProxyFilterContextID = new Guid("FC36ED17-645A-418E-AC1F-D2EB492A4B9E");
        public CCureFenlemexLFExciter()
            : base()
        {
        }
        /// <summary>
        /// Takes a batch of objects and the property names wanted, and returns an empty
        /// ServerResult whenever nothing is sent. Its name matches the string in the class's
        /// RemoteServiceRequestProxyObject attribute. A null requestedProperties throws on Count.
        /// </summary>
        private static ServerResult FillCCureFenlemexLFExciter(List<CoreDSO> objects, List<string> requestedProperties, bool forceRefresh)
        {
            // A request is needed when no properties are named or when at least one named property
            // is in NonPersistentCacheProps. For example, a list made only of properties outside
            // that set skips the server and falls through to the empty result.
            if (requestedProperties.Count == 0 || requestedProperties.Where(c => NonPersistentCacheProps.Contains(c)).Count() > 0)
            {
                // Only the objects outside the filter context are sent.
                var queryObjects = objects.Where(c => !c.ContextId.Equals(RemoteProxyFilterContextID)).ToList();
                // If every object carries the filter context ID, the filtered list is empty and no
                // call is made.
                if (queryObjects.Count > 0)
                {
                    // The plural service method gets the whole filtered batch in one call,
                    // together with forceRefresh, and its ServerResult is returned unchanged.
                    return ClientServerConnection.Instance.ServiceRequest(typeof(IProxyFenlemex).FullName, "FillCCureFenlemexLFExciters",
                                                new object[] { queryObjects, forceRefresh });
                }
            }
            return new ServerResult();
        }
        /// <summary>
        /// For a stored exciter with loadContainer set, loads its ActionItem records into
        /// Container. base.Initialize runs in every path that does not throw, including new objects
        /// and loadContainer false.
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
                        // SourceID is the first key value unboxed as int, so a key held as another
                        // type throws InvalidCastException. SourceType is the full class name, so
                        // items recorded against other classes with the same number are not
                        // matched.
                        var parameters = new object[] { (int)ObjectKey.Values[0], ObjectKey.ClassType.FullName };
                        // The as cast yields null for a result that is not an
                        // IDataServiceCollection, and the load is then skipped without error.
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
                        // A data-service failure reaches the caller, so no half-initialized
                        // object is handed out.
                        throw;
                    }
                }
            }
            // Runs after the action items are in Container, so the base class sees them.
            base.Initialize(loadContainer);
        }
        /// <summary>
        /// Throws DataServiceException at the first failed check, in the order below. Templates
        /// skip the object cap and both format checks, but they still face the three uniqueness
        /// checks.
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
                        // The using block disposes the collection even when the limit exception is
                        // thrown inside it. The direct cast throws InvalidCastException if another
                        // collection type comes back.
                        using (var actionItems = (DataServiceCollection)ClientServerConnection.Instance.FindCollection(typeof(CCureFenlemexLFExciter), query, parameters, null, CollectionOptions.Count))
                        {
                            if (actionItems.Count >= _maxObjectCount)
                            {
                                throw new DataServiceException("Max Objects Reached", ClassType)
                                { ReasonCode = DataServiceLayerExceptionCode.GeneralError };
                            }
                        }
                    }
                    // Address and LFID go through the same validator and fail with the same
                    // message, so the message alone does not tell which one failed.
                    if (!Validations.IsAddressValid(Address))
                    {
                        throw new DataServiceException("Invalid Address", ClassType)
                        { ReasonCode = DataServiceLayerExceptionCode.GeneralError };
                    }
                    if (!Validations.IsAddressValid(LFID))
                    {
                        throw new DataServiceException("Invalid Address", ClassType)
                        { ReasonCode = DataServiceLayerExceptionCode.GeneralError };
                    }
                }
                // Uniqueness is checked for templates too. Name is tested before Address and LFID,
                // so a duplicate name is reported ahead of any later duplicate.
                if (!Validations.IsPropertyUnique(this, "Name"))
                {
                    throw new DataServiceException("Name Not Unique", ClassType)
                    { ReasonCode = DataServiceLayerExceptionCode.ObjectNotUnique };
                }
                if (!Validations.IsPropertyUnique(this, "Address"))
                {
                    throw new DataServiceException("Address Not Unique", ClassType)
                    { ReasonCode = DataServiceLayerExceptionCode.ObjectNotUnique };
                }
                if (!Validations.IsPropertyUnique(this, "LFID"))
                {
                    throw new DataServiceException("Address Not Unique", ClassType)
                    { ReasonCode = DataServiceLayerExceptionCode.ObjectNotUnique };
                }
            }
            catch (DataServiceException)
            {
                // Rethrows with the original stack. Exceptions of other types are not caught and
                // also pass out unchanged.
                throw;
            }
        }
        /// <summary>
        /// Copies the editable settings to another exciter. Live status fields such as LastTagID,
        /// TagDetected and ButtonState are not copied here; the base class does the rest. A target
        /// that does not implement ICCureFenlemexLFExciter causes an ArgumentException.
        /// </summary>
        public override void CopyTo(IDataServiceObject newObject)
        {
            ICCureFenlemexLFExciter fenlemexLFExciterObject = newObject as ICCureFenlemexLFExciter;
            if (fenlemexLFExciterObject == null)
            {
                throw new System.ArgumentException("CopyTo of CCureFenlemexLFExciter Object did not get an ICCureFenlemexLFExciter Object passed in.");
            }
            fenlemexLFExciterObject.Description = Description;
            fenlemexLFExciterObject.Enabled = Enabled;
            fenlemexLFExciterObject.Address = Address;
            fenlemexLFExciterObject.LFID = LFID;
            // Reached only after the type check passed and the four fields were set on the target.
            base.CopyTo(newObject);
        }
        public override string ToString()
        {
            return Name;
        }
        /// <summary>
        /// Each property override below only forwards to the base member, so the values live in
        /// FenlemexLFExciter. The overrides exist to attach the UI, selection and tooltip
        /// attributes. Name and Template are marked QuickSearch.
        /// </summary>
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox", QuickSearch = true)]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexLFExciter), "NameToolTipText")]
        public override string Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexLFExciter), "DescriptionToolTipText")]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox")]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexLFExciter), "EnabledToolTipText")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox", QuickSearch = true)]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexLFExciter), "TemplateToolTipText")]
        public override bool Template
        {
            get { return base.Template; }
            set { base.Template = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexLFExciter), "AddressToolTipText")]
        public override string Address
        {
            get { return base.Address; }
            set { base.Address = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable]
        [ToolTipText(typeof(FenlemexLFExciter), "LFIDToolTipText")]
        public override string LFID
        {
            get { return base.LFID; }
            set { base.LFID = value; }
        }
        /// <summary>
        /// LastTagID, TagDetected and ButtonState carry UserSelectableParams.ReadOnly, unlike the
        /// editable properties above. Their setters still write through to the base.
        /// </summary>
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable(UserSelectableParams.ReadOnly)]
        [ToolTipText(typeof(FenlemexLFExciter), "LastTagIDToolTipText")]
        public override string LastTagID
        {
            get { return base.LastTagID; }
            set { base.LastTagID = value; }
        }
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox")]
        [UserSelectable(UserSelectableParams.ReadOnly)]
        [ToolTipText(typeof(FenlemexLFExciter), "TagDetectedToolTipText")]
        public override bool TagDetected
        {
            get { return base.TagDetected; }
            set { base.TagDetected = value; }
        }
        /// <summary>
        /// ButtonState is shown with a ComboBox control, unlike the text boxes and check boxes used
        /// elsewhere.
        /// </summary>
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.ComboBox")]
        [UserSelectable(UserSelectableParams.ReadOnly)]
        [ToolTipText(typeof(FenlemexLFExciter), "ButtonStateToolTipText")]
        public override FenlemexButtonState ButtonState
        {
            get { return base.ButtonState; }
            set { base.ButtonState = value; }
        }
    }
}
