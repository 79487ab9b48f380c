// Stand-in for the WPF client program's control helper (SelbeTix.SystemClient): holds a control's
// resources and passes its calls on to the add-in that manages it. Not the client program's code;
// written from its callers here.
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Windows;
using TORLEVO.Enterprise.Client.Framework;
using TORLEVO.Enterprise.Client.Framework.Interfaces;

namespace SelbeTix
{
    public class SystemClient
    {
        private readonly FrameworkElement _owner;

        public SystemClient(Assembly assembly, FrameworkElement owner)
        {
            _owner = owner;
            LocalResources = new ManagedResources(assembly);
        }

        public ManagedResources LocalResources { get; private set; }
        public IAppServices ServiceProvider { get; private set; }
        public DataSet OptionalArgs { get; private set; }
        public string InstanceId { get; private set; }
        public bool Initialized { get; private set; }

        public void Initialize(IAppServices appServices, string uniqueInstance, DataSet optionalArgs)
        {
            ServiceProvider = appServices;
            InstanceId = uniqueInstance;
            OptionalArgs = optionalArgs;
            Initialized = true;
        }

        public void Startup()
        {
        }

        public void Shutdown()
        {
            Initialized = false;
        }

        public void OnHostSkinChanged(DataSet eventArgs)
        {
            LocalResources.Initialize(_owner, null, "", Utilities.GetArgValue(eventArgs, "SkinAssembly", ""));
        }

        public void OnHostCultureChanged(DataSet eventArgs)
        {
            LocalResources.LoadCulture(Utilities.GetArgValue(eventArgs, "CultureName", ""));
        }

        public ReadOnlyCollection<string> SkinNameList { get { return LocalResources.SkinNameList; } }
        public ReadOnlyCollection<CultureInfo> CultureInfoList { get { return ManagedResources.CultureInfoList; } }

        public T GetSetting<T>(string itemName, T defaultValue) { return ServiceProvider.GetSetting(itemName, defaultValue); }
        public void SetSetting<T>(string itemName, T itemValue) { ServiceProvider.SetSetting(itemName, itemValue); }
        public void SetSkin(string skinAssembly) { ServiceProvider.SetSkin(skinAssembly); }
        public void SetCulture(string cultureName) { ServiceProvider.SetCulture(cultureName); }
        public bool LoggingEnabled { get { return ServiceProvider.LoggingEnabled; } }
        public bool LoggingForTypeEnabled(string typeName) { return ServiceProvider.LoggingForTypeEnabled(typeName); }
        public void Log(string uniqueInstance, string logFormat, object[] logArgs) { ServiceProvider.Log(uniqueInstance, logFormat, logArgs); }
        public void LogEvent(string senderInstance, string typeName, string eventName, DataSet eventArgs) { ServiceProvider.LogEvent(senderInstance, typeName, eventName, eventArgs); }
        public void LogMethodPreCall(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs) { ServiceProvider.LogMethodPreCall(callerInstance, uniqueInstance, typeName, methodName, methodArgs); }
        public void LogMethodPostCall(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs) { ServiceProvider.LogMethodPostCall(callerInstance, uniqueInstance, typeName, methodName, methodArgs); }
        public IEnumerable StartupAddinList { get { return ServiceProvider.StartupAddinList; } }
        public string LoadAddIn(string addinAssemblyName, string uniqueInstance) { return ServiceProvider.LoadAddIn(addinAssemblyName, uniqueInstance); }
        public bool UnloadAddIn(string uniqueInstance) { return ServiceProvider.UnloadAddIn(uniqueInstance); }
        public DataSet AllAddInInfo { get { return ServiceProvider.AllAddInInfo; } }
        public ReadOnlyCollection<string> AllAddInNames { get { return ServiceProvider.AllAddInNames; } }
        public ReadOnlyCollection<string> AllAddInFullNames { get { return ServiceProvider.AllAddInFullNames; } }
        public ReadOnlyCollection<string> AllInstanceOfAddIn(string addinName) { return ServiceProvider.AllInstanceOfAddIn(addinName); }
        public DataSet AvailableAddIns(string guiVerb) { return ServiceProvider.AvailableAddIns(guiVerb); }
        public void PublishEventsAndMethods(string uniqueInstance, DataSet publications) { ServiceProvider.PublishEventsAndMethods(uniqueInstance, publications); }
        public DataTable GetEventTypeTable(string typeName) { return ServiceProvider.GetEventTypeTable(typeName); }
        public DataTable GetMethodTypeTable(string typeName) { return ServiceProvider.GetMethodTypeTable(typeName); }
        public void ChangeEventSubscriptions(string uniqueInstance, DataTable table) { ServiceProvider.ChangeEventSubscriptions(uniqueInstance, table); }
        public void RegisterEventHandler(string uniqueInstance, string typeName, string eventName, TORLEVOEventHandler handler) { ServiceProvider.RegisterEventHandler(uniqueInstance, typeName, eventName, handler); }
        public void UnregisterEventHandler(string uniqueInstance, string typeName, string eventName, TORLEVOEventHandler handler) { ServiceProvider.UnregisterEventHandler(uniqueInstance, typeName, eventName, handler); }
        public void RegisterMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOMethodHandler handler) { ServiceProvider.RegisterMethodHandler(uniqueInstance, typeName, methodName, handler); }
        public void UnregisterMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOMethodHandler handler) { ServiceProvider.UnregisterMethodHandler(uniqueInstance, typeName, methodName, handler); }
        public void RegisterAsyncMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOAsyncMethodHandler handler) { ServiceProvider.RegisterAsyncMethodHandler(uniqueInstance, typeName, methodName, handler); }
        public void UnregisterAsyncMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOAsyncMethodHandler handler) { ServiceProvider.UnregisterAsyncMethodHandler(uniqueInstance, typeName, methodName, handler); }
        public void MulticastEvent(string senderInstance, string typeName, string eventName, DataSet eventArgs) { ServiceProvider.MulticastEvent(senderInstance, typeName, eventName, eventArgs); }
        public DataSet InvokeMethod(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs) { return ServiceProvider.InvokeMethod(callerInstance, uniqueInstance, typeName, methodName, methodArgs); }
        public bool InvokeAsyncMethod(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs, string callbackInstance, string callbackTypeName, string callbackMethod) { return ServiceProvider.InvokeAsyncMethod(callerInstance, uniqueInstance, typeName, methodName, methodArgs, callbackInstance, callbackTypeName, callbackMethod); }
        public DataSet AllPublishedEvents { get { return ServiceProvider.AllPublishedEvents; } }
        public DataSet AllPublishedMethods { get { return ServiceProvider.AllPublishedMethods; } }
    }
}
