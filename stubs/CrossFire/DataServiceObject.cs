// Stand-in for the platform's data service layer (LanneDex.CrossFire.Common.DataServiceLayer):
// the property-bag object, its key, collections and the attributes and arguments the project's
// objects and server component use. Not the platform's code; written from its callers here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRAVEBEX.Enterprise.Common.BaseServerComponent;
using LanneDex.CrossFire.Common.Core;

namespace LanneDex.CrossFire.Common.DataServiceLayer
{
    public interface IDataServiceObject
    {
        object this[string propertyName] { get; set; }
    }

    public enum ObjectState
    {
        New = 0,
        Local = New,
        Existing = 1,
    }

    /// <summary>A stored object's identity: its class and its key values (the ObjectID).</summary>
    public class ObjectIdentifier
    {
        public ObjectIdentifier(Type classType, params object[] values)
        {
            ClassType = classType;
            Values = values;
        }

        public Type ClassType { get; private set; }

        public object[] Values { get; private set; }

        public override bool Equals(object obj)
        {
            ObjectIdentifier other = obj as ObjectIdentifier;
            return other != null && other.ClassType == ClassType && other.Values.SequenceEqual(Values);
        }

        public override int GetHashCode()
        {
            return Values.Aggregate(ClassType == null ? 0 : ClassType.GetHashCode(), (h, v) => h * 31 + (v == null ? 0 : v.GetHashCode()));
        }

        public override string ToString()
        {
            return ClassType.FullName + ":" + string.Join(",", Values);
        }
    }

    public class ObjectKey : ObjectIdentifier
    {
        public ObjectKey(Type classType, params object[] values)
            : base(classType, values)
        {
        }

