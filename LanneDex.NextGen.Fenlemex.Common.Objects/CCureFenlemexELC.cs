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
    /// Data-contract class for one ELC. The remote proxy attribute names FillCCureFenlemexELC
    /// below, so renaming that method must also update this attribute string.
    /// </summary>
    [DataContract(Namespace = "LanneDex.NextGen.Fenlemex.Common.Objects")]
    [RemoteServiceRequestProxyObject("FillCCureFenlemexELC")]
    [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
    [ClassDescription(typeof(CCureFenlemexELC), "CCureFenlemexELCClassDescription")]
    [Guid("392BFAAD-C52E-4837-A28C-26854F497E0B")]
    public class CCureFenlemexELC : FenlemexELC, ICCureFenlemexELC
    {
        /// <summary>
        /// Upper bound on non-template ELC objects. It is checked only when a locally created
        /// object is validated, so an existing object can be updated when the count is already at
        /// the limit.
        /// </summary>
        private const int _maxObjectCount = 50;

        /// <summary>
        /// context id used by the remote proxy object 
        /// </summary>
        public static Guid RemoteProxyFilterContextID = new Guid("FC36ED17-645A-418E-AC1F-D2EB492A4B9E");

        /// <summary>
        /// Clients call this function to fill the collection of CCureFenlemexELC objects with additional properties.
        /// </summary>
        /// <param name="objects">Objects to be populated</param>
        /// <param name="requestedProperties">Properties needing to be populated. If blank then all properties must be populated</param>
        /// <param name="forceRefresh">Wheither should get data from the database</param>
        /// <returns>{S_OK,E_FAIL} - if the request fails then objects must be left unchanged</returns>
        private static ServerResult FillCCureFenlemexELC(List<CoreDSO> objects, List<string> requestedProperties, bool forceRefresh)
        {
            // A server round trip is needed when every property is requested (empty list) or when
            // any requested property is in NonPersistentCacheProps. Requests for other properties
            // are answered from the cache.
            if (requestedProperties.Count == 0 ||
                (requestedProperties.Where(c => NonPersistentCacheProps.Contains(c))).Count() > 0)
            {
                // Objects carrying RemoteProxyFilterContextID count as already cached, so only the
                // others are sent to the server.
                var nonCachedObjects = objects.Where(c => !c.ContextId.Equals(RemoteProxyFilterContextID)).ToList();
                // If every object is already tagged with the proxy context, no request is made and
                // an empty ServerResult is returned.
                if (nonCachedObjects.Count > 0)
                {
                    // The server operation name is plural ("FillCCureFenlemexELCs"), unlike this
                    // method's name. Both strings must match their counterparts exactly.
                    return ClientServerConnection.Instance.ServiceRequest(typeof(IProxyFenlemex).FullName,
                                                                      "FillCCureFenlemexELCs",
                                                                      // parameters
                                                                        nonCachedObjects,
                                                                        forceRefresh);
                }
            }

            // all required properties available in cache
            return new ServerResult();
        }

        /// <summary>
        /// Initializes a newly created CCureFenlemexELCs object found in the database.
        /// This method is called when the object is requested from the database.  Use
        /// this method to setup some internal properties such as loading an action item
        /// and security tags.
        /// </summary>
        /// <param name="loadContainer">Flag to request that the container should be loaded
        /// as well.</param>
        protected override void Initialize(bool loadContainer)
        {
            // Load container only if object is requested from database and not locally created.
            if (State != ObjectState.Local)
            {
                // Action items are loaded only for objects read from the database with
                // loadContainer set. Locally created objects skip this step.
                if (loadContainer)
                {
                    // Only DataServiceException is caught. Other exceptions propagate to the
                    // caller.
                    try
                    {
                        // get a list of action item containers from cfg
                        string strWhere = "SourceID = ? and SourceType = ?";
                        // Action items are matched by the first key value, cast to int, and by
                        // this class's full type name. A key whose first value is not an int
                        // throws InvalidCastException here, and that exception is not caught.
                        IDataServiceCollection cfgContainer = ClientServerConnection.Instance.FindCollection(typeof(ActionItem), strWhere,
                            new object[] { (int)ObjectKey.Values[0], ObjectKey.ClassType.FullName }) as IDataServiceCollection;

                        // The "as" cast yields null when the result is not an
                        // IDataServiceCollection. In that case the load is skipped and
                        // initialization continues normally.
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
                                    Container.Add(cfgContainedObject);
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

            // Runs for local objects, for loads with loadContainer false, and after a successful
            // action-item load.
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
            // The catch below only rethrows, so every DataServiceException raised here reaches the
            // caller unchanged.
            try
            {
                // Validate MAC and Port number on external objects (i.e. everything but the Template)
                if (!Template)
                {
                    // The object-count limit applies only to new, locally created non-template
                    // objects. Because the comparison is >=, 49 existing objects allow one more,
                    // while 50 existing objects reject the new one.
                    if (State == ObjectState.Local)
                    {
                        string strWhere = "Template = ?";
                        // Caching of countable results is disabled so the count reflects the
                        // current database state, not a cached count.
                        using (DataServiceCollection dataServiceShellCollection = (DataServiceCollection)ClientServerConnection.Instance.FindCollection(typeof(CCureFenlemexELC), strWhere, new object[] { false }, null, CollectionOptions.DisableCachingCountableResults))
                        {
                            if (dataServiceShellCollection.Count >= _maxObjectCount)
                            {
                                throw new DataServiceException("Max Objects Reached", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotValid };
                            }
                        }
                    }

                    // Address, port and timeout checks apply to non-template objects only, so
                    // templates may hold values that fail these checks.
                    if (!Validations.IsMACValid(MACAddress))
                    {
                        throw new DataServiceException("Invalid Mac", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotValid };
                    }

                    // Port and timeout are passed to the validators as decimal strings from
                    // int.ToString(), so the rule is checked on their text form.
                    if (!Validations.IsPortNumberValid(this.PortNumber.ToString()))
                    {
                        throw new DataServiceException("Invalid Port Number", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotValid };
                    }

                    if (!Validations.IsTimeValid(this.CommTimeOut.ToString()))
                    {
                        throw new DataServiceException("Invalid Time", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotValid };
                    }
                }

                // Name and MAC uniqueness are checked for templates as well as ordinary objects.
                if (!Validations.IsPropertyUnique(this, "Name"))
                {
                    throw new DataServiceException("Name Not Unique", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotUnique };
                }

                if (!Validations.IsPropertyUnique(this, "MACAddress"))
                {
                    // A duplicate MAC uses the same "Invalid Mac" message as a malformed MAC. The
                    // reason code (ObjectNotUnique here, ObjectNotValid above) is what
                    // distinguishes the two cases.
                    throw new DataServiceException("Invalid Mac", ClassType) { ReasonCode = DataServiceLayerExceptionCode.ObjectNotUnique };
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
            // The target must implement ICCureFenlemexELC. A null or any other type raises
            // ArgumentException before any field is written.
            ICCureFenlemexELC fenlemexELCObject = newObject as ICCureFenlemexELC;

            if (fenlemexELCObject == null)
            {
                throw new ArgumentException("CopyTo of CCureFenlemexELC Object did not get an ICCureFenlemexELC Object passed in.");
            }

            // Name, CommTimeOut, CommunicationStatus, LastTagID and ButtonState are not copied
            // here. Any copying of those is left to base.CopyTo.
            fenlemexELCObject.Description = this.Description;
            fenlemexELCObject.Enabled = this.Enabled;
            fenlemexELCObject.MACAddress = this.MACAddress;
            fenlemexELCObject.PortNumber = this.PortNumber;

            // Runs after the fields above are set, so anything base.CopyTo writes to the same
            // members takes precedence.
            base.CopyTo(newObject);
        }

        /// <summary>
        /// returns a useful string representation of this object
        /// </summary>
        /// <returns>String, the name of the ELC</returns>
        public override string ToString()
        {
            // Returns Name as-is, which may be null.
            return this.Name;
        }

        /// <summary>
        /// Gets or sets the unique identifier for the ELC.
        /// </summary>
        /// <value>String representing the unique identifier for the ELC.</value>
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        [ToolTipText(typeof(FenlemexELC), "NameToolTipText")]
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
        /// Gets or sets the free form description of the ELC.
        /// </summary>
        /// <value>String representing the free form description of the ELC.</value>
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [ToolTipText(typeof(FenlemexELC), "DescriptionToolTipText")]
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
        /// Gets or sets a value indicating whether or not the ELC is enabled.
        /// </summary>
        /// <value>Boolean determining whether or not the ELC is enabled or not.</value>
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox")]
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        [ToolTipText(typeof(FenlemexELC), "EnabledToolTipText")]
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
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.CheckBox", QuickSearch = true)]
        [ToolTipText(typeof(FenlemexELC), "TemplateToolTipText")]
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
        /// Gets or sets a value indicating the communication status of the ELC.
        /// </summary>
        /// <value>The real-time communication status of the ELC.</value>
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.ComboBox")]
        [ToolTipText(typeof(FenlemexELC), "CommunicationStatusToolTipText")]
        [UserSelectable(UserSelectableParams.PropertyOnlySelectable)]
        public override CommunicationStateEnum CommunicationStatus
        {
            get
            {
                return base.CommunicationStatus;
            }

            set
            {
                base.CommunicationStatus = value;
            }
        }

        /// <summary>
        /// Gets or sets the MAC address of the CCure ELC device.
        /// </summary>
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        [ToolTipText(typeof(FenlemexELC), "MACAddressToolTipText")]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        public override string MACAddress
        {
            get
            {
                return base.MACAddress;
            }

            set
            {
                base.MACAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the port number of the CCure ELC device.
        /// </summary>
        [ToolTipText(typeof(FenlemexELC), "PortNumberToolTipText")]
        [UserSelectable(UserSelectableParams.PropertyUserSelectable)]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        public override int PortNumber
        {
            get
            {
                return base.PortNumber;
            }

            set
            {
                base.PortNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the timeout of the CCure ELC device.
        /// </summary>
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [UserSelectable(UserSelectableParams.PropertyOnlySelectable)]
        [ToolTipText(typeof(FenlemexELC), "CommTimeOutToolTipText")]
        public override int CommTimeOut
        {
            get
            {
                return base.CommTimeOut;
            }

            set
            {
                base.CommTimeOut = value;
            }
        }

        /// <summary>
        /// Gets or sets the Last Tag ID of the CCure ELC device.
        /// </summary>
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox")]
        [ToolTipText(typeof(FenlemexELC), "LastTagIDToolTipText")] 
        [UserSelectable(UserSelectableParams.PropertyLookupOnly)]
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
        /// This and LastTagID are lookup-only properties, while CommunicationStatus and CommTimeOut
        /// are marked PropertyOnlySelectable.
        /// </summary>
        [UserSelectable(UserSelectableParams.PropertyLookupOnly)]
        [UserInterfaceProperty(ControlType = "LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.ComboBox")]
        [ToolTipText(typeof(FenlemexELC), "ButtonStateToolTipText")]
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
