// Stand-in for the WPF client program's object layer (TORLEVO.Enterprise.Client.Core.Misc and
// .Objects): the "lite" client objects that read and write through a data service object, and the
// attribute that tells the client how to show them. Free of WPF, so the lite objects run under Mono.
// Not the client program's code; written from its callers here.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using LanneDex.CrossFire.Common.Core;
using LanneDex.CrossFire.Common.DataServiceLayer;

namespace TORLEVO.Enterprise.Client.Core.Misc
{
    /// <summary>A client object over a data service object of the server type it names.</summary>
    public abstract class DsoLiteBase : INotifyPropertyChanged
    {
        protected CoreDSO _dataObject;

        /// <summary>Wraps a new object of the server type (found in the loaded or referenced assemblies).</summary>
        protected DsoLiteBase(string serverTypeName)
        {
            Type serverType = TypeManager.Instance[serverTypeName]
                ?? GetType().Assembly.GetReferencedAssemblies().Select(n => Assembly.Load(n).GetType(serverTypeName, false)).First(t => t != null);
            _dataObject = new CoreDSO((DataServiceObject)Activator.CreateInstance(serverType));
            ServerTypeName = serverTypeName;
        }

        protected DsoLiteBase(CoreDSO dataObject, string serverTypeName)
        {
            _dataObject = dataObject;
            ServerTypeName = serverTypeName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string ServerTypeName { get; private set; }

        public CoreDSO GetDso()
        {
            return _dataObject;
        }
    }
}

namespace TORLEVO.Enterprise.Client.Core.Objects
{
    using TORLEVO.Enterprise.Client.Core.Misc;

    /// <summary>A device shown by the client: it has a name, a description and an enabled flag.</summary>
    public abstract class CoreDeviceLite : DsoLiteBase
    {
        protected CoreDeviceLite(string serverTypeName)
            : base(serverTypeName)
        {
        }

        protected CoreDeviceLite(CoreDSO dataObject, string serverTypeName)
            : base(dataObject, serverTypeName)
        {
        }

        public abstract string Name { get; set; }

        public abstract string Description { get; set; }

        public abstract bool Enabled { get; set; }
    }

    /// <summary>How the client shows a class or property: in which views, on maps, editable or not.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class ClientDisplayAttribute : Attribute
    {
        public string DescriptionId { get; set; }

        public bool DisplayInDynamicView { get; set; }

        public bool DisplayInDefaultDynamicView { get; set; }

        public bool ShowInMaps { get; set; }

        public bool EnableAlertConfiguration { get; set; }

        public bool UserSelectable { get; set; }

        public bool ReadOnly { get; set; }
    }
}
