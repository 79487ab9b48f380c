namespace TORLEVO.Enterprise.Client.Framework.AddIn
{
	using System;
	using System.Collections.ObjectModel;
	using System.Data;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Controls;
	using System.Reflection;

	using System.AddIn;

	using System.Xml.XPath;

	using SelbeTix;

	using TORLEVO.Enterprise.Client.Framework.Interfaces;
	using TORLEVOInterface = TORLEVO.Enterprise.Client.Framework.Interfaces;

	using Utilities = TORLEVO.Enterprise.Client.Framework.Utilities;

	///<summary>AddIn User Control Base class.</summary>
	public class UserControlBase : UserControl, ISystemClient, IUserControlBase, IAppServices
	{
		#region Class Members

		/// <summary>
		/// true if the current instance is in Visual Studio's Design Mode.
		/// </summary>
		bool _isInDesignMode;

		///<summary>Encapsulated functionality.</summary>
		SystemClient _helper;
		///<summary>Derived assembly</summary>
		Assembly _realAssembly;

		///<summary>Class holding local resources.</summary>
		protected ManagedResources LocalResources
		{
			get
			{
				if (_isInDesignMode)
					return null;

				return this._helper.LocalResources;
			}
		}

		///<summary>Class holding local resources.</summary>
		protected IAppServices ServiceProvider
		{
			get
			{
				if (_isInDesignMode)
					return null;

				return this._helper.ServiceProvider;
			}
		}

		///<summary>UI args.</summary>
		protected DataSet GuiArgs
		{
			get
			{
				if (_isInDesignMode)
					return null;

				return this._helper.OptionalArgs;
			}
		}
		#endregion

		#region ISystemClient and IUserControlBase Interface

		/// <summary>
		/// This can be set by the derived class, however it will default
		/// to the AddIn Assembly Name minus any extraneous bits.
		/// </summary>
		private string _AddInName = null;
		///<summary>Add-in Name.</summary>
		public string AddInName
		{
			get
			{
				if (string.IsNullOrEmpty(this._AddInName))
				{
					// On the first read with no name set, the name is resolved once and cached in
					// _AddInName, so later reads skip the lookup. An explicit setter value always
					// wins because the lookup runs only while the field is null or empty.
					Utilities.DebugTrace(
						"seek for: {0} [by: {1}]",
						this.DerivedAssembly.GetName().Name,
						this.GetType().FullName
						);

					// The parent add-in's name is preferred over any guess. This needs
					// ServiceProvider, which is null in design mode, so there the code always
					// falls through to the assembly-name guess.
					IAppServices appServ = this.ServiceProvider;

					if (null != appServ
						&& appServ.Implements(typeof(AddInBase)))
					{
						Utilities.DebugTrace("seek via: {0}", appServ.GetType().Name);
						this._AddInName = (appServ as AddInBase).AddInName;
						Utilities.DebugTrace("from parent AddIn: {0}", this._AddInName);
					}

					// This is the fallback when there is no parent AddInBase or the parent gave an
					// empty name. It derives the name from the derived assembly's simple name.
					if (string.IsNullOrEmpty(this._AddInName))
					{
						// Oh-oh - no parents, jiggery-pokery time!

						string addInName = this.DerivedAssembly.GetName().Name;
						Utilities.WarningTrace("guess based on AssemblyName: {0}", addInName);
						// Only the last dot-separated segment is kept. For example,
						// "Acme.Tools.ChartAddIn" becomes "ChartAddIn".
						if (addInName.Contains("."))
						{
							string[] bits = addInName.Split('.');
							addInName = bits[bits.Length - 1];
							Utilities.WarningTrace("refine guess: {0}", addInName);
						}
						// A trailing "AddIn" is stripped in any letter case, using its length of
						// 5. For example, "ChartAddIn" becomes "Chart". A name that is exactly
						// "AddIn" becomes empty, which is reported just below.
						if (addInName.EndsWith("AddIn", StringComparison.OrdinalIgnoreCase))
						{
							addInName = addInName.Substring(0, addInName.Length - 5);
							Utilities.WarningTrace("refine guess: {0}", addInName);
						}
						this._AddInName = addInName;
					}

					// The name can still be empty here, in which case the getter returns empty and
					// the lookup repeats on the next read.
					if (string.IsNullOrEmpty(this._AddInName))
					{
						Utilities.ErrorTrace("AddInName not found for: {0}", this.GetType().FullName);
					}
				}
				return this._AddInName;
			}
			set
			{
				this._AddInName = value;
			}
		}

		/// <summary>
		/// Name of the Derived AddIn Assembly.
		/// </summary>
		public Assembly DerivedAssembly
		{
			get
			{
				if (this._isInDesignMode)
					return null;

				return this._realAssembly;
			}
		}

		///<summary>Identifier of the currently loaded instance.</summary>
		public string InstanceId
		{
			get
			{
				return this._helper.InstanceId;
			}
		}

		/// <summary>Construct the object.</summary>
		public UserControlBase()
		{
			// Designer detection must come first. In design mode no helper or assembly is created,
			// so every member that dereferences _helper without its own design-mode guard would
			// throw under the designer.
			this._isInDesignMode = System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);
			if (this._isInDesignMode == false)
			{
				// GetType() here is the most-derived type, so the assembly is the plug-in's own
				// and not this framework's. Resources, settings and name guessing all key off it.
				this._realAssembly = this.GetType().Assembly;

				this._helper = new SystemClient(this._realAssembly, this);

				// This getter is read only for its side effect, forcing the helper's local
				// resources to load during construction.
				ManagedResources temp = this.LocalResources;
			}
		}
		#endregion

		#region ISystemClient and IUserControlBase Methods

		/// <summary>
		/// Initialize the object.
		/// </summary>
		/// <param name="appServices">The Services Provider object.</param>
		/// <param name="uniqueInstance">The name of the AddIn Instance.</param>
		/// <param name="optionalArgs">Version and such.</param>
		public virtual void Initialize(IAppServices appServices, string uniqueInstance,
			DataSet optionalArgs)
		{
			if (this._isInDesignMode == false)
			{
				// The helper must be initialized before PublishEventsAndMethods runs, because
				// publishing goes through the helper with this instance's id. The base
				// PublishEventsAndMethods always throws, so a derived class that does not override
				// it fails here.
				this._helper.Initialize(appServices, uniqueInstance, optionalArgs);
				this.PublishEventsAndMethods();
			}
		}

		/// <summary>Initialize the object (after everyone has been started)</summary>
		public virtual void Startup()
		{
			this._helper.Startup();

			// The EventSubscriptions getter also registers the host skin and culture handlers.
			// Reading it here is what wires up the handlers that Shutdown later unregisters.
			DataTable eventSubTable = this.EventSubscriptions;

			this._helper.ChangeEventSubscriptions(this.InstanceId, eventSubTable);
		}

		/// <summary>Null terminate the object (before everyone else is shutdown).</summary>
		public virtual void Shutdown()
		{
			// This has no design-mode guard. DerivedAssembly is null in design mode, so this line
			// requires a non-designer instance.
			Utilities.DebugTrace("Shutdown: AddIn: {0} Instance: {1}", this.DerivedAssembly.GetName().Name, this.InstanceId);

			// The handlers are removed before the helper shuts down, since unregistering goes
			// through the helper.
			this.UnregisterEventHandler("Host", "SkinChanged", OnHostSkinChanged);
			this.UnregisterEventHandler("Host", "CultureChanged", OnHostCultureChanged);

			this._helper.Shutdown();
		}

		/// <summary>
		/// The client shell will query via this method if the derived class
		/// feels it can be unloaded (ala a Garbage Collector query).
		/// 
		/// This method should normally return 'true', however on things like
		/// always-on Top element popouts which might want to remain open while
		/// the root closes might return 'false'.  Hosts can judge for themselves
		/// if they can override this decision.
		/// </summary>
		/// <returns>true if object can be discarded.</returns>
		public virtual bool CanShutdown()
		{
			return true;
		}

		/// <summary>
		/// Displayed in the Toolbar, Floating Panel
		/// or whereever.
		/// </summary>
		public virtual string DisplayName
		{
			get
			{
				if (this._isInDesignMode)
					return string.Empty;

				// The default text is "{AssemblyName}.{InstanceId}", so two instances of one
				// add-in get distinct names when no resource is found.
				return this.LocalResources.LocalResource<string>(
					this.DisplayNameResource,
					this.DerivedAssembly.GetName().Name + "." + this.InstanceId);
			}
		}

		/// <summary>
		/// Resource Name used to look up the Display Name.  By 
		/// default this will be "{AssemblyName}_DisplayName", a 
		/// derived class can override this choice to lookup a 
		/// resource named another way or simply not use the Resource
		/// system at all.  If unresolvable, this method can return
		/// "" (empty string) and the DisplayName will calculate its
		/// self (which may or may not be what is desired).
		/// </summary>
		public virtual string DisplayNameResource
		{
			get
			{
				// The resource name is derived from the assembly simple name, for example
				// "ChartAddIn_DisplayName". In design mode DerivedAssembly is null, so reading
				// this there throws.
				return this.DerivedAssembly.GetName().Name + "_DisplayName";
			}
		}

		/// <summary>
		/// Suggested ToolBrick shape in the ToolBar, Floating Panel
		/// or whereever.  The ToolBrick uses these normally as a keyed
		/// resource, see constants {wide, box, long}.
		/// </summary>
		public virtual string ShapePreference
		{
			get
			{
				if (this._isInDesignMode)
					return "";

				// The default is "Box" when no local resource named "ShapePreference" exists.
				return this.LocalResources.LocalResource<string>("ShapePreference", "Box");
			}
		}

		/// <summary>
		///  This event will be called once for each active client upon skin change
		/// request (User selection).
		/// </summary>
		/// <param name="eventArgs">
		///DataSet [editable]
		///	string kind == "SkinChanged"
		///	string SkinAssembly == "Assembly_Name"
		///</param>
		public void OnHostSkinChanged(DataSet eventArgs)
		{
			// The skin assembly is read only for the trace. An absent value shows as "", and the
			// full DataSet is passed on unchanged.
			string assemblyFile = Utilities.GetArgValue<string>(eventArgs, "SkinAssembly", "");
			Utilities.DebugTrace( "OnHostSkinChanged( {0} ) for: {1}", assemblyFile, this.InstanceId);

			this._helper.OnHostSkinChanged(eventArgs);
		}

		///<summary>Translate UI strings based on culture change.</summary>
		/// <param name="eventArgs">
		/// DataSet eventArgs [editable]
		///		string eventArgs.Tables["eventArgs"].Rows[0]["kind"] = "CultureChanged"
		///		Obsolete - string eventArgs.Tables["eventArgs"].Rows[0]["uiCulture"] = "ui.Name"
		///		Obsolete - string eventArgs.Tables["eventArgs"].Rows[0]["AssemblyCulture"] = "assem.Name"
		///		string eventArgs.Tables["eventArgs"].Rows[0]["currentUICulture"] = "CultureName"
		///		string eventArgs.Tables["eventArgs"].Rows[0]["currentCulture"] = "CultureName"
		/// </param>
		public void OnHostCultureChanged(DataSet eventArgs)
		{
			this._helper.OnHostCultureChanged(eventArgs);
		}
		#endregion

		#region ISystemClient and IUserControlBase State methods

		/// <summary>
		/// This method should return a DataSet which can reproduce the current
		/// state of the AddIn in question.  Derived classes must implement this
		/// method if they wish to save state between runs.
		/// </summary>
		/// <param name="doc">Pre-allocated Xml Document (or null if new).</param>
		/// <returns>Updated or newly allocated Xml Document.</returns>
		public virtual IXPathNavigable Serialize(IXPathNavigable doc)
		{
			return null;
		}

		/// <summary>
		/// Query the current state of the UserControl and
		///  compare/contrast with optional arguments.
		/// </summary>
		/// <param name="optionalArgs">Controls the type of comparison
		///     to be performed and the items to be compared.
		/// </param>
		/// <returns>True if the comparison succeeds (to the level
		/// equired by the optionalArgs).</returns>
		public virtual bool Compare(DataSet args)
		{
			return Compare(args, false);
		}

		/// <summary>
		/// Query the current state of the UserControl and
		/// compare/contrast with optional arguments.
		/// </summary>
		/// <param name="optionalArgs">Controls the type of comparison
		///     to be performed and the items to be compared.
		/// </param>
		/// <param name="subset">True look for a subset (each item in the 
		/// Optional args must be in the set being compared, but the 
		/// current state may have additional items.</param>
		/// <returns>True if the comparison succeeds (to the level
		/// required by the optionalArgs).</returns>
		public virtual bool Compare(DataSet args, bool subset)
		{
			return false;
		}

		/// <summary>Retrieve a saved setting from the Settings store.</summary>
		/// <typeparam name="T">The type of the setting.</typeparam>
		/// <param name="itemName">The name of the setting.</param>
		/// <param name="defaultValue">The default value if not present.</param>
		/// <returns>The setting value or default.</returns>
		public T GetSetting<T>(string itemName, T defaultValue)
		{
			if (this._isInDesignMode)
				return defaultValue;

			return this._helper.GetSetting<T>(itemName, defaultValue);
		}

		/// <summary>Store a settings value for future retrieval.</summary>
		/// <typeparam name="T">The type of the setting.</typeparam>
		/// <param name="itemName">The name of the setting.</param>
		/// <param name="itemValue">The value to store.</param>
		public void SetSetting<T>(string itemName, T itemValue)
		{
			if (this._isInDesignMode == false)
			{
				this._helper.SetSetting<T>(itemName, itemValue);
			}
		}
		#endregion

		#region IAppService Methods

		///<summary>Find the named resource in the Local Resources.</summary>
		/// <param name="resourceName">Name of the resource</param>
		/// <returns>The retrieved value or the name passed in on failure.</returns>
		public virtual string LocalResource(string resourceName)
		{
			if (this._isInDesignMode)
				return resourceName;

			// The indexer is used here, and per the summary it yields the name itself when the
			// lookup fails.
			return this.LocalResources[resourceName];
		}

		///<summary>Get a resource, optionally creating it if not present.</summary>
		/// <typeparam name="T">Type of the resource to be retrieved.</typeparam>
		/// <param name="resourceName">Name of the resource being
		///  seeked.</param>
		/// <param name="defaultValue">Value the resource should have
		/// if not expressly foundearlier.</param>
		/// <returns>The retrieved value, or the defaule value.</returns>
		public virtual T LocalResource<T>(string resourceName, T defaultValue)
		{
			if (this._isInDesignMode)
				return defaultValue;

			return this.LocalResources.LocalResource<T>(resourceName, defaultValue);
		}

		/// <summary>Request the host change the skin.</summary>
		public void SetSkin(string skinAssembly)
		{
			Utilities.DebugTrace("Control: '{0}' requesting skin change to: '{1}'",
				this.InstanceId, skinAssembly);
			this._helper.SetSkin(skinAssembly);
		}

		///<summary>Get the current color set.</summary>
		public string CurrentSkin
		{
			get
			{
				if (this._isInDesignMode)
					return "";

				return this.LocalResources.CurrentSkin;
			}
		}

		///<summary>Get a list of skin choices (assembly names)</summary>
		public ReadOnlyCollection<string> SkinNameList
		{
			get
			{
				if (this._isInDesignMode)
					return null;

				return this._helper.SkinNameList;
			}
		}

		/// <summary>Change in culture info.</summary>
		public void SetCulture(string cultureName)
		{
			this._helper.SetCulture(cultureName);
		}

		///<summary>Current UI language.</summary>
		public CultureInfo CurrentUICulture
		{
			get
			{
				if (this._isInDesignMode)
					return null;

				// The culture comes from a static on ManagedResources, so it is shared by every
				// instance, not kept per control.
				return ManagedResources.CurrentUICulture;
			}
		}

		///<summary>Current culture language.</summary>
		public CultureInfo CurrentCulture
		{
			get
			{
				if (this._isInDesignMode)
					return null;

				return ManagedResources.CurrentCulture;
			}
		}

		///<summary>Token current language list.</summary>
		public ReadOnlyCollection<CultureInfo> CultureInfoList
		{
			get
			{
				if (this._isInDesignMode)
					return null;

				return this._helper.CultureInfoList;
			}
		}

		///<summary>Global clinet logging state.</summary>
		///<value>True if the client has global logging on.</value>
		public bool LoggingEnabled
		{
			get
			{
				if (this._isInDesignMode)
					return false;

				return this._helper.LoggingEnabled;
			}
		}

		///<summary>Is the Global logging enabled for this type?</summary>
		/// <param name="typeName">The name of the type being logged.</param>
		/// <returns>True for would-log this type.</returns>
		public bool LoggingForTypeEnabled(string typeName)
		{
			if (this._isInDesignMode)
				return false;

			return this._helper.LoggingForTypeEnabled(typeName);
		}

		///<summary>Logg the message (printf style args).</summary>
		/// <param name="uniqueInstance">Pile of text to output.</param>
		/// <param name="logFormat">Log line format.</param>
		/// <param name="logArgs">Pile of format arguments.</param>
		public void Log(string uniqueInstance, string logFormat, params object[] logArgs)
		{
			if (this._isInDesignMode)
				return;

			this._helper.Log(uniqueInstance, logFormat, logArgs);
		}

		///<summary>Log an event.</summary>
		/// <param name="senderInstance">Source of the event [or ""].</param>
		/// <param name="typeName">The name of the publishing object..</param>
		/// <param name="eventName">Type of event fired.</param>
		/// <param name="eventArgs">Event arguments.</param>
		public void LogEvent(string senderInstance, string typeName, string eventName, DataSet eventArgs)
		{
			if (this._isInDesignMode)
				return;

			this._helper.LogEvent(senderInstance, typeName, eventName, eventArgs);
		}

		///<summary>Log a Method pre-call.</summary>
		/// <param name="callerInstance">Caller's instance identity.</param>
		/// <param name="uniqueInstance">Instance of the caller object.</param>
		/// <param name="typeName">Full AddInTypeName of the target Tool.</param>
		/// <param name="methodName">Method being called.</param>
		/// <param name="methodArgs">Pile of args for the method.</param>
		public void LogMethodPreCall(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs)
		{
			if (this._isInDesignMode)
				return;

			this._helper.LogMethodPreCall(callerInstance, uniqueInstance, typeName, methodName, methodArgs);
		}

		///<summary>Log a Method pre-call.</summary>
		/// <param name="callerInstance">Caller's instance identity.</param>
		/// <param name="uniqueInstance">Instance of the caller object.</param>
		/// <param name="typeName">Full AddInTypeName of the target Tool.</param>
		/// <param name="methodName">Method being called.</param>
		/// <param name="methodArgs">Pile of args for the method.</param>
		public void LogMethodPostCall(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs)
		{
			if (this._isInDesignMode)
				return;

			this._helper.LogMethodPostCall(callerInstance, uniqueInstance, typeName, methodName, methodArgs);
		}

		///<summary>List of AddIns which were supposed to have been started at client startup.</summary>
		/// <returns>List of objects found at startup who have Client AddIn support.</returns>
		public System.Collections.IEnumerable StartupAddinList
		{
			get
			{
				if (this._isInDesignMode)
					return null;

				return this._helper.StartupAddinList;
			}
		}

		/// <summary>Attempts to load the named addin.</summary>
		/// <param name="addinAssemblyName">Assembly name to be searched for within the existing Addins.</param>
		/// <param name="uniqueInstance">The unique name to use when referring to this instance</param>
		/// <returns>The UniqueInstance name or null on failure.</returns>
		public string LoadAddIn(string addinAssemblyName, string uniqueInstance)
		{
			if (this._isInDesignMode)
				return null;

			return this._helper.LoadAddIn(addinAssemblyName, uniqueInstance);
		}

		///<summary>Unload a specific instance of an AddIn.</summary>
		/// <param name="uniqueInstance">Instance name of the Addin being unloaded.</param>
		/// <returns>true if load succeeds.</returns>
		public bool UnloadAddIn(string uniqueInstance)
		{
			if (this._isInDesignMode)
				return false;

			return this._helper.UnloadAddIn(uniqueInstance);
		}

		///<summary>List of all the running AddIns and their data/method endpoints.</summary>
		public DataSet AllAddInInfo
		{
			get
			{
				if (_isInDesignMode)
					return null;

				return this._helper.AllAddInInfo;
			}
		}

		///<summary>Find all the running AddIns Names.</summary>
		/// <returns>AddIns Names.</returns>
		public ReadOnlyCollection<string> AllAddInNames
		{
			get
			{
				if (_isInDesignMode)
					return null;

				return this._helper.AllAddInNames;
			}
		}

		///<summary>Find all the running AddIns FullNames.</summary>
		/// <returns>AddIns FullNames.</returns>
		public ReadOnlyCollection<string> AllAddInFullNames
		{
			get
			{
				if (_isInDesignMode)
					return null;

				return this._helper.AllAddInFullNames;
			}
		}

		///<summary>Find all the running AddIn unique instances.</summary>
		/// <param name="addinName">Specific AddIn (or null for all).</param>
		/// <returns>Unique Instance names.</returns>
		public ReadOnlyCollection<string> AllInstanceOfAddIn(string addinName)
		{
			if (this._isInDesignMode)
				return null;

			return this._helper.AllInstanceOfAddIn(addinName);
		}

		///<summary>List of all the AddIns by GUI capability.</summary>
		/// <param name="guiVerb">Verb we are searching for.  Acceptable verbs
		/// are defined by the DXP Tool in charge of the client UI.  Call with
		/// null/empy to get the Source UI (the standard GUI for the Host).</param>
		/// <returns>result DataSet is just an Array of Tables (one per AddIn).  
		/// Each table's name will be the available AddIn Name.  Within that
		/// table will be pairs of co-ordinates, the index into the List is the
		/// creation argument for CreateUIElement.  The remainder of the table
		/// is the possible "guiArgs" Xml which might be passed to CreateUIElement
		/// to set it up with odd options (Data connections/lables/throw-away).</returns>
		public DataSet AvailableAddIns(string guiVerb)
		{
			if (this._isInDesignMode)
				return null;

			return this._helper.AvailableAddIns(guiVerb);
		}

		/// <summary>
		/// Call to establish the publications available from this object.
		/// </summary>
		/// <param name="uniqueInstance">Object instance name.</param>
		/// <param name="publicationDescriptions">
		///  /// string DataSet.Table[0].Rows[0]["typeName"]
		///  DataSet.Table[0] is the table of Events publications.
		///	  string DataSet.Table[0].Rows[0]["EventName"]
		///	  DataSet.Table[1] is the table of Methods publications.
		///	  string DataSet.Table[1].Rows[0]["Class"]
		///	  string DataSet.Table[1].Rows[0]["MethodName"]
		///	  DataSet.Table[2] is the table of Async Methods publications.
		///	  string DataSet.Table[2].Rows[0]["Class"]
		///	  string DataSet.Table[2].Rows[0]["MethodName"]
		///</param>
		public void PublishEventsAndMethods(string uniqueInstance, DataSet publicationDescriptions)
		{
			if (this._isInDesignMode)
				return;

			this._helper.PublishEventsAndMethods(uniqueInstance, publicationDescriptions);
		}

		///<summary>Query the Event List for available Event support.</summary>
		/// <param name="typeName">The type/class we are interested in.</param>
		/// <returns>The DataTable (see: Utilities.CreateEventPublicationTable())
		/// for each type of event handler which is available.</returns>
		/// <remarks>The caller is responsible to DataTable.Dispose() the returned table when
		///  they are done.</remarks>
		public DataTable GetEventTypeTable(string typeName)
		{
			if (this._isInDesignMode)
				return null;

			return this._helper.GetEventTypeTable(typeName);
		}

		///<summary>Query the Method List for available Method support.</summary>
		/// <param name="typeName">The type/class we are interested in.</param>
		/// <returns>The DataTable (see: Utilities.CreateMethodPublicationTable())
		/// for each type of event handler which is available.</returns>
		/// <remarks>The caller is responsible to DataTable.Dispose() the returned table when
		///  they are done.</remarks>
		public DataTable GetMethodTypeTable(string typeName)
		{
			if (this._isInDesignMode)
				return null;

			return this._helper.GetMethodTypeTable(typeName);
		}

		/// <summary>
		/// Call to change which event publications are to be received.
		/// </summary>
		/// <param name="uniqueInstance">Publishing Host Instance Name.</param>
		/// <param name="eventTable">Filled in Event Subscription Table.</param>
		/// <exception cref="System.ArgumentException">
		/// DataTable is null or not the right size/type.
		/// </exception>
		/// <exception cref="System.ArgumentException">
		/// unknown event type for AddIn Type.
		/// </exception>
		public void ChangeEventSubscriptions(string uniqueInstance, DataTable eventSubscribeTable)
		{
			if (this._isInDesignMode)
				return;

			this._helper.ChangeEventSubscriptions(uniqueInstance,
				eventSubscribeTable);
		}

		/// <summary>Subscribe (or not) to an event type.</summary>
		/// <param name="typeName">Type/class of event to be subscribed to.</param>
		/// <param name="eventName">Name of event to be subscribed to.</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown eventName supplied.
		/// </exception>
		public void RegisterEventHandler(string typeName, string eventName,
			Interfaces.TORLEVOEventHandler eventHandler)
		{
			this.RegisterEventHandler(this.InstanceId, typeName, eventName, eventHandler);
		}

		/// <summary>Subscribe (or not) to an event type.</summary>
		/// <param name="uniqueInstance">Subscription instance name.</param>
		/// <param name="typeName">Type/class of event to be subscribed to.</param>
		/// <param name="eventName">Name of event to be subscribed to.</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown eventName supplied.
		/// </exception>
		public void RegisterEventHandler(string uniqueInstance, string typeName, string eventName,
			TORLEVOInterface.TORLEVOEventHandler eventHandler)
		{
			if (this._isInDesignMode)
				return;

			this._helper.RegisterEventHandler(uniqueInstance, typeName, eventName, eventHandler);
		}

		///<summary>Unsubscribe (or not) to an event type.</summary>
		/// <param name="typeName">Type/class of event to be subscribed to.</param>
		/// <param name="eventName">Name of event to be subscribed to.</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown eventName supplied.
		/// </exception>
		public void UnregisterEventHandler(string typeName, string eventName, Interfaces.TORLEVOEventHandler eventHandler)
		{
			this.UnregisterEventHandler(this.InstanceId, typeName, eventName, eventHandler);
		}

		///<summary>Unsubscribe (or not) to an event type.</summary>
		/// <param name="uniqueInstance">Subscription instance name.</param>
		/// <param name="typeName">Type/class of event to be subscribed to.</param>
		/// <param name="eventName">Name of event to be subscribed to.</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown eventName supplied.
		/// </exception>
		public void UnregisterEventHandler(string uniqueInstance, string typeName, string eventName,
			TORLEVOInterface.TORLEVOEventHandler eventHandler)
		{
			if (this._isInDesignMode)
				return;

			this._helper.UnregisterEventHandler(uniqueInstance, typeName, eventName, eventHandler);
		}

		///<summary>Register to handle a synchronous method called to this AddIn.</summary>
		/// <param name="typeName">Published type name.</param>
		/// <param name="methodName">Published method name.</param>
		/// <param name="methodHandler">Delegate to handle it.</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown methodName supplied.
		/// </exception>
		public void RegisterMethodHandler(string typeName, string methodName,
			TORLEVOInterface.TORLEVOMethodHandler methodHandler)
		{
			this.RegisterMethodHandler(this.InstanceId, typeName, methodName, methodHandler);
		}

		///<summary>Register to handle a synchronous method called to this AddIn.</summary>
		/// <param name="uniqueInstance">Mine only.</param>
		/// <param name="typeName">Published type name.</param>
		/// <param name="methodName">Published method name.</param>
		/// <param name="methodHandler">Delegate to handle it.</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown methodName supplied.
		/// </exception>
		public void RegisterMethodHandler(string uniqueInstance, string typeName, string methodName,
			TORLEVOInterface.TORLEVOMethodHandler methodHandler)
		{
			if (this._isInDesignMode)
				return;

			this._helper.RegisterMethodHandler(uniqueInstance, typeName, methodName, methodHandler);
		}

		///<summary>Unregister to handle a synchronous method.</summary>
		/// <param name="typeName">Published type name.</param>
		/// <param name="methodName">Published method name.</param>
		/// <param name="methodHandler">Delegate to be unregistered..</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown methodName supplied.
		/// </exception>
		public void UnregisterMethodHandler(string typeName, string methodName, TORLEVOInterface.TORLEVOMethodHandler methodHandler)
		{
			this.UnregisterMethodHandler(this.InstanceId, typeName, methodName, methodHandler);
		}

		///<summary>Unregister to handle a synchronous method.</summary>
		/// <param name="uniqueInstance">Mine only.</param>
		/// <param name="typeName">Published type name.</param>
		/// <param name="methodName">Published method name.</param>
		/// <param name="methodHandler">Delegate to be unregistered.</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown methodName supplied.
		/// </exception>
		public void UnregisterMethodHandler(string uniqueInstance, string typeName, string methodName,
			TORLEVOInterface.TORLEVOMethodHandler methodHandler)
		{
			if (this._isInDesignMode)
				return;

			this._helper.UnregisterMethodHandler(uniqueInstance, typeName, methodName, methodHandler);
		}

		///<summary>Register to handle a wait-back style method.</summary>
		/// <param name="typeName">Published type name.</param>
		/// <param name="methodName">Published method name.</param>
		/// <param name="methodHandler">Delegate to handle it.</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown methodName supplied.
		/// </exception>
		public void RegisterAsyncMethodHandler(string typeName, string methodName, TORLEVOInterface.TORLEVOAsyncMethodHandler methodHandler)
		{
			this.RegisterAsyncMethodHandler(this.InstanceId, typeName, methodName, methodHandler);
		}

		///<summary>Register to handle a wait-back style method.</summary>
		/// <param name="uniqueInstance">Mine only.</param>
		/// <param name="typeName">Published type name.</param>
		/// <param name="methodName">Published method name.</param>
		/// <param name="methodHandler">Delegate to handle it.</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown methodName supplied.
		/// </exception>
		public void RegisterAsyncMethodHandler(string uniqueInstance, string typeName, string methodName,
			TORLEVOInterface.TORLEVOAsyncMethodHandler methodHandler)
		{
			if (this._isInDesignMode)
				return;

			this._helper.RegisterAsyncMethodHandler(uniqueInstance, typeName, methodName, methodHandler);
		}

		///<summary>Unregister to handle a wait-back style method.</summary>
		/// <param name="typeName">Published type name.</param>
		/// <param name="methodName">Published method name.</param>
		/// <param name="methodHandler">Delegate to be unregistered..</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown methodName supplied.
		/// </exception>
		public void UnregisterAsyncMethodHandler(string typeName, string methodName, TORLEVOInterface.TORLEVOAsyncMethodHandler methodHandler)
		{
			this.UnregisterAsyncMethodHandler(this.InstanceId, typeName, methodName, methodHandler);
		}

		///<summary>Unregister to handle a wait-back  style method.</summary>
		/// <param name="uniqueInstance">Mine only.</param>
		/// <param name="typeName">Published type name.</param>
		/// <param name="methodName">Published method name.</param>
		/// <param name="methodHandler">Delegate to be unregistered..</param>
		/// <exception cref="System.ArgumentException">
		/// unknown typeName/unknown methodName supplied.
		/// </exception>
		public void UnregisterAsyncMethodHandler(string uniqueInstance, string typeName, string methodName,
			TORLEVOInterface.TORLEVOAsyncMethodHandler methodHandler)
		{
			if (this._isInDesignMode)
				return;

			this._helper.UnregisterAsyncMethodHandler(uniqueInstance, typeName, methodName, methodHandler);
		}

		/// <summary>Deliver an Event to all subscribed endpoints</summary>
		/// <param name="senderInstance">Event originating endpoint (or "")</param>
		/// <param name="typeName">Published Type's name.</param>
		/// <param name="eventName">Event being fired.</param>
		/// <param name="eventArgs">Event data.</param>
		public void MulticastEvent(string senderInstance, string typeName, string eventName, DataSet eventArgs)
		{
			if (this._isInDesignMode)
				return;

			this._helper.MulticastEvent(senderInstance, typeName, eventName, eventArgs);
		}

		///<summary>Synchronously Call another Tool.</summary>
		/// <param name="callerInstance">Instance name of the caller object.</param>
		/// <param name="uniqueInstance">Instance name of the target object.</param>
		/// <param name="typeName">Published type/class being requested.</param>
		/// <param name="methodName">Method being requested.</param>
		/// <param name="methodArgs">Data Arguments for the call.</param>
		/// <returns>A Pile of results (if any).</returns>
		public DataSet InvokeMethod(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs)
		{
			if (this._isInDesignMode)
				return null;

			return this._helper.InvokeMethod(callerInstance, uniqueInstance, typeName, methodName, methodArgs);
		}

		///<summary>Asynchronously Call another Tool.</summary>
		/// <param name="callerInstance">Instance name of the calling object (for logging).</param>
		/// <param name="uniqueInstance">Instance name of the target object.</param>
		/// <param name="typeName">Published type/class being requested.</param>
		/// <param name="methodName">Method being requested.</param>
		/// <param name="methodArgs">Data Arguments for the call.</param>
		/// <param name="callbackInstance">Who's callback method to invoke at the completion.</param>
		/// <param name="callbackTypeName">Published type/class being requested.</param>
		/// <param name="callbackMethod">Method to call upon completion.</param>
		/// <returns>true If the Call Succeeds.</returns>
		public bool InvokeAsyncMethod(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs,
			string callbackInstance, string callbackTypeName, string callbackMethod)
		{
			if (this._isInDesignMode)
				return false;

			return this._helper.InvokeAsyncMethod(callerInstance, uniqueInstance, typeName, methodName, methodArgs,
				callbackInstance, callbackTypeName, callbackMethod);
		}

		///<summary>All published Events, indexed by uniqueInstance table name.</summary>
		public DataSet AllPublishedEvents
		{
			// This has no design-mode guard, unlike most members, because _helper is null in
			// design mode.
			get { return this._helper.AllPublishedEvents; }
		}

		/// <summary>Find the Event Publications for the named Instance.</summary>
		/// <param name="uniqueInstance">Published endpoint name.</param>
		/// <returns>The table of published Events or null.</returns>
		public DataTable GetPublishedEvents(string uniqueInstance)
		{
			// An instance with no table in the set returns null rather than throwing. The table
			// name is the instance name.
			DataSet ds = this._helper.AllPublishedEvents;
			if (ds.Tables.Contains(uniqueInstance) == false)
				return null;

			return ds.Tables[uniqueInstance];
		}

		///<summary>All published Methods.</summary>
		public DataSet AllPublishedMethods
		{
			get { return this._helper.AllPublishedMethods; }
		}

		/// <summary>Find Published Methods for the named Instance.</summary>
		/// <param name="uniqueInstance">Published endpoint name.</param>
		/// <returns>The table of published Methods or null.</returns>
		public DataTable GetPublishedMethods(string uniqueInstance)
		{
			DataSet ds = this._helper.AllPublishedMethods;
			if (ds.Tables.Contains(uniqueInstance) == false)
				return null;

			return ds.Tables[uniqueInstance];
		}

		///<summary>Create a UI element for this type of thing.</summary>
		/// <param name="guiType">Type of gui template to build.</param>
		/// <param name="guiVerb">GUI Verb to use to search for host.</param>
		/// <param name="guiArgs">Optional UI element.</param>
		/// <returns>The newly created DXP or null.</returns>
		public object CreateUIElement(string guiType, string guiVerb, DataSet guiArgs)
		{
			if (this._isInDesignMode)
				return null;

			// UI creation needs an initialized helper. Calling before Initialize throws, while
			// FireEvent and CallMethod just return quietly in the same state.
			if (this._helper.Initialized == false)
			{
				Utilities.ErrorTrace("UserControlBase not properly initialized! derived: {0}",
					this.DerivedAssembly.FullName);
				throw new TORLEVOException("UserControlBase not properly initialized! derived: " + this.DerivedAssembly.FullName);
			}

			// The request is forwarded to the host's service provider rather than handled locally.
			return this._helper.ServiceProvider.CreateUIElement(guiType, guiVerb, guiArgs);
		}

		///<summary>Create a UI element for this type of thing.</summary>
		/// <param name="addinName">AddIn of gui template to use.</param>
		/// <param name="uniqueInstance">AddIn Instance of gui template to use.</param>
		/// <param name="guiVerb">GUI Verb to use to search for host.</param>
		/// <param name="guiArgs">Optional UI element.</param>
		/// <returns>The newly created DXP or null.</returns>
		public object CreateUIElement(string addinName, string uniqueInstance, string guiVerb,
			DataSet guiArgs)
		{
			if (this._isInDesignMode)
				return null;

			if (this._helper.Initialized == false)
			{
				Utilities.ErrorTrace("UserControlBase not properly initialized! derived: {0}",
					this.DerivedAssembly.FullName);
				throw new TORLEVOException("UserControlBase not properly initialized! derived: " + this.DerivedAssembly.FullName);
			}

			return this._helper.ServiceProvider.CreateUIElement(addinName, uniqueInstance, guiVerb,
				guiArgs);
		}

		///<summary>Take a UI element which is not otherwise managed and make it subject to the skins.</summary>
		/// <param name="theUI">The UI element to contribute to the skin management.</param>
		/// <param name="uniqueInstance">Owning AddIn Instance.</param>
		/// <param name="guiArgs">Xml share/optional arguments.</param>
		/// <returns>A unique name which can later be registered with the resources for
		/// this sub-guy. Null can be returned if this task is not feasable.</returns>
		/// <exception cref="TORLEVOException">This method was called before Initialize() has been called.</exception>
		public string ManageUIElement(FrameworkElement theUI, string uniqueInstance, DataSet guiArgs)
		{
			if (this._isInDesignMode)
				return null;

			if (this._helper.Initialized == false)
			{
				Utilities.ErrorTrace("UserControlBase not properly initialized! derived: {0}",
					this.DerivedAssembly.FullName);
				throw new TORLEVOException("UserControlBase not properly initialized! derived: " + this.DerivedAssembly.FullName);
			}

			return this._helper.ServiceProvider.ManageUIElement(theUI, uniqueInstance, guiArgs);
		}
		#endregion

		#region IUserControlBase Methods

		/// <summary>
		/// By default only one table will be returned, however a derived
		/// class may override this method and provide a better set for it's
		/// operation.  The Utilites.CreateSubscribeEventTable() method can
		/// ease the task for any derived class to create additional tables.
		/// (Which should be merged with the one returned by this method).
		/// </summary>
		public virtual DataTable EventSubscriptions
		{
			get
			{
				// Each read builds a new table and registers the two host handlers again.
				// Overrides that call base should read it once, as Startup does.
				DataTable result = Utilities.CreateSubscribeEventTable(this.InstanceId);

				// The row values are type, event and action, and "Add" asks for a subscription.
				// Both host events are needed for skin and language switching to reach this panel.
				result.Rows.Add("Host", "SkinChanged", "Add");
				result.Rows.Add("Host", "CultureChanged", "Add");

				// Host General Purpose Events we are interested in...
				this.RegisterEventHandler("Host", "SkinChanged", OnHostSkinChanged);
				this.RegisterEventHandler("Host", "CultureChanged", OnHostCultureChanged);

				return result;
			}
		}

		/// <summary>Helper to make sure a Derived class implements this.</summary>
		/// <remarks>Virtual only because a 'real' abstract class can't be created with this as abstract!</remarks>
		/// <exception cref="TORLEVOException">
		/// This is really an abstract method.  Derived class MUST implement it.
		/// </exception>
		public virtual void PublishEventsAndMethods()
		{
			Utilities.DebugTrace("DerivedAssembly: {0}", this.DerivedAssembly.GetName().Name);
			Utilities.DebugTrace("DerivedClass   : {0}", this.GetType().Name);

			// This always throws, so every derived class must override it without calling base.
			// Initialize calls it, so a missing override breaks initialization.
			throw new TORLEVOException("This is really an abstract method.  Derived class MUST implement it.");
		}

		///<summary>Default Publications Table.</summary>
		/// <remarks>for DataTable of Events: columns: "TypeName", "EventName".</remarks>
		/// <remarks>for DataTable of Methods: columns: "TypeName", "MethodName".</remarks>
		public virtual DataSet Publications
		{
			get
			{
				// The DataSet is named by instance id. Its locale is fixed to invariant so
				// formatting and comparison do not depend on the user's culture.
				DataSet result = new DataSet(this.InstanceId);
				result.Locale = CultureInfo.InvariantCulture;

				// The table order is Events, Methods, then AsyncMethods, matching the index layout
				// PublishEventsAndMethods documents for tables 0, 1 and 2.
				result.Tables.Add(Utilities.CreateEventPublicationTable("Events"));
				result.Tables.Add(Utilities.CreateMethodPublicationTable("Methods"));
				result.Tables.Add(Utilities.CreateMethodPublicationTable("AsyncMethods"));
				return result;
			}
		} // Tables and dataRows for all publish [Event/Method/AsyncMethod]s

		///<summary>Fire an event.</summary>
		/// <param name="typeName">Type/Class name of the event.</param>
		/// <param name="eventName">Name of the event.</param>
		/// <param name="varPairs">Event argument Xml string (event as {key, value} pairs) or null.</param>
		public void FireEvent(string typeName, string eventName, params object[] varPairs)
		{
			if (this._isInDesignMode)
				return;

			// Before Initialize, events are silently dropped rather than raised as errors.
			if (this._helper.Initialized == false)
			{
				return;
			}

			// The sender is always this instance. varPairs are alternating key and value entries
			// that are turned into an argument DataSet.
			this.MulticastEvent(this.InstanceId, typeName, eventName,
				Utilities.GenerateArgs(varPairs));
		}

		///<summary>Call another AddIn's synchronous Method.</summary>
		/// <param name="uniqueInstance">Destination AddIn's Instance name.</param>
		/// <param name="typeName">Requested Type/Class name.</param>
		/// <param name="methodName">Method to be called.</param>
		/// <param name="varPairs">Pairs of Xml {key, value} for the arguments.</param>
		/// <returns>Xml string for the result or null.</returns>
		public DataSet CallMethod(string uniqueInstance, string typeName, string methodName,
			params object[] varPairs)
		{
			if (this._isInDesignMode)
				return null;

			if (this._helper.Initialized == false)
			{
				// This returns null before Initialize, which callers cannot tell apart from a
				// method that returned no results.
				return null;
			}

			DataSet argData = Utilities.GenerateArgs(varPairs);

			return this.InvokeMethod(this.InstanceId, uniqueInstance, typeName,
				methodName, argData);
		}

		/// <summary>Call another AddIn's Asynchronous Method.</summary>
		/// <param name="callbackType">Asynchronous type being called.</param>
		/// <param name="callbackMethod">The targeted type's method being called.</param>
		/// <param name="uniqueInstance">Targeted Instance name.</param>
		/// <param name="typeName">Asynchronous type being called.</param>
		/// <param name="methodName">The targeted type's method being called.</param>
		/// <param name="varPairs">Pairs of Xml {key, value} for the arguments.</param>
		/// <returns>True if call succeeds.</returns>
		public bool CallAsyncMethod(string callbackType, string callbackMethod, string uniqueInstance,
			string typeName, string methodName, params object[] varPairs)
		{
			if (this._isInDesignMode)
				return false;

			if (this._helper.Initialized == false)
			{
				return false;
			}

			// The callback goes to this same instance. callbackType and callbackMethod name the
			// handler on this control that receives completion.
			return this.InvokeAsyncMethod(InstanceId, uniqueInstance, typeName,
				methodName, Utilities.GenerateArgs(varPairs), this.InstanceId, callbackType,
				callbackMethod);
		}
		#endregion
	}
}
