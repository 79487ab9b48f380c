namespace LanneDex.NextGen.Fenlemex.Common.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using global::Fenlemex.Common.Definitions;
    using LanneDex.CrossFire.Common.ClientInterfaceLayer;
    using LanneDex.CrossFire.Common.Core;
    using LanneDex.CrossFire.Common.DataServiceLayer;
    using LanneDex.CrossFire.Common.Objects;
    using LanneDex.CrossFire.Common.Shared;
    using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;

    /// <summary>
    /// CCureFenlemexIRReceiver class the implementation of the ICCureFenlemexIRReceiver interface
    /// </summary>
    [DataContract(Namespace = "LanneDex.NextGen.Fenlemex.Common.Objects")]
    [RemoteServiceRequestProxyObject("FillCCureFenlemexIRReceiver")]
    [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
    [ClassDescription(typeof(CCureFenlemexIRReceiver), "CCureFenlemexIRReceiverClassDescription")]
    [Guid("C547FF18-F071-4175-BD96-9AA21F208376")]
    public class CCureFenlemexIRReceiver : FenlemexIRReceiver, ICCureFenlemexIRReceiver
    {
        /// <summary>
        /// Upper bound on non-template IR receivers. It is checked only when a locally created
        /// object is validated.
        /// </summary>
        private const int _maxObjectCount = 750;

        /// <summary>
        /// context id used by the remote proxy object 
        /// </summary>
        public static Guid RemoteProxyFilterContextID = new Guid("FC36ED17-645A-418E-AC1F-D2EB492A4B9E");

        /// <summary>
        /// Clients call this function to fill the collection of CCureFenlemexIRReceiver objects with additional properties.
        /// </summary>
        /// <param name="objects">Objects to be populated</param>
        /// <param name="requestedProperties">Properties needing to be populated. If blank then all properties must be populated</param>
        /// <param name="forceRefresh">Wheither should get data from the database</param>
        /// <returns>{S_OK,E_FAIL} - if the request fails then objects must be left unchanged</returns>
        private static ServerResult FillCCureFenlemexIRReceiver(List<CoreDSO> objects, List<string> requestedProperties, bool forceRefresh)
        {
            // A server call is needed when all properties are requested (empty list) or when any
            // requested property is in NonPersistentCacheProps.
            if (requestedProperties.Count == 0 ||
                (requestedProperties.Where(c => NonPersistentCacheProps.Contains(c))).Count() > 0)
            {
                // Objects tagged with RemoteProxyFilterContextID are treated as cached, so only the
                // others are sent to the server.
                var nonCachedObjects = objects.Where(c => !c.ContextId.Equals(RemoteProxyFilterContextID)).ToList();
                if (nonCachedObjects.Count > 0)
                {
                    // The server operation name is plural ("FillCCureFenlemexIRReceivers"). It
                    // must match the proxy-side name exactly.
                    return ClientServerConnection.Instance.ServiceRequest(typeof(IProxyFenlemex).FullName,
                                                                      "FillCCureFenlemexIRReceivers",
                                                                      // parameters
                                                                        nonCachedObjects,
                                                                        forceRefresh);
                }
            }

            // all required properties available in cache
            return new ServerResult();
        }

        /// <summary>
        /// Initializes a newly created CCureFenlemexIRReceiver object found in the database.
        /// This method is called when the object is requested from the database.  Use
        /// this method to setup some internal properties such as loading an action item
        /// and security tags.
        /// </summary>
        /// <param name="loadContainer">Flag to request that the container should be loaded
        /// as well.</param>
        protected override void Initialize(bool loadContainer)
        {
            // Load container only if object is requested from database and not locally created.
            if (this.State != ObjectState.Local)
            {
                // Action items are loaded only for objects read from the database with
                // loadContainer set.
                if (loadContainer)
                {
                    try
                    {
                        // get a list of action item containers from cfg
                        string strWhere = "SourceID = ? and SourceType = ?";
                        // Action items are selected by the first key value, cast to int, and by
                        // this class's full type name. A non-int key throws InvalidCastException,
                        // which is not caught here.
                        IDataServiceCollection cfgContainer = ClientServerConnection.Instance.FindCollection(typeof(LanneDex.CrossFire.Common.Objects.ActionItem), strWhere,
                            new object[] { (int)ObjectKey.Values[0], ObjectKey.ClassType.FullName }) as IDataServiceCollection;

                        // A result that is not an IDataServiceCollection becomes null and is
                        // skipped.
                        if (cfgContainer != null)
                        {
                            // don't plan to modify returned object so remove any container
                            // this will improve the performance.
                            cfgContainer.LoadContainerOnEnumeration = false;

                            try
                            {
                                // found the list of container update current cfg container
                                foreach (IDataServiceObject cfgContainedObject in cfgContainer)
                                {
                                    // No need refresh from Db
                                    this.Container.Add(cfgContainedObject);
                                }
                            }
                            finally
                            {
                                // Disposed also when enumeration throws.
                                cfgContainer.Dispose();
                            }
                        }
                    }
                    catch (DataServiceException)
                    {
                        // A data service failure reaches the caller, so no half-initialized
                        // object is handed out.
                        throw;
                    }
                }
            }

            base.Initialize(loadContainer);
        }

        /// <summary>
        /// Validates that this object is valid and consistent with the model.  An
        /// Exception is thrown if the object is in-valid.  This method acts as a
        /// place to centralize all validation for an object.  BEFORE_NEW, AFTER_NEW,
        /// BEFORE_UPDATE, AFTER_UPDATE, BEFORE_DELETE and AFTER_DELETE events add
        /// extra validation using the ActionItem container.
        /// </summary>
        protected override void Validate(IDataServiceObject currentOperator)
        {
            // The catch below only rethrows DataServiceException. Other exception types also
            // propagate.
            try
            {
                // Validate the Address on external non-template CCure IR Receiver objects
                if (!Template)
                {
                    // The limit is checked only for new non-template objects. With 749 existing,
                    // one more is allowed; with 750, the new object is rejected.
                    if (State == ObjectState.Local)
                    {
                        string strWhere = "Template = ?";
                        using (DataServiceCollection dataServiceShellCollection = (DataServiceCollection)ClientServerConnection.Instance.FindCollection(
                            typeof(CCureFenlemexIRReceiver),
                            strWhere,
                            new object[] { false },
                            null,
                            CollectionOptions.DisableCachingCountableResults))
                        {
                            if (dataServiceShellCollection.Count >= _maxObjectCount)
                            {
                                throw new DataServiceException("Max Objects Reached", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotValid };
                            }
                        }
                    }

                    // The address format is checked for non-template objects only. Uniqueness
                    // below is checked for all objects, templates included.
                    if (!Validations.IsAddressValid(Address))
                    {
                        throw new DataServiceException("Invalid Address", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotValid };
                    }
                }

                if (!Validations.IsPropertyUnique(this, "Name"))
                {
                    throw new DataServiceException("Name Not Unique", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotUnique };
                }

                if (!Validations.IsPropertyUnique(this, "Address"))
                {
                    throw new DataServiceException("Address Not Unique", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotUnique };
                }
            }
            catch (DataServiceException)
            {
                throw;
            }
        }

        /// <summary>
        /// Copy properties of this object to passed object
        /// </summary>
        /// <param name="newObject"> new object that should get members copied from this object</param>
        public override void CopyTo(IDataServiceObject newObject)
        {
            // Any target that is not an ICCureFenlemexIRReceiver, null included, raises
            // ArgumentException before any write.
            ICCureFenlemexIRReceiver irReceiverObject = newObject as ICCureFenlemexIRReceiver;

            if (irReceiverObject == null)
            {
                throw new ArgumentException("CopyTo of CCureFenlemexIRReceiver Object did not get an ICCureFenlemexIRReceiver Object passed in.");
            }

            // Name and LastTagID are not copied here. Any copying of those is left to base.CopyTo,
            // which runs last.
            irReceiverObject.Description = this.Description;
            irReceiverObject.Enabled = this.Enabled;
            irReceiverObject.Address = this.Address;

            base.CopyTo(newObject);
        }

        /// <summary>
        /// returns a useful string representation of this object
        /// </summary>
        /// <returns>String, the name of the CCureFenlemexIRReceiver</returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Gets or sets the unique Name of the IRReceiver.
        /// </summary>
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        [ToolTipText(typeof(FenlemexIRReceiver), "NameToolTipText")]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox", QuickSearch = true)]
        public override string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the free form description of the IRReceiver.
        /// </summary>
        [ToolTipText(typeof(FenlemexIRReceiver), "DescriptionToolTipText")]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        public override string Description
        {
            get
            {
                return base.Description;
            }

            set
            {
                base.Description = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the IRReceiver is enabled or not.
        /// </summary>
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox")]
        [ToolTipText(typeof(FenlemexIRReceiver), "EnabledToolTipText")]
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            set
            {
                base.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the object is not intended for
        /// production use by clients.  Templates are selectable and searchable by user groups
        /// when the user group has permissions to set template objects.
        /// </summary>
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        [ToolTipText(typeof(FenlemexIRReceiver), "TemplateToolTipText")]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox", QuickSearch = true)]
        public override bool Template
        {
            get
            {
                return base.Template;
            }

            set
            {
                base.Template = value;
            }
        }

        /// <summary>
        /// Gets or sets the address of the IRReceiver device.
        /// </summary>
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        [ToolTipText(typeof(FenlemexIRReceiver), "AddressToolTipText")]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        public override string Address
        {
            get
            {
                return base.Address;
            }

            set
            {
                base.Address = value;
            }
        }

        /// <summary>
        /// Gets or sets the Last Tag ID as read from the IRReceiver device.
        /// </summary>
        [UserSelectable(UserSelectableParams.PropertyLookupOnly)]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [ToolTipText(typeof(FenlemexIRReceiver), "LastTagIDToolTipText")]
        public override string LastTagID
        {
            get
            {
                return base.LastTagID;
            }

            set
            {
                base.LastTagID = value;
            }
        }

        /// <summary>
        /// Lookup-only, like LastTagID.
        /// </summary>
        [UserSelectable(UserSelectableParams.PropertyLookupOnly)]
        [ToolTipText(typeof(FenlemexIRReceiver), "ButtonStateToolTipText")]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.ComboBox")]
        public override FenlemexButtonState ButtonState
        {
            get
            {
                return base.ButtonState;
            }

            set
            {
                base.ButtonState = value;
            }
        }
    }
}
