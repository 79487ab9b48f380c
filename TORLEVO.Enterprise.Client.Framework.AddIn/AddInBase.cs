/*
 * Provides the abstract base for add-ins run by an IHost. It keeps the host link, the add-in's
 * resources and instance id, and routes host-delivered events and method calls to handlers stored
 * in three dictionaries keyed by "type_name". Its own requests for settings, skins, cultures,
 * loading and publishing go to the host as DataSet method calls on type "Host". The expected order
 * is construction, then Initialize, then Startup, and finally Shutdown. UI elements get unique ids
 * and are kept in a map so that startup, skin, culture and shutdown notices reach them, and after
 * Shutdown most members return defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.AddIn;
using System.Security.Permissions;

using System.Windows.Controls.Ribbon;
using DimeBrain;
using TORLEVO.Enterprise.Client.Framework.Contracts;
using TORLEVO.Enterprise.Client.Framework.Interfaces;
using static TORLEVO.Enterprise.Client.Framework.Utilities;

namespace TORLEVO.Enterprise.Client.Framework.AddIn
{
    /// <summary>
    /// Derived classes override UITypeNames to list their UI classes, PublishEventsAndMethods to
    /// publish to the host, and EventSubscriptions or AddInInfo to add content; the base versions
    /// give empty tables or only the host skin and culture entries.
    /// </summary>
    public abstract class AddInBase : IAddIn, IAppServices
    {
        /// <summary>
        /// Set only at the end of Shutdown and never cleared; once true, most getters and
        /// host-bound calls short-circuit, and the register and unregister methods do nothing.
        /// </summary>
        private bool _shuttingDown;
        private IHost _hostSystem;
        /// <summary>
        /// Holds the assembly name from construction until Initialize replaces it with the
        /// host-supplied id; it is the caller id for host calls, the AddInInfo table name and the
        /// GUI id prefix.
        /// </summary>
        private string _assignedInstance;
        /// <summary>
        /// Filled lazily by the AddInName getter or directly by its setter; while it is empty, each
        /// read of the getter searches again.
        /// </summary>
        private string _AddInName;
        private Assembly _realAssembly;
        private ManagedResources _currentResources;
        private DataSet _optionalArgs;

        /// <summary>
        /// Returns null after Shutdown, which is why the host-calling members below test
        /// _shuttingDown before they use it.
        /// </summary>
        protected IHost HostSystem
        {
            get
            {
                if (_shuttingDown)
                    return null;
                return _hostSystem;
            }
        }

        protected ManagedResources LocalResources
        {
            get
            {
                if (_shuttingDown)
                    return null;
                return _currentResources;
            }
        }

        /// <summary>
        /// Unlike the host and resources, this is neither guarded by the shutdown flag nor cleared
        /// by Shutdown.
        /// </summary>
        protected DataSet InitArgs
        {
            get { return _optionalArgs; }
        }

        /// <summary>
        /// Copied in GetUI from the last ribbon add-in created there; it stays null if no ribbon
        /// add-in was created.
        /// </summary>
        public List<CommandBinding> bindings { get; protected set; }
        /// <summary>
        /// Set in GetUI to the ribbon add-in's RibbonElement cast to Ribbon, so it is null when
        /// that element is some other type.
        /// </summary>
        public Ribbon RibbonElement { get; protected set; }

        public string InstanceId
        {
            get { return _assignedInstance; }
        }

        /// <summary>
        /// Resolved once and cached: first from an AddInAttribute on the runtime type, inherited
        /// ones included, otherwise guessed from the assembly name.
        /// </summary>
        public string AddInName
        {
            get 
            {
                if (string.IsNullOrEmpty(_AddInName))
                {
                    Utilities.DebugTrace("seek for: {0} [by: {1}]", DerivedAssembly.GetName().Name, GetType().FullName);

                    // check for [AddInAttribute](Name="AddoInName", ...)
                    object [] addinAttributeList = GetType().GetCustomAttributes(typeof(AddInAttribute), true);
                    if((null != addinAttributeList) && (0 < addinAttributeList.Length)) 
                    {
                        AddInAttribute addinAttribute = (AddInAttribute)addinAttributeList[0];
                        _AddInName = addinAttribute.Name;
                        Utilities.DebugTrace("based on Attribute: {0}", _AddInName);
                    }

                    // if we did not get a name, then make a "best guess"
                    if (string.IsNullOrEmpty(_AddInName))
                    {
                        // Example: assembly name "Shop.Sales.OrdersAddIn" gives "OrdersAddIn"
                        // after the split, then "Orders" once the five-character suffix is
                        // dropped.
                        string guess = DerivedAssembly.GetName().Name;
                        Utilities.WarningTrace("guess based on AssemblyName: {0}", guess);
                        if (guess.Contains("."))
                        {
                            string[] nameParts = guess.Split('.');
                            guess = nameParts[nameParts.Length - 1];
                            Utilities.WarningTrace("refine guess: {0}", guess);
                        }
                        // The suffix test ignores case, so "Ordersaddin" also becomes "Orders"; an
                        // assembly named just "AddIn" leaves an empty name, which the error trace
                        // below reports.
                        if (guess.EndsWith("AddIn", StringComparison.OrdinalIgnoreCase))
                        {
                            guess = guess.Substring(0, (guess.Length - 5));
                            Utilities.WarningTrace("refine guess: {0}", guess);
                        }
                        _AddInName = guess;
                    }
                }

                // Only an empty guess leads here, and the empty value is still returned to the
                // caller.
                if (string.IsNullOrEmpty(_AddInName))
                {
                    Utilities.ErrorTrace("AddInName not found for: {0}", GetType().FullName);
                }

                return _AddInName;
            }

            // Setting null or empty makes the next read resolve the name again.
            set { _AddInName = value; }
        }

        /// <summary>
        /// Null after Shutdown; the startup and shutdown traces, the handler traces and AddInName's
        /// guess all read its name.
        /// </summary>
        public Assembly DerivedAssembly
        {
            get
            {
                if (_shuttingDown)
                    return null;
                return _realAssembly;
            }
        }

        /// <summary>
        /// Maps "typeName_eventName" to a multicast delegate; the key has no instance part, so
        /// handlers registered under different uniqueInstance values but the same type and name
        /// share one entry.
        /// </summary>
        private Dictionary<string, TORLEVOEventHandler> _eventDispatchMap = new Dictionary<string, TORLEVOEventHandler>();
        /// <summary>
        /// Same keying for synchronous method handlers; when several handlers are combined, only
        /// the last one's DataSet reaches the caller.
        /// </summary>
        private Dictionary<string, TORLEVOMethodHandler> _methodDispatchMap = new Dictionary<string, TORLEVOMethodHandler>();
        /// <summary>
        /// Same keying for asynchronous handlers; the bool from the last combined handler is what
        /// AsyncMethodHandler returns.
        /// </summary>
        private Dictionary<string, TORLEVOAsyncMethodHandler> _asyncMethodDispatchMap = new Dictionary<string, TORLEVOAsyncMethodHandler>();
        /// <summary>
        /// GUI id to element, filled by ManageUIElement and AddManagedUserControl; Startup,
        /// Shutdown and the skin and culture handlers enumerate its Keys, so nothing may add or
        /// remove entries during those loops or the Dictionary enumerator throws
        /// InvalidOperationException.
        /// </summary>
        private Dictionary<string, object> _managedUserControls = new Dictionary<string, object>();


        // The constructor
        protected AddInBase()
        {
            // GetCallingAssembly returns the assembly of the method that called this constructor,
            // which is the derived class's constructor, so resources and the default instance id
            // come from the subclass's assembly rather than this one.
            _realAssembly = Assembly.GetCallingAssembly();
            // Resources are bound to that assembly here but are only loaded for a culture and skin
            // in Initialize.
            _currentResources = new ManagedResources(DerivedAssembly);
            // set the default InstanceID to the assembly name
            _assignedInstance = DerivedAssembly.GetName().Name;
        }

        /// <summary>
        /// Must run before Startup and before any host call, since HostSystem is null until the
        /// host is stored here.
        /// </summary>
        public virtual void Initialize(IHost hostSystemDirector, string uniqueInstance, DataSet initArgs)
        {
            // The three fields are stored before the null check, so a null host still overwrites
            // the instance id and args before the exception is thrown.
            _hostSystem = hostSystemDirector;
            _assignedInstance = uniqueInstance;
            _optionalArgs = initArgs;
            if (null == _hostSystem)
            {
                throw new TORLEVOException("All AddIns need the IHost!", 
                    new ArgumentNullException("hostSystemDirector", "Argument must not be null."));
            }

            // now that we have the IHost, 
            // we can get the information it has collected for us
            DataSet hostInfo = _hostSystem.HostInfo;
            // A null element and a null dictionary collection are passed; the culture and skin
            // names come from the host's HostInfo, with empty strings when the values are absent.
            LocalResources.Initialize
                ((FrameworkElement)null, (Collection<ResourceDictionary>)null, 
                Utilities.GetArgValue(hostInfo, "CultureName", ""), 
                Utilities.GetArgValue(hostInfo, "SkinAssembly", "")
                );

            // Runs last so overrides can use the host, the instance id and the loaded resources;
            // the base version does nothing.
            PublishEventsAndMethods();
        }

        /// <summary>
        /// Sends each managed control's subscription table to the host under this add-in's
        /// InstanceId, not the control's GUI id; only controls registered before Startup take part.
        /// </summary>
        public virtual void Startup()
        {
            Utilities.DebugTrace("Startup: AddIn: {0} Instance: {1}", DerivedAssembly.GetName().Name, InstanceId);
            foreach(string key in _managedUserControls.Keys)
            {
                IUserControlBase crtlElement = _managedUserControls[key]
                    as IUserControlBase;
                if(null != crtlElement)
                {
                    Utilities.DebugTrace("Startup: UI: {0}", key);
                    // ChangeEventSubscriptions adds this table to a new DataSet, and
                    // DataSet.Tables.Add throws if the table already belongs to another DataSet,
                    // so each control should hand out a fresh table.
                    DataTable subscribeRequests = crtlElement.EventSubscriptions;
                    ChangeEventSubscriptions(InstanceId, subscribeRequests);
                }
            }
        }

        public virtual void Shutdown()
        {
            Utilities.DebugTrace("Shutdown: AddIn: {0} Instance: {1}", DerivedAssembly.GetName().Name, InstanceId);
            // These must run before _shuttingDown is set, because the unregister methods do
            // nothing afterwards; new delegate instances match the registered ones because
            // delegates compare equal by target and method.
            UnregisterEventHandler("Host", "SkinChanged", new TORLEVOEventHandler(OnHostSkinChanged));
            UnregisterEventHandler("Host", "CultureChanged", new TORLEVOEventHandler(OnHostCultureChanged));

            foreach (string key in _managedUserControls.Keys)
            {
                ISystemClient ctrlElement = _managedUserControls[key]
                    as ISystemClient;
                if (null != ctrlElement)
                {
                    // Controls are shut down before the leftover report, so anything they
                    // unregister in their own Shutdown is not listed in it.
                    ctrlElement.Shutdown();
                }
            }

            // Runs while the maps still hold entries; it clears each non-empty map after showing
            // it.
            ReportShutdownIssues();

            // mark ourselves as dead!
            _shuttingDown = true;
            // From here on HostSystem, LocalResources and DerivedAssembly return null, and the
            // guarded members return their defaults.
            _hostSystem = null;
            _realAssembly = null;
            _currentResources = null;
        }

        /// <summary>
        /// Builds one text block per non-empty dispatch map, listing each key's type and name plus
        /// the type and assembly of the handler's target, shows it in a debug message box and then
        /// clears that map.
        /// </summary>
        protected void ReportShutdownIssues()
        {
            string maplist;
            
            if (0 < _eventDispatchMap.Count)
            {
                maplist = string.Format
                        (CultureInfo.InvariantCulture,
                        "AddIn {0} has the following events still registered:\n\n",
                        InstanceId);
                foreach(string key in _eventDispatchMap.Keys)
                {
                    TORLEVOEventHandler h = _eventDispatchMap[key];
                    // Appending "_?" guarantees a second part: "Host_SkinChanged" splits to Host,
                    // SkinChanged, ?; a key with only one non-empty part, such as "_Refresh",
                    // splits to Refresh, ? so the name becomes "?" and the extra error line is
                    // added.
                    string[] p = (key + "_?").Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    string tname = p[0];
                    // A type name that contains an underscore shifts the parts, so the key
                    // "My_Type_Evt" is reported as type My and name Type.
                    string ename = p[1];
                    // For a combined delegate, Target gives the instance of the last handler in
                    // its invocation list, so one owner is reported per key.
                    maplist += string.Format
                            (CultureInfo.InvariantCulture, 
                            "'{0}' '{1}'\n  by {2}\n   in {3}\n",
                            tname, ename,
                            h.Target.GetType().Name,
                            h.Target.GetType().Assembly.GetName().Name);
                    if (ename == "?")
                    {
                        maplist += string.Format(CultureInfo.InvariantCulture, 
                            "   error: '{0}' is probably the eventName in '{1}'!\n",
                            tname, key);
                    }
                }
                Utilities.DebugMessageBox(maplist);
                _eventDispatchMap.Clear();
            }

            if (0 < _methodDispatchMap.Count)
            {
                maplist = string.Format
                        (CultureInfo.InvariantCulture,
                        "AddIn {0} has the following methods still registered:\n\n",
                        InstanceId);
                foreach(string key in _methodDispatchMap.Keys)
                {
                    TORLEVOMethodHandler h = _methodDispatchMap[key];
                    string[] p = (key + "_?").Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    string tname = p[0];
                    string mname = p[1];
                    maplist += string.Format 
                            (CultureInfo.InvariantCulture, 
                            "'{0}' '{1}'\n  by {2}\n   in {3}\n",
                            tname, mname,
                            h.Target.GetType().Name,
                            h.Target.GetType().Assembly.GetName().Name);
                    if (mname == "?")
                    {
                        maplist += string.Format(CultureInfo.InvariantCulture, 
                            "   error: '{0}' is probably the methodName in '{1}'!\n",
                            tname, key);
                    }
                }
                Utilities.DebugMessageBox(maplist);
                // Clearing here means that a second call finds nothing more to report.
                _methodDispatchMap.Clear();
            }

            if (0 < _asyncMethodDispatchMap.Count)
            {
                maplist = string.Format
                        (CultureInfo.InvariantCulture,
                        "AddIn {0} has the following asynchronous methods still registered:\n\n",
                        InstanceId);
                foreach(string key in _asyncMethodDispatchMap.Keys)
                {
                    TORLEVOAsyncMethodHandler h = _asyncMethodDispatchMap[key];
                    string[] p = (key + "_?").Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    string tname = p[0];
                    string mname = p[1];
                    maplist += string.Format 
                            (CultureInfo.InvariantCulture, 
                            "'{0}' '{1}'\n  by {2}\n   in {3}\n",
                            tname, mname,
                            h.Target.GetType().Name,
                            h.Target.GetType().Assembly.GetName().Name);
                    if (mname == "?")
                    {
                        maplist += string.Format(CultureInfo.InvariantCulture, 
                            "   error: '{0}' is probably the methodName in '{1}'!\n",
                            tname, key);
                    }
                }
                Utilities.DebugMessageBox(maplist);
                _asyncMethodDispatchMap.Clear();
            }
        }

        /// <summary>
        /// Builds a new DataSet on each read, holding one table named after InstanceId with six
        /// typed columns and no rows; an override can add the row.
        /// </summary>
        public virtual DataSet AddInInfo
        {
            get 
            {
                    DataSet retval = new DataSet("AddInInfo");
                    retval.Locale = CultureInfo.InvariantCulture;
                    // Tables.Add with a name creates and adds an empty table, so Tables[0] on the
                    // next line is that table.
                    retval.Tables.Add(InstanceId);
                    DataTable infoTable = retval.Tables[0];
                    infoTable.Locale = CultureInfo.InvariantCulture;
                    infoTable.Columns.Add("AddInName", "".GetType());
                    infoTable.Columns.Add("AddInInstance", "".GetType());
                    infoTable.Columns.Add("DisplayName", "".GetType());
                    infoTable.Columns.Add("TypeList", typeof(Type[]));
                    infoTable.Columns.Add("MultiInstance", true.GetType());
                    infoTable.Columns.Add("Unloadable", true.GetType());
                    return retval;
            }
        }

        /// <summary>
        /// Growing list of the GUI ids handed out by ManageUIElement; it starts null and entries
        /// are never removed.
        /// </summary>
        private string _guiIdList;
        /// <summary>
        /// Returns the suggestion when the list lacks it, otherwise appends ".0", ".1" and so on to
        /// the original suggestion: with "Orders.Main" and "Orders.Main.0" taken, it returns
        /// "Orders.Main.1"; it does not record the result, which ManageUIElement does.
        /// </summary>
        private string GetUniqueGuiId(string suggestion)
        {
            int i = 0;
            string guiId = suggestion;
            while (Utilities.IsInList(_guiIdList, guiId))
            {
                guiId = suggestion + "." + (i++);
            }
            return guiId;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public virtual FrameworkElement GetUI(string guiVerb, DataSet guiArgs)
        {
            // Read once into a local because UITypeNames builds a new DataSet on every access.
            DataSet uinames = UITypeNames;

            // get a unique "guiId" that doesn't match any in the "guiIdList"
            string guiId = GetUniqueGuiId(InstanceId + "." + guiVerb);

            DataTable guiSource = uinames.Tables["Args"];
            // The first row whose Verb is "*" or equals guiVerb, whose Type equals the "Datatype"
            // in guiArgs (when given), and whose class can be created, wins. Rows with an empty
            // Class are skipped with a warning. The base UITypeNames has no rows, so GetUI returns
            // null unless a subclass adds them.
            for (int i = 0; i < guiSource.Rows.Count; i++)
            {
                string guiSourceVerb = Utilities.GetArgValue(guiSource, i, "Verb", "");
                string guiSourceType = Utilities.GetArgValue(guiSource, i, "Type", "");
                if (((guiSourceVerb == "*") || (guiSourceVerb == guiVerb)) && (guiSourceType == Utilities.GetArgValue(guiArgs, "Datatype", guiSourceType)))
                {
                    string guiSourceClass = Utilities.GetArgValue(guiSource, i, "Class", "");
                    if (string.IsNullOrEmpty(guiSourceClass))
                    {
                        Utilities.WarningTrace("Instance: '{0}' doesn't have a '{1}' GUI.", InstanceId, guiVerb);
                    }
                    else
                    {
                        // CreateInstance uses a public parameterless constructor and returns null
                        // when DerivedAssembly has no type of that name, in which case this row is
                        // passed over and the loop moves on.
                        object obj = DerivedAssembly.CreateInstance(guiSourceClass);
                        // A ribbon add-in is started here; its ribbon is the UI handed on.
                        TORLEVO.Enterprise.Client.Core.DsoSupport.IRibbonAddin ribbonAddin = obj as TORLEVO.Enterprise.Client.Core.DsoSupport.IRibbonAddin;
                        // The ribbon add-in is initialized with this add-in as its host and the
                        // provisional guiId before its bindings and ribbon are read.
                        if (null != ribbonAddin)
                        {
                            ((ISystemClient)obj).Initialize(this, guiId, guiArgs);
                            bindings = ribbonAddin.bindings;
                            // The Ribbon cast yields null when RibbonElement is not a Ribbon, so
                            // such a row is skipped and the loop continues.
                            obj = RibbonElement = ribbonAddin.RibbonElement as Ribbon;
                        }
                        if (null != obj)
                        {
                            FrameworkElement el = obj as FrameworkElement;
                            // A created object that is not a FrameworkElement ends the search with
                            // null instead of trying later rows.
                            if (null == el)
                            {
                                Utilities.ErrorTrace("Instance: '{0}' verb '{1}' is NOT a FrameworkElement!", InstanceId, guiVerb);
                                return null;
                            }

                            // ManageUIElement computes its id from InstanceId and the verb again,
                            // so it normally equals guiId; they differ only if the id list changed
                            // between the two calls, which the trace records.
                            string assignedId = ManageUIElement(el, guiVerb, guiArgs);
                            if (assignedId != guiId)
                                Utilities.DebugTrace("Instance: '{0}' verb '{1}' GUI Instance ID changed from {2} to {3}", InstanceId, guiVerb, guiId, assignedId);
                            return el;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an Args table with the string columns Type, Verb, Assembly and Class; GetUI
        /// matches on Verb and Type and instantiates Class, and does not read Assembly.
        /// </summary>
        public virtual DataSet UITypeNames
        {
            get 
            {
                DataSet retval = Utilities.GenerateArgs(new object[]{});
                
                DataTable args = retval.Tables["Args"];
                // Creates Args itself when GenerateArgs with no values yields no such table, so
                // the column adds below always have a table to work on.
                if (null == args)
                {
                    args = new DataTable("Args");
                    args.Locale = retval.Locale;
                    retval.Tables.Add(args);
                }
                args.Columns.Add("Type", "".GetType());
                args.Columns.Add("Verb", "".GetType());
                args.Columns.Add("Assembly", "".GetType());
                args.Columns.Add("Class", "".GetType());
                return retval;
            }
        }

        /// <summary>
        /// Gives a new DataSet named after InstanceId with empty Events, Methods and AsyncMethods
        /// tables built by the Utilities table factories.
        /// </summary>
        public virtual DataSet Publications
        {
            get
            {
                DataSet retval = new DataSet(InstanceId);
                retval.Locale = CultureInfo.InvariantCulture;
                retval.Tables.Add(Utilities.CreateEventPublicationTable("Events"));
                retval.Tables.Add(Utilities.CreateMethodPublicationTable("Methods"));
                retval.Tables.Add(Utilities.CreateMethodPublicationTable("AsyncMethods"));
                return retval;
            }
        }

        /// <summary>
        /// Each read builds the subscription table for the host's SkinChanged and CultureChanged
        /// events and also registers the two local handlers; repeated reads leave one copy of each
        /// handler because registration removes an equal delegate before combining.
        /// </summary>
        public virtual DataTable EventSubscriptions
        {
            get 
            {
                DataTable retval = Utilities.CreateSubscribeEventTable(InstanceId);

                // The first row goes through AddRowToTable as name and value pairs, the second
                // straight through Rows.Add with its values in column order.
                Utilities.AddRowToTable(ref retval, new object[]{
                    "Type", "Host", "Event", "SkinChanged", "Subscribe", "Add"
                });
                retval.Rows.Add( new object[]{
                    "Host", "CultureChanged", "Add"
                });

                RegisterEventHandler("Host", "SkinChanged", new TORLEVOEventHandler(OnHostSkinChanged));
                RegisterEventHandler("Host", "CultureChanged", new TORLEVOEventHandler(OnHostCultureChanged));

                return retval;
            }
        }


        /// <summary>
        /// Entry point for events delivered by the host: looks up "typeName_eventName" and invokes
        /// every handler combined under it in registration order; an unknown key is only traced,
        /// and matching is case-sensitive because the Dictionary uses the default string comparer.
        /// </summary>
        public void EventHandler(string typeName, string eventName, DataSet eventArgs)
        {
            TORLEVOEventHandler eventFunc;
            string key = typeName + "_" + eventName;
            if (_eventDispatchMap.TryGetValue(key, out eventFunc))
            {
                //
                // call the bound handler
                //
                eventFunc(eventArgs);
                return;
            }
            Utilities.DebugTrace("EventsHandler( '{0}', ... ) but no func for {1}", 
                key, DerivedAssembly.GetName().Name);
            return;
        }

        public DataSet MethodHandler(string typeName, string methodName, DataSet methodArgs)
        {
            TORLEVOMethodHandler methodFunc;
            string key = typeName + "_" + methodName;
            // Built-in query answered without any registration: an empty or null typeName with
            // methodName "GetAddInName" in any casing, for example ("", "getaddinname");
            // AddInFullName carries GetType().Name, the short type name.
            if (string.Compare(key, "_GetAddInName", StringComparison.OrdinalIgnoreCase) == 0)
            {
                return Utilities.GenerateArgs(
                    "AddInName", AddInName,
                    "AddInFullName", GetType().Name,
                    "InstanceId", InstanceId
                    );
            }

            if (_methodDispatchMap.TryGetValue(key, out methodFunc))
            {
                //
                // call the bound handler
                //
                return methodFunc(methodArgs);
            }

            Utilities.DebugTrace("MethodHandler( '{0}', ... ) but no func for {1}", 
                key, DerivedAssembly.GetName().Name);
            // Null tells the caller that no handler was bound for the key.
            return null;
        }

        /// <summary>
        /// Passes the callback instance, type and method through unchanged so the handler can reply
        /// later; it returns false when nothing is bound, otherwise the last combined handler's
        /// result.
        /// </summary>
        public bool AsyncMethodHandler(string typeName, string methodName, DataSet methodArgs,
            string callbackInstance, string callbackType, string callbackMethod)
        {
            TORLEVOAsyncMethodHandler methodFunc;
            string key = typeName + "_" + methodName;
            if (_asyncMethodDispatchMap.TryGetValue(key, out methodFunc))
            {
                //
                // call the bound handler
                //
                return methodFunc(methodArgs, callbackInstance, callbackType, callbackMethod);
            }

            Utilities.DebugTrace("MethodsCallbackHandler( '{0}', ... ) but no func for {1}", 
                key, DerivedAssembly.GetName().Name);
            return false;
        }

        /// <summary>
        /// Asks the host with Name, Default and Value all filled and reads Value from the reply;
        /// for example GetSetting("Width", 200) returns 200 when shut down or when the host answers
        /// null.
        /// </summary>
        public T GetSetting<T>(string itemName, T defaultValue)
        {
            if (_shuttingDown)
                return defaultValue;

            DataSet args = Utilities.GenerateArgs("Name", itemName, "Default", defaultValue, "Value", defaultValue);
            DataSet result = HostSystem.InvokeMethod(InstanceId, "*", "Host", "GetSetting", args);
            if (null == result)
                return defaultValue;
            return Utilities.GetArgValue<T>(result, "Value", defaultValue);
        }

        /// <summary>
        /// The host's reply is discarded, so the caller gets no sign of whether the setting was
        /// stored.
        /// </summary>
        public void SetSetting<T>(string itemName, T itemValue)
        {
            if (_shuttingDown)
                return;

            DataSet args = Utilities.GenerateArgs("Name", itemName, "Value", itemValue);
            HostSystem.InvokeMethod(InstanceId, "*", "Host", "SetSetting", args);
        }

        /// <summary>
        /// Both overloads go to the ManagedResources bound in the constructor and, unlike most
        /// members, do not test _shuttingDown first.
        /// </summary>
        public virtual string LocalResource(string resourceName)
        {
            return LocalResources[resourceName];
        }

        public virtual T LocalResource<T>(string resourceName, T defaultValue)
        {
            return LocalResources.LocalResource<T>(resourceName, defaultValue);
        }

        /// <summary>
        /// Only sends the request; this add-in's controls are updated later in OnHostSkinChanged,
        /// when that event is delivered.
        /// </summary>
        public void SetSkin(string skinAssembly)
        {
            if (_shuttingDown)
                return;

            DataSet args = Utilities.GenerateArgs("SkinAssembly", skinAssembly);
            Utilities.DebugTrace("AddIn: '{0}' requesting skin change to: '{1}'", 
                InstanceId, skinAssembly);
            HostSystem.InvokeMethod(InstanceId, "*", "Host", "SetSkin", args);
            return;
        }

        public string CurrentSkin
        {
            get
            {
                if (_shuttingDown)
                    return string.Empty;
                // Reports the skin held by the local ManagedResources, which can lag behind a skin
                // just requested through SetSkin.
                return LocalResources.CurrentSkin;
            }
        }

        public ReadOnlyCollection<string> SkinNameList
        {
            get 
            { 
                return LocalResources.SkinNameList;
            }
        }

        public void SetCulture(string cultureName)
        {
            if (_shuttingDown)
                return;

            DataSet args = Utilities.GenerateArgs("CultureName", cultureName);
            HostSystem.InvokeMethod(InstanceId, "*", "Host", "SetCulture", args);
        }

        /// <summary>
        /// This and the next two properties read static members of ManagedResources, so they
        /// reflect shared state rather than this instance; after Shutdown they fall back to the
        /// thread's cultures or an empty list.
        /// </summary>
        public CultureInfo CurrentUICulture
        {
            get 
            {
                if (_shuttingDown)
                    return Thread.CurrentThread.CurrentUICulture;
                return ManagedResources.CurrentUICulture;
            }
        }

        public CultureInfo CurrentCulture
        {
            get 
            {
                if (_shuttingDown)
                    return Thread.CurrentThread.CurrentCulture;
                return ManagedResources.CurrentCulture;
            }
        }

        public ReadOnlyCollection<CultureInfo> CultureInfoList
        {
            get 
            { 
                if (_shuttingDown)
                    return new List<CultureInfo>().AsReadOnly();
                return ManagedResources.CultureInfoList; 
            }
        }

        /// <summary>
        /// The logging switches report enabled for every type, and the three LogEvent and LogMethod
        /// hooks below do nothing.
        /// </summary>
        public bool LoggingEnabled { get { return true; } }

        public bool LoggingForTypeEnabled(string typeName) { return true; }

        /// <summary>
        /// Passes uniqueInstance as the caller and "*" as the target, calling LogString on type
        /// Log; logArgs become the Args DataSet and the format string is added to it under Format.
        /// </summary>
        public void Log(string uniqueInstance, string logFormat, params object[] logArgs)
        {
            DataSet data = Utilities.GenerateArgs(logArgs);
            Utilities.AddToArgs(ref data, "Format", logFormat);
            // Goes through InvokeMethod, so nothing is sent after Shutdown.
            InvokeMethod(uniqueInstance, "*", "Log", "LogString", data);
        }

        public void LogEvent(string senderInstance, string typeName, string eventName, DataSet eventArgs)
        {
        }

        public void LogMethodPreCall(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs)
        {
        }

        public void LogMethodPostCall(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs)
        {
        }

        /// <summary>
        /// Returns the rows of the reply's Args table, or null when shut down or when the host
        /// gives no reply.
        /// </summary>
        public System.Collections.IEnumerable StartupAddinList
        {
            get 
            {
                if (_shuttingDown)
                    return null;

                DataSet args = Utilities.GenerateArgs("AddInName", "");
                DataSet result = HostSystem.InvokeMethod(InstanceId, "*", "Host", "GetStartupAddInList", args);
                if (null != result)
                    return result.Tables["Args"].Rows;
                return null;
            }
        }

        /// <summary>
        /// Returns the InstanceID from the host's reply, falling back to the requested
        /// uniqueInstance when the reply lacks it, and an empty string when shut down or when no
        /// reply comes.
        /// </summary>
        public string LoadAddIn(string addinAssemblyName, string uniqueInstance)
        {
            if (_shuttingDown)
                return string.Empty;

            DataSet args = Utilities.GenerateArgs("AssemblyName", addinAssemblyName, "InstanceID", uniqueInstance);
            DataSet result = HostSystem.InvokeMethod(InstanceId, "*", "Host", "LoadAddIn", args);
            if (null != result)
                return Utilities.GetArgValue<string>(result, "InstanceID", uniqueInstance);
            return "";
        }

        /// <summary>
        /// True only means the host returned some DataSet; its content is not read.
        /// </summary>
        public bool UnloadAddIn(string uniqueInstance)
        {
            if (_shuttingDown)
                return false;

            DataSet args = Utilities.GenerateArgs("InstanceID", uniqueInstance);
            return (null != HostSystem.InvokeMethod(InstanceId, "*", "Host", "UnloadAddIn", args));
        }

        public DataSet AllAddInInfo
        {
            get
            {
                if (_shuttingDown)
                    return null;

                DataSet args = Utilities.GenerateArgs("InstanceID", InstanceId);
                return HostSystem.InvokeMethod(InstanceId, "*", "Host", "AllAddInInfo", args);
            }
        }

        /// <summary>
        /// This and AllAddInFullNames call the same host method and differ only in the FullNames
        /// flag; both read Names from the reply with null as default and give an empty list after
        /// Shutdown.
        /// </summary>
        public ReadOnlyCollection<string> AllAddInNames
        {
            get 
            {
                if (_shuttingDown)
                    return new List<string>().AsReadOnly();
                return Utilities.GetArgValue<ReadOnlyCollection<string>>(
                    HostSystem.InvokeMethod(InstanceId, "*", "Host", "AllAddInNames", Utilities.GenerateArgs("FullNames", false, "Names", null)),
                    "Names",
                    null);
            }
        }

        public ReadOnlyCollection<string> AllAddInFullNames
        {
            get 
            {
                if (_shuttingDown)
                    return new List<string>().AsReadOnly();
                return Utilities.GetArgValue<ReadOnlyCollection<string>>(
                    HostSystem.InvokeMethod(InstanceId, "*", "Host", "AllAddInNames", Utilities.GenerateArgs("FullNames", true, "Names", null)),
                    "Names",
                    null);
            }
        }

        /// <summary>
        /// Same pattern, sending the AddinName key and reading InstanceNames from the reply.
        /// </summary>
        public ReadOnlyCollection<string> AllInstanceOfAddIn(string addinName)
        {
            if (_shuttingDown)
                return new List<string>().AsReadOnly();

            return Utilities.GetArgValue<ReadOnlyCollection<string>>(
                HostSystem.InvokeMethod(InstanceId, "*", "Host", "AllInstanceOfAddIn", Utilities.GenerateArgs("AddinName", addinName, "InstanceNames", null)),
                "InstanceNames",
                null);
        }

        /// <summary>
        /// The reply carries a nested DataSet under AvailableAddIns, which is returned as it is.
        /// </summary>
        public DataSet AvailableAddIns(string guiVerb)
        {
            if (_shuttingDown)
                return null;

            return Utilities.GetArgValue<DataSet>(
                HostSystem.InvokeMethod(InstanceId, "*", "Host", "AvailableAddIns", Utilities.GenerateArgs("guiVerb", guiVerb, "AvailableAddIns", null)),
                "AvailableAddIns",
                null);
        }

        /// <summary>
        /// Hook called at the end of Initialize; an override can publish this add-in's events and
        /// methods, for example through the overload below.
        /// </summary>
        public virtual void PublishEventsAndMethods()
        {
        }

        /// <summary>
        /// Adds InstanceID to the caller's DataSet, which is passed by ref so the helper may
        /// replace the caller's variable, and sends that DataSet to the host.
        /// </summary>
        public void PublishEventsAndMethods(string uniqueInstance, DataSet publicationDescriptions)
        {
            if (_shuttingDown)
                return;

            Utilities.AddToArgs(ref publicationDescriptions, "InstanceID", uniqueInstance);
            HostSystem.InvokeMethod(InstanceId, "*", "Host", "PublishEventsAndMethods", publicationDescriptions);
            return;
        }

        /// <summary>
        /// Sends an empty table under EventTable for the host to fill or replace; after Shutdown
        /// that empty table itself is returned without a host call.
        /// </summary>
        public System.Data.DataTable GetEventTypeTable(string typeName)
        {
            DataTable retval = new DataTable();
            retval.Locale = CultureInfo.InvariantCulture;
            if (!_shuttingDown)
            {
                DataSet localargs = Utilities.GenerateArgs("TypeName", typeName, "EventTable", retval);
                DataSet hostargs = HostSystem.InvokeMethod(
                    InstanceId, "*", "Host", "GetEventTypeTable", localargs);
                if (null != hostargs)
                {
                    // The table is taken from the "EventTable" value first, then from a table
                    // named "Events", then from a table named after the type. If the host gives no
                    // reply, the empty table is returned; a reply with none of them gives null.
                    retval = Utilities.GetArgValue<DataTable>(hostargs, "EventTable", null);
                    if (null == retval && hostargs.Tables.Contains("Events"))
                    {
                        retval = hostargs.Tables["Events"];
                    }
                    if (null == retval && hostargs.Tables.Contains(typeName))
                    {
                        retval = hostargs.Tables[typeName];
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Mirrors GetEventTypeTable, trying MethodTable, then a Methods table, then a table named
        /// after the type.
        /// </summary>
        public System.Data.DataTable GetMethodTypeTable(string typeName)
        {
            DataTable retval = new DataTable();
            retval.Locale = CultureInfo.InvariantCulture;
            if (!_shuttingDown)
            {
                DataSet localargs = Utilities.GenerateArgs("TypeName", typeName, "MethodTable", retval);
                DataSet hostargs = HostSystem.InvokeMethod(
                    InstanceId, "*", "Host", "GetMethodTypeTable", localargs);
                if (null != hostargs)
                {
                    retval = Utilities.GetArgValue<DataTable>(hostargs, "MethodTable", null);
                    if (null == retval && hostargs.Tables.Contains("Methods"))
                    {
                        retval = hostargs.Tables["Methods"];
                    }
                    if (null == retval && hostargs.Tables.Contains(typeName))
                    {
                        retval = hostargs.Tables[typeName];
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Sends the table inside a new DataSet with its name under Table, using the given
        /// uniqueInstance as the caller; the table must be non-null and free of any other DataSet,
        /// or TableName or Tables.Add throws.
        /// </summary>
        public void ChangeEventSubscriptions(string uniqueInstance, DataTable eventSubscribeTable)
        {
            if (!_shuttingDown)
            {
                DataSet args = Utilities.GenerateArgs("InstanceID", uniqueInstance, "Table", eventSubscribeTable.TableName);
                args.Tables.Add(eventSubscribeTable);
                HostSystem.InvokeMethod(uniqueInstance, "*", "Host", "ChangeEventSubscriptions", args);
            }
        }

        /// <summary>
        /// Uses this add-in's InstanceId; the inner overload repeats the shutdown test.
        /// </summary>
        public void RegisterEventHandler(string typeName, string eventName, TORLEVOEventHandler eventHandler)
        {
            if (!_shuttingDown)
                RegisterEventHandler(InstanceId, typeName, eventName, eventHandler);
        }

        /// <summary>
        /// Validates the three inputs, then keeps at most one copy of a handler per key:
        /// registering H1, H2 and H1 again for Host_SkinChanged leaves H2 then H1, because the
        /// second H1 is removed and appended at the end.
        /// </summary>
        public void RegisterEventHandler(string uniqueInstance, string typeName, string eventName, TORLEVOEventHandler eventHandler)
        {
            if (!_shuttingDown)
            {
                Utilities.DebugTrace("( {0}, {1}, {2}, ... ) via {3}",
                    uniqueInstance, typeName, eventName, InstanceId);
                if (string.IsNullOrEmpty(typeName))
                    throw new ArgumentNullException("typeName", "Not allowed to register a null typeName!");
                if (string.IsNullOrEmpty(eventName))
                    throw new ArgumentNullException("eventName", "Not allowed to register a null eventName!");
                if (null == eventHandler)
                    throw new ArgumentNullException("eventHandler", "Not allowed to register a null event handler!");

                // uniqueInstance is not part of the key and is not checked for empty; it only
                // appears in the trace.
                string key = typeName + "_" + eventName;
                TORLEVOEventHandler currhandlers;
                if (_eventDispatchMap.TryGetValue(key, out currhandlers))
                {
                    // remove previously registered version of handler
                    _eventDispatchMap[key] = (TORLEVOEventHandler)
                            Delegate.Remove(_eventDispatchMap[key], eventHandler);
                    // add handler onto the list of handlers for this instance
                    _eventDispatchMap[key] = (TORLEVOEventHandler)
                            Delegate.Combine(_eventDispatchMap[key], eventHandler);
                    return;
                }

                // add handler onto the list of handlers for this instance
                _eventDispatchMap.Add(key, eventHandler);
            }
        }

        public void UnregisterEventHandler(string typeName, string eventName, TORLEVOEventHandler eventHandler)
        {
            UnregisterEventHandler(InstanceId, typeName, eventName, eventHandler);
        }

        /// <summary>
        /// Removing a handler that was never registered leaves the entry unchanged.
        /// </summary>
        public void UnregisterEventHandler(string uniqueInstance, string typeName, string eventName, TORLEVOEventHandler eventHandler)
        {
            if (!_shuttingDown)
            {
                Utilities.DebugTrace("( {0}, {1}, {2}, ... ) via {3}",
                    uniqueInstance, typeName, eventName, InstanceId);
                if (string.IsNullOrEmpty(typeName))
                    throw new ArgumentNullException("typeName", "Not allowed to unregister a null typeName!");
                if (string.IsNullOrEmpty(eventName))
                    throw new ArgumentNullException("eventName", "Not allowed to unregister a null eventName!");
                if (null == eventHandler)
                    throw new ArgumentNullException("eventHandler", "Not allowed to unregister a null event handler!");

                string key = typeName + "_" + eventName;
                TORLEVOEventHandler currhandlers;
                if (_eventDispatchMap.TryGetValue(key, out currhandlers))
                {
                    // remove previously registered version of handler
                    _eventDispatchMap[key] = (TORLEVOEventHandler)
                            Delegate.Remove(_eventDispatchMap[key], eventHandler);

                    // Delegate.Remove returns null once the last handler is gone; the entry is
                    // then dropped so EventHandler never finds a null delegate and the shutdown
                    // report lists only live keys.
                    _eventDispatchMap.TryGetValue(key, out currhandlers);
                    if (null == currhandlers)
                        _eventDispatchMap.Remove(key);
                }
            }
        }

        public void RegisterMethodHandler(string typeName, string methodName, TORLEVOMethodHandler methodHandler)
        {
            RegisterMethodHandler(InstanceId, typeName, methodName, methodHandler);
        }

        /// <summary>
        /// Same remove-then-combine scheme as event registration, but an empty uniqueInstance is
        /// rejected as well.
        /// </summary>
        public void RegisterMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOMethodHandler methodHandler)
        {
            if (!_shuttingDown)
            {
                Utilities.DebugTrace("( {0}, {1}, {2}, ... ) via {3}",
                    uniqueInstance, typeName, methodName, InstanceId);
                if (string.IsNullOrEmpty(uniqueInstance))
                    throw new ArgumentNullException("uniqueInstance", "Not allowed to register with a null uniqueInstance!");
                if (string.IsNullOrEmpty(typeName))
                    throw new ArgumentNullException("typeName", "Not allowed to register a null typeName!");
                if (string.IsNullOrEmpty(methodName))
                    throw new ArgumentNullException("methodName", "Not allowed to register a null methodName!");
                if (null == methodHandler)
                    throw new ArgumentNullException("methodHandler", "Not allowed to register a null method handler!");

                string key = typeName + "_" + methodName;
                TORLEVOMethodHandler currhandlers;
                if (_methodDispatchMap.TryGetValue(key, out currhandlers))
                {
                    // remove previously registered version of handler
                    _methodDispatchMap[key] = (TORLEVOMethodHandler)
                            Delegate.Remove(_methodDispatchMap[key], methodHandler);
                    // add handler onto the list of handlers for this instance
                    _methodDispatchMap[key] = (TORLEVOMethodHandler)
                            Delegate.Combine(_methodDispatchMap[key], methodHandler);
                    return;
                }

                // add handler onto the list of handlers for this instance
                _methodDispatchMap.Add(key, methodHandler);
            }
        }

        public void UnregisterMethodHandler(string typeName, string methodName, TORLEVOMethodHandler methodHandler) 
        {
            UnregisterMethodHandler(InstanceId, typeName, methodName, methodHandler);
        }

        /// <summary>
        /// Drops the key once its last handler is removed, as for events.
        /// </summary>
        public void UnregisterMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOMethodHandler methodHandler) 
        {
            if (!_shuttingDown)
            {
                Utilities.DebugTrace("( {0}, {1}, {2}, ... ) via {3}",
                    uniqueInstance, typeName, methodName, InstanceId);
                if (string.IsNullOrEmpty(uniqueInstance))
                    throw new ArgumentNullException("uniqueInstance", "Not allowed to unregister with a null uniqueInstance!");
                if (string.IsNullOrEmpty(typeName))
                    throw new ArgumentNullException("typeName", "Not allowed to unregister a null typeName!");
                if (string.IsNullOrEmpty(methodName))
                    throw new ArgumentNullException("methodName", "Not allowed to unregister a null methodName!");
                if (null == methodHandler)
                    throw new ArgumentNullException("methodHandler", "Not allowed to unregister a null method handler!");

                string key = typeName + "_" + methodName;
                TORLEVOMethodHandler currhandlers;
                if (_methodDispatchMap.TryGetValue(key, out currhandlers))
                {
                    // remove previously registered version of handler
                    _methodDispatchMap[key] = (TORLEVOMethodHandler)
                            Delegate.Remove(_methodDispatchMap[key], methodHandler);
                    _methodDispatchMap.TryGetValue(key, out currhandlers);
                    if (null == currhandlers)
                        _methodDispatchMap.Remove(key);
                }
            }
        }

        public void RegisterAsyncMethodHandler(string typeName, string methodName, TORLEVOAsyncMethodHandler methodHandler)
        {
            RegisterAsyncMethodHandler(InstanceId, typeName, methodName, methodHandler);
        }

        /// <summary>
        /// Asynchronous counterpart of RegisterMethodHandler, with identical checks and the same
        /// remove-then-combine step.
        /// </summary>
        public void RegisterAsyncMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOAsyncMethodHandler methodHandler)
        {
            if (!_shuttingDown)
            {
                Utilities.DebugTrace("( {0}, {1}, {2}, ... ) via {3}",
                    uniqueInstance, typeName, methodName, InstanceId);
                if (string.IsNullOrEmpty(uniqueInstance))
                    throw new ArgumentNullException("uniqueInstance", "Not allowed to register with a null uniqueInstance!");
                if (string.IsNullOrEmpty(typeName))
                    throw new ArgumentNullException("typeName", "Not allowed to register a null typeName!");
                if (string.IsNullOrEmpty(methodName))
                    throw new ArgumentNullException("methodName", "Not allowed to register a null methodName!");
                if (null == methodHandler)
                    throw new ArgumentNullException("methodHandler", "Not allowed to register a null method handler!");

                string key = typeName + "_" + methodName;
                TORLEVOAsyncMethodHandler currhandlers;
                if (_asyncMethodDispatchMap.TryGetValue(key, out currhandlers))
                {
                    // remove previously registered version of handler
                    _asyncMethodDispatchMap[key] = (TORLEVOAsyncMethodHandler)
                            Delegate.Remove(_asyncMethodDispatchMap[key], methodHandler);
                    // add handler onto the list of handlers for this instance
                    _asyncMethodDispatchMap[key] = (TORLEVOAsyncMethodHandler)
                            Delegate.Combine(_asyncMethodDispatchMap[key], methodHandler);
                    return;
                }

                // add handler onto the list of handlers for this instance
                _asyncMethodDispatchMap.Add(key, methodHandler);
            }
        }

        public void UnregisterAsyncMethodHandler(string typeName, string methodName, TORLEVOAsyncMethodHandler methodHandler) 
        {
            UnregisterAsyncMethodHandler(InstanceId, typeName, methodName, methodHandler);
        }

        public void UnregisterAsyncMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOAsyncMethodHandler methodHandler) 
        {
            if (!_shuttingDown)
            {
                Utilities.DebugTrace("( {0}, {1}, {2}, ... ) via {3}",
                    uniqueInstance, typeName, methodName, InstanceId);
                if (string.IsNullOrEmpty(uniqueInstance))
                    throw new ArgumentNullException("uniqueInstance", "Not allowed to unregister with a null uniqueInstance!");
                if (string.IsNullOrEmpty(typeName))
                    throw new ArgumentNullException("typeName", "Not allowed to unregister a null typeName!");
                if (string.IsNullOrEmpty(methodName))
                    throw new ArgumentNullException("methodName", "Not allowed to unregister a null methodName!");
                if (null == methodHandler)
                    throw new ArgumentNullException("methodHandler", "Not allowed to unregister a null method handler!");

                string key = typeName + "_" + methodName;
                TORLEVOAsyncMethodHandler currhandlers;
                if (_asyncMethodDispatchMap.TryGetValue(key, out currhandlers))
                {
                    // remove previously registered version of handler
                    _asyncMethodDispatchMap[key] = (TORLEVOAsyncMethodHandler)
                            Delegate.Remove(_asyncMethodDispatchMap[key], methodHandler);
                    // Re-reading the entry after removal shows whether any handler is left; a null
                    // value means the key is dropped.
                    _asyncMethodDispatchMap.TryGetValue(key, out currhandlers);
                    if (null == currhandlers)
                        _asyncMethodDispatchMap.Remove(key);
                }
            }
        }

        /// <summary>
        /// Turns varPairs into a DataSet through GenerateArgs and multicasts it with this add-in's
        /// InstanceId as the sender.
        /// </summary>
        public void FireEvent(string typeName, string eventName, params object[] varPairs)
        {
            MulticastEvent(InstanceId, typeName, eventName, Utilities.GenerateArgs(varPairs));
        }

        /// <summary>
        /// Unlike InvokeMethod, this has no shutdown test and calls HostSystem directly.
        /// </summary>
        public void MulticastEvent(string senderInstance, string typeName, string eventName, DataSet eventArgs)
        {
            HostSystem.MulticastEvent(senderInstance, typeName, eventName, eventArgs);
        }

        /// <summary>
        /// Uses this add-in as the caller; the target instance, type and method are chosen by the
        /// caller of CallMethod.
        /// </summary>
        public DataSet CallMethod(string uniqueInstance, string typeName, string methodName, params object[] varPairs)
        {
            return InvokeMethod(InstanceId, uniqueInstance, typeName, methodName, Utilities.GenerateArgs(varPairs));
        }

        /// <summary>
        /// Single gate for synchronous host calls: null after Shutdown, otherwise the host's reply
        /// unchanged.
        /// </summary>
        public DataSet InvokeMethod(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs)
        {
            if (_shuttingDown)
                return null;

            return HostSystem.InvokeMethod(callerInstance, uniqueInstance, typeName, methodName, methodArgs);
        }

        /// <summary>
        /// The reply is routed back to this add-in's InstanceId with the named callback type and
        /// method; the callback parameters come first here but last in InvokeAsyncMethod.
        /// </summary>
        public bool CallAsyncMethod(
            string callbackType, 
            string callbackMethod, 
            string uniqueInstance, 
            string typeName, 
            string methodName, 
            params object[] varPairs)
        {
            return InvokeAsyncMethod(InstanceId, uniqueInstance, typeName, methodName,
                Utilities.GenerateArgs(varPairs), InstanceId, callbackType, callbackMethod);
        }

        /// <summary>
        /// Returns false after Shutdown without contacting the host, otherwise the host's own
        /// result.
        /// </summary>
        public bool InvokeAsyncMethod(
            string callerInstance, 
            string uniqueInstance, 
            string typeName, 
            string methodName, 
            DataSet methodArgs, 
            string callbackInstance, 
            string callbackTypeName, 
            string callbackMethod
            )
        {
            if (_shuttingDown)
                return false;

            return HostSystem.InvokeAsyncMethod(callerInstance, uniqueInstance, typeName, methodName, methodArgs, callbackInstance, callbackTypeName, callbackMethod);
        }

        public DataSet AllPublishedEvents
        {
            get { return HostSystem.AllPublishedEvents; }
        }

        /// <summary>
        /// Looks for a table named after the instance in the host's published events and returns
        /// null when there is none.
        /// </summary>
        public DataTable GetPublishedEvents(string uniqueInstance)
        {
            DataSet publishedEvents = HostSystem.AllPublishedEvents;
            if (!publishedEvents.Tables.Contains(uniqueInstance))
                return null;
            return publishedEvents.Tables[uniqueInstance];
        }

        public DataSet AllPublishedMethods
        {
            get { return HostSystem.AllPublishedMethods; }
        }

        /// <summary>
        /// Same lookup in the host's published methods.
        /// </summary>
        public DataTable GetPublishedMethods(string uniqueInstance)
        {
            DataSet publishedMethods = HostSystem.AllPublishedMethods;
            if (!publishedMethods.Tables.Contains(uniqueInstance))
                return null;
            return publishedMethods.Tables[uniqueInstance];
        }

        public object CreateUIElement(string guiType, string guiVerb, DataSet guiArgs)
        {
            if (_shuttingDown)
                return null;

            // An empty guiType matches this add-in, and so do the assembly name and AddInName.
            // Any other guiType is the data type of the UI (the Type of a UITypeNames row).
            if ((!string.IsNullOrEmpty(guiType))
                && (guiType != DerivedAssembly.GetName().Name)
                && (guiType != AddInName)
                )
                Utilities.SetArgValue(ref guiArgs, "Datatype", guiType);

            // guiArgs may now carry Datatype, which limits GetUI to rows of that Type.
            return GetUI(guiVerb, guiArgs);
        }

        /// <summary>
        /// Returns null unless addinName is empty or names this add-in and uniqueInstance is empty
        /// or equals InstanceId; since a passing addinName matches this add-in, the three-argument
        /// overload then sets no Datatype.
        /// </summary>
        public object CreateUIElement(string addinName, string uniqueInstance, string guiVerb, DataSet guiArgs)
        {
            if (_shuttingDown)
                return null;

            if ((!string.IsNullOrEmpty(addinName))
                && (addinName != DerivedAssembly.GetName().Name)
                && (addinName != AddInName)
                )
                return null;

            if ((!string.IsNullOrEmpty(uniqueInstance))
                && (uniqueInstance != InstanceId)
                )
                return null;

            return CreateUIElement(addinName, guiVerb, guiArgs);
        }

        /// <summary>
        /// Assigns a unique GUI id, records it, initializes the element if it is an ISystemClient,
        /// applies guiArgs as properties and stores it; for example InstanceId "Orders" and
        /// uniqueInstance "Main" give "Orders.Main", and a second element with the same pair gets
        /// "Orders.Main.0".
        /// </summary>
        public string ManageUIElement(FrameworkElement theUI, string uniqueInstance, DataSet guiArgs)
        {
            if (_shuttingDown)
                return null;

            if (null == theUI)
            {
                Utilities.WarningTrace("ManageUIElement( null, {1}, ... )", theUI, uniqueInstance, guiArgs);
                return null;
            }

            if (string.IsNullOrEmpty(uniqueInstance))
            {
                // An empty uniqueInstance falls back to InstanceId, giving ids such as
                // "Orders.Orders".
                uniqueInstance = InstanceId;
            }
            // Get this before messing with its props (thats what guiArgs may do)
            // get a unique "guiId" that doesn't match any in the "guiIdList"
            string guiId = GetUniqueGuiId(InstanceId + "." + uniqueInstance);

            // Recorded before Initialize runs, so any GetUniqueGuiId call made during the
            // element's setup cannot hand out this id again.
            _guiIdList = Utilities.AddToList(_guiIdList, guiId);
            if(theUI.Implements(typeof(ISystemClient)))
            {
                ISystemClient guiClient = theUI as ISystemClient;
                guiClient.Initialize(this, guiId, guiArgs);
            }

            // apply properties, including events of UserControlBase element type
            if (null != guiArgs)
            {
                Utilities.ApplyProperties(theUI, guiArgs);
            }

            Utilities.DebugTrace("ManageUIElement( {0}, {1}, ... ) = {3}",
                theUI.GetType().Name, uniqueInstance, guiArgs, guiId);


            // Stored under guiId, replacing any earlier element kept under the same id.
            AddManagedUserControl(guiId, theUI);
            return guiId;
        }

        /// <summary>
        /// Null elements are ignored, and an existing key is overwritten.
        /// </summary>
        public void AddManagedUserControl(string guiInstance, object guiElement)
        {
            if (null != guiElement)
            {
                _managedUserControls[guiInstance] = guiElement;
            }
        }

        /// <summary>
        /// An absent key leaves no trace: the indexer adds it with null and Remove then takes it
        /// out again.
        /// </summary>
        public void DelManagedUserControl(string guiInstance)
        {
            _managedUserControls[guiInstance] = null;
            _managedUserControls.Remove(guiInstance);
        }

        /// <summary>
        /// Null for an unknown id, since AddManagedUserControl never stores null.
        /// </summary>
        public object ManagedUserControl(string guiInstance)
        {
            object userControl = null;
            if (_managedUserControls.TryGetValue(guiInstance, out userControl))
            {
                return userControl;
            }
            return null;
        }

        /// <summary>
        /// Forwards the whole event DataSet to every managed IUserControlBase; the skin name is
        /// read only for the trace, and this add-in's own resources are not reloaded here.
        /// </summary>
        public void OnHostSkinChanged(DataSet eventArgs)
        {
            string newSkin = Utilities.GetArgValue(eventArgs, "SkinAssembly", "");
            Utilities.DebugTrace("OnHostSkinChanged( {0} ) for: {1}", newSkin, InstanceId);
            foreach (string key in _managedUserControls.Keys)
            {
                IUserControlBase userControl = _managedUserControls[key] as IUserControlBase;
                if (null != userControl)
                {
                    userControl.OnHostSkinChanged(eventArgs);
                }
            }
        }

        /// <summary>
        /// Reloads this add-in's resources before forwarding, so controls that read LocalResources
        /// in their own handlers see the new culture; an event without CultureName passes an empty
        /// string.
        /// </summary>
        public void OnHostCultureChanged(DataSet eventArgs)
        {
            // this can/does get called before "OnHostSkinChanged" so
            //   we may need to reset our Dictionaries, etc.
            LocalResources.LoadCulture(Utilities.GetArgValue(eventArgs, "CultureName", ""));

            foreach (string key in _managedUserControls.Keys)
            {
                IUserControlBase userControl = _managedUserControls[key] as IUserControlBase;
                if (null != userControl)
                {
                    userControl.OnHostCultureChanged(eventArgs);
                }
            }
        }
    }
}
