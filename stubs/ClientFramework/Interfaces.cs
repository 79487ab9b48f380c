// Stand-in for the WPF client program's add-in interfaces (TORLEVO.Enterprise.Client.Framework.Interfaces
// and .Contracts, and the host's IHost in DimeBrain): the calls between the host, its add-ins and
// their controls. Not the client program's code; written from its callers here.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using DimeBrain;

namespace TORLEVO.Enterprise.Client.Framework.Interfaces
{
    public delegate void TORLEVOEventHandler(DataSet eventArgs);

    public delegate DataSet TORLEVOMethodHandler(DataSet methodArgs);

    public delegate bool TORLEVOAsyncMethodHandler(DataSet methodArgs, string callbackInstance, string callbackType, string callbackMethod);

    public class TORLEVOException : Exception
    {
        public TORLEVOException(string message)
            : base(message)
        {
        }

        public TORLEVOException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>A part an add-in creates and starts: a control, a menu, a ribbon.</summary>
    public interface ISystemClient
    {
        string InstanceId { get; }

        void Initialize(IAppServices appServices, string uniqueInstance, DataSet optionalArgs);

        void Startup();

        void Shutdown();
    }

    /// <summary>An add-in's control, told of the host's skin and culture changes.</summary>
    public interface IUserControlBase
    {
        DataTable EventSubscriptions { get; }

        void OnHostSkinChanged(DataSet eventArgs);

        void OnHostCultureChanged(DataSet eventArgs);
    }

    /// <summary>What an add-in offers its controls: the host's services under the add-in's name.</summary>
    public interface IAppServices
    {
        T GetSetting<T>(string itemName, T defaultValue);
        void SetSetting<T>(string itemName, T itemValue);
        void SetSkin(string skinAssembly);
        void SetCulture(string cultureName);
        bool LoggingEnabled { get; }
        bool LoggingForTypeEnabled(string typeName);
        void Log(string uniqueInstance, string logFormat, params object[] logArgs);
        void LogEvent(string senderInstance, string typeName, string eventName, DataSet eventArgs);
        void LogMethodPreCall(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs);
        void LogMethodPostCall(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs);
        IEnumerable StartupAddinList { get; }
        string LoadAddIn(string addinAssemblyName, string uniqueInstance);
        bool UnloadAddIn(string uniqueInstance);
        DataSet AllAddInInfo { get; }
        ReadOnlyCollection<string> AllAddInNames { get; }
        ReadOnlyCollection<string> AllAddInFullNames { get; }
        ReadOnlyCollection<string> AllInstanceOfAddIn(string addinName);
        DataSet AvailableAddIns(string guiVerb);
        void PublishEventsAndMethods(string uniqueInstance, DataSet publicationDescriptions);
        DataTable GetEventTypeTable(string typeName);
        DataTable GetMethodTypeTable(string typeName);
        void ChangeEventSubscriptions(string uniqueInstance, DataTable eventSubscribeTable);
        void RegisterEventHandler(string uniqueInstance, string typeName, string eventName, TORLEVOEventHandler eventHandler);
        void UnregisterEventHandler(string uniqueInstance, string typeName, string eventName, TORLEVOEventHandler eventHandler);
        void RegisterMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOMethodHandler methodHandler);
        void UnregisterMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOMethodHandler methodHandler);
        void RegisterAsyncMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOAsyncMethodHandler methodHandler);
        void UnregisterAsyncMethodHandler(string uniqueInstance, string typeName, string methodName, TORLEVOAsyncMethodHandler methodHandler);
        void MulticastEvent(string senderInstance, string typeName, string eventName, DataSet eventArgs);
        DataSet InvokeMethod(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs);
        bool InvokeAsyncMethod(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs, string callbackInstance, string callbackTypeName, string callbackMethod);
        DataSet AllPublishedEvents { get; }
        DataSet AllPublishedMethods { get; }
        object CreateUIElement(string guiType, string guiVerb, DataSet guiArgs);
        object CreateUIElement(string addinName, string uniqueInstance, string guiVerb, DataSet guiArgs);
        string ManageUIElement(FrameworkElement theUI, string uniqueInstance, DataSet guiArgs);
    }
}

namespace TORLEVO.Enterprise.Client.Framework.Contracts
{
    /// <summary>What the host calls on an add-in it loads.</summary>
    public interface IAddIn
    {
        void Initialize(IHost hostSystemDirector, string uniqueInstance, DataSet initArgs);
        void Startup();
        void Shutdown();
        DataSet AddInInfo { get; }
        void EventHandler(string typeName, string eventName, DataSet eventArgs);
        DataSet MethodHandler(string typeName, string methodName, DataSet methodArgs);
        bool AsyncMethodHandler(string typeName, string methodName, DataSet methodArgs, string callbackInstance, string callbackType, string callbackMethod);
    }
}

namespace DimeBrain
{
    /// <summary>The host program as its add-ins see it: it routes their events and calls.</summary>
    public interface IHost
    {
        DataSet HostInfo { get; }
        DataSet InvokeMethod(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs);
        void MulticastEvent(string senderInstance, string typeName, string eventName, DataSet eventArgs);
        bool InvokeAsyncMethod(string callerInstance, string uniqueInstance, string typeName, string methodName, DataSet methodArgs, string callbackInstance, string callbackTypeName, string callbackMethod);
        DataSet AllPublishedEvents { get; }
        DataSet AllPublishedMethods { get; }
    }
}
