// Stand-in for the platform's object model (LanneDex.CrossFire.Common.Objects and the attributes
// its clients read): action items, object interfaces and the user-interface attributes.
// Not the platform's code; written from its callers here.
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using LanneDex.CrossFire.Common.DataServiceLayer;

namespace LanneDex.CrossFire.Common.DataServiceLayer
{
    [Flags]
    public enum UserSelectableParams
    {
        PropertyUserSelectable = 1,
        PropertyOnlySelectable = 2,
        PropertyLookupOnly = 4,
        ReadOnly = 8,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class UserSelectableAttribute : Attribute
    {
        public UserSelectableAttribute()
        {
        }

        public UserSelectableAttribute(UserSelectableParams parameters)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class UserInterfacePropertyAttribute : Attribute
    {
        public string ControlType { get; set; }

        public bool QuickSearch { get; set; }
    }

    /// <summary>A text kept under a key in the string resources of a type's assembly.</summary>
    public abstract class ResourceTextAttribute : Attribute
    {
        protected ResourceTextAttribute(Type resourceType, string resourceKey)
        {
            ResourceType = resourceType;
            ResourceKey = resourceKey;
        }

        public Type ResourceType { get; private set; }

        public string ResourceKey { get; private set; }

        public string Text
        {
            get
            {
                Assembly assembly = ResourceType.Assembly;
                string baseName = assembly.GetManifestResourceNames()
                    .Where(n => n.EndsWith(".Properties.Resources.resources", StringComparison.Ordinal))
                    .Select(n => n.Substring(0, n.Length - ".resources".Length))
                    .FirstOrDefault();
                return baseName == null ? null : new ResourceManager(baseName, assembly).GetString(ResourceKey);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ToolTipTextAttribute : ResourceTextAttribute
    {
        public ToolTipTextAttribute(Type resourceType, string resourceKey)
            : base(resourceType, resourceKey)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ClassDescriptionAttribute : ResourceTextAttribute
    {
        public ClassDescriptionAttribute(Type resourceType, string resourceKey)
            : base(resourceType, resourceKey)
        {
        }
    }

    /// <summary>Names the private static method that fills a class's non-persistent values when a client reads it.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RemoteServiceRequestProxyObjectAttribute : Attribute
    {
        public RemoteServiceRequestProxyObjectAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; private set; }
    }
}

namespace LanneDex.CrossFire.Common.Objects
{
    public interface IObject : IDataServiceObject
    {
    }

    public interface IImportable
    {
    }

    public interface IImportableEntity : IImportable
    {
    }

    /// <summary>An action configured for a source object, found by SourceID and SourceType.</summary>
    [PersistentClass("ActionItem", false)]
    public partial class ActionItem : DataServiceObject
    {
        [PersistentProperty("SourceID", System.Data.DbType.Int32)]
        public virtual int SourceID
        {
            get { return (int)(this["SourceID"] ?? 0); }
            set { this["SourceID"] = value; }
        }

        [PersistentProperty("SourceType", System.Data.DbType.String)]
        public virtual string SourceType
        {
            get { return (string)this["SourceType"]; }
            set { this["SourceType"] = value; }
        }
    }
}

// Namespaces the objects import without naming a type of them.
namespace LanneDex.CrossFire.Common.Shared { internal static class NamespaceMarker { } }
namespace LanneDex.CrossFire.Common.ObjectDefinitions { internal static class NamespaceMarker { } }
namespace LanneDex.CrossFire.Common.ObjectQueries { internal static class NamespaceMarker { } }
namespace LanneDex.CrossFire.Common.DataAccessLayer { internal static class NamespaceMarker { } }
namespace LanneDex.CrossFire.Common.Core.Transactions { internal static class NamespaceMarker { } }
namespace LanneDex.CrossFire.Common.Core.Tools { internal static class NamespaceMarker { } }
namespace LanneDex.CrossFire.Common.Core.Logic { internal static class NamespaceMarker { } }
namespace LanneDex.CrossFire.Common.Core.Data { internal static class NamespaceMarker { } }