        public static bool operator ==(ObjectKey a, ObjectKey b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(ObjectKey a, ObjectKey b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>An object of the data service: a bag of named values with a key once stored.</summary>
    public class DataServiceObject : IDataServiceObject, INotifier
    {
        public static DateTime MinDate = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly List<IDataServiceObject> _container = new List<IDataServiceObject>();

        public virtual object this[string propertyName]
        {
            get
            {
                object value;
                return _values.TryGetValue(propertyName, out value) ? value : null;
            }
            set
            {
                _values[propertyName] = value;
            }
        }

        public virtual Type ClassType
        {
            get { return GetType(); }
        }

        public ObjectKey ObjectKey { get; internal set; }

        public ObjectState State { get; internal set; }

        public List<IDataServiceObject> Container
        {
            get { return _container; }
        }

        protected virtual void Validate(IDataServiceObject currentOperator)
        {
        }

        protected virtual void Initialize(bool loadContainer)
        {
        }

        public virtual void CopyTo(IDataServiceObject newObject)
        {
        }

        internal void RunValidate(IDataServiceObject currentOperator)
        {
            Validate(currentOperator);
        }

        internal void RunInitialize(bool loadContainer)
        {
            Initialize(loadContainer);
        }
    }

    /// <summary>Wraps an object (or only its identity) for notifications, journals and proxy calls.</summary>
    public class CoreDSO
    {
        private readonly DataServiceObject _dataServiceObject;

        public CoreDSO(DataServiceObject dataServiceObject)
        {
            _dataServiceObject = dataServiceObject;
        }

        public CoreDSO(ObjectIdentifier objectIdentifier)
        {
            Type type = objectIdentifier.ClassType;
            _dataServiceObject = typeof(DataServiceObject).IsAssignableFrom(type) && !type.IsAbstract
                ? (DataServiceObject)Activator.CreateInstance(type)
                : new DataServiceObject();
            _dataServiceObject.ObjectKey = new ObjectKey(objectIdentifier.ClassType, objectIdentifier.Values);
            _dataServiceObject.State = ObjectState.Existing;
        }

        public object this[string propertyName]
        {
            get { return _dataServiceObject[propertyName]; }
            set { _dataServiceObject[propertyName] = value; }
        }

        public ObjectKey NotificationObject
        {
            get { return _dataServiceObject.ObjectKey; }
        }

        public ObjectIdentifier ObjectIdentifier
        {
            get { return _dataServiceObject.ObjectKey; }
        }

        public string TypeFullName
        {
            get { return _dataServiceObject.GetType().FullName; }
        }

        public Guid ContextId { get; set; }

        public DataServiceObject ToDataServiceObject()
        {
            return _dataServiceObject;
        }
    }

    public interface IDataServiceCollection : IEnumerable, IDisposable
    {
        bool LoadContainerOnEnumeration { get; set; }
    }

    public class DataServiceCollection : List<DataServiceObject>, IDataServiceCollection
    {
        public DataServiceCollection(IEnumerable<DataServiceObject> objects)
            : base(objects)
        {
        }

        public bool LoadContainerOnEnumeration { get; set; }

        public void Dispose()
        {
            Clear();
        }
    }

    public enum CommunicationStateEnum
    {
        Unknown,
    }

    public enum CollectionOptions
    {
        DisableCachingCountableResults = 1,
        Count = DisableCachingCountableResults,
    }

    public enum DataServiceLayerExceptionCode
    {
        GeneralError = 0,
        ObjectNotValid = 1,
        ValidationFailure = ObjectNotValid,
        ObjectNotUnique = 3,
        PropertyFailure = ObjectNotUnique,
    }

    public class DataServiceException : Exception
    {
        public DataServiceException(string message)
            : base(message)
        {
        }

        public DataServiceException(string message, Type classType)
            : base(message)
        {
        }

        public DataServiceLayerExceptionCode ReasonCode { get; set; }
    }

    /// <summary>The answer of a server call: success, or the error it met.</summary>
    public class ServerResult
    {
        public ServerResult()
        {
        }

        public ServerResult(IList<CoreDSO> objects)
        {
        }

        public ServerResult(Exception exception)
        {
            Exception = exception;
        }

        public ServerResult(DataServiceException exception)
            : this((Exception)exception)
        {
        }

        public Exception Exception { get; private set; }
    }

    public class ObjectCreatedEventArgs : EventArgs
    {
        public ObjectCreatedEventArgs(Type classType)
        {
        }
    }

    public class ObjectDeletedEventArgs : ObjectCreatedEventArgs
    {
        public ObjectDeletedEventArgs(Type classType)
            : base(classType)
        {
        }
    }

    public class ObjectChangedEventArgs : ObjectCreatedEventArgs
    {
        public ObjectChangedEventArgs(Type classType, Guid notificationId, string description, PropertyChangedEventArgs[] changedProperties)
            : base(classType)
        {
            ChangedProperties = changedProperties;
        }

        public PropertyChangedEventArgs[] ChangedProperties { get; private set; }
    }

    public enum NotificationReturn
    {
        Immediate,
    }

    public enum NotificationType
    {
        NotificationNone,
        NotifyAll,
        NotificationMessage,
        NotificationJournalMessage,
        NotificationJournalExtraMessage,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PersistentClassAttribute : Attribute
    {
        public PersistentClassAttribute(string tableName, bool isAbstract)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class PersistentPropertyAttribute : Attribute
    {
        public PersistentPropertyAttribute(string name, System.Data.DbType dbType)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public bool PrimaryKey { get; set; }

        public bool AutoGenerated { get; set; }

        public bool IsIndex { get; set; }

        public int Size { get; set; }

        public object DefaultValue { get; set; }

        public bool Nullable { get; set; }

        public DateTimeKind DateTimeKind { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyCacheEnabledAttribute : Attribute
    {
        public PropertyCacheEnabledAttribute()
        {
        }

        public PropertyCacheEnabledAttribute(string dependsOn)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class MonitorStateAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NoAuditDetailAttribute : Attribute
    {
        public NoAuditDetailAttribute(NoAuditDetailAttributeOptions options)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public class RemoteServiceRequestProviderAttribute : Attribute
    {
        public RemoteServiceRequestProviderAttribute(string providerId)
        {
        }
    }
}

// The server component names this type beside the data layer's namespaces; it is kept out of them so
// that clients importing them and System.ComponentModel still mean the latter's PropertyChangedEventArgs.
namespace BRAVEBEX.Enterprise.Common.BaseServerComponent
{
    public class PropertyChangedEventArgs : EventArgs
    {
        public PropertyChangedEventArgs(string property, object oldValue, object newValue)
        {
            Property = property;
            NewValue = newValue;
        }

        public string Property { get; private set; }

        public object NewValue { get; private set; }
    }
}
