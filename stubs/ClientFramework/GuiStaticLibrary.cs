// Stand-in for the WPF client program's shared GUI library (TORLEVO.Enterprise.Client.Core.Misc):
// the verbs add-ins offer, their menus, the lite object for a data object, and object identities
// written into saved tabs. Not the client program's code; written from its callers here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Xml.XPath;
using DimeBrain;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.Core;
using LanneDex.CrossFire.Common.DataServiceLayer;
using TORLEVO.Enterprise.Client.Core.Objects;
using TORLEVO.Enterprise.Client.Framework;
using TORLEVO.Enterprise.Client.Framework.Interfaces;

namespace TORLEVO.Enterprise.Client.Core.Misc
{
    public enum VerbContext
    {
        ContextMenu,
        LiveGrid,
        Toolbar,
        GUI,
    }

    public delegate bool VerbHandler(object sender, EventArgs e);

    /// <summary>Names and translations of an enum's values shown with journal messages and alerts.</summary>
    public class EnumInfo
    {
        public Type EnumType { get; set; }
        public string TranslatedEnumTypeName { get; set; }
        public string[] EnumValueNames { get; set; }
        public string[] TranslatedEnumValueNames { get; set; }
        public bool InheritTimeZoneFromParent { get; set; }
    }

    /// <summary>An action an add-in offers on objects of a type, guarded by a permission key.</summary>
    public class AddInVerb
    {
        private readonly VerbHandler _handler;

        public AddInVerb(string addInName, string dataType, CoreDSO[] instances, string permissionKey, string displayName, Image icon, int groupNumber, bool enabled, VerbHandler handler)
        {
            AddInName = addInName;
            DataType = dataType;
            Instances = instances;
            PermissionKey = permissionKey;
            DisplayName = displayName;
            Icon = icon;
            GroupNumber = groupNumber;
            Enabled = enabled;
            _handler = handler;
        }

        public string AddInName { get; private set; }
        public string DataType { get; private set; }
        public CoreDSO[] Instances { get; private set; }
        public string PermissionKey { get; private set; }
        public string DisplayName { get; private set; }
        public Image Icon { get; private set; }
        public int GroupNumber { get; private set; }
        public bool Enabled { get; private set; }

        /// <summary>Enabled unless the operator's settings deny the permission key.</summary>
        public bool CanExecute(IAppServices appServices)
        {
            return Enabled && !appServices.GetSetting(PermissionKey, false);
        }

        /// <summary>Runs the handler with this verb as the sender.</summary>
        public void Execute(object sender, RoutedEventArgs e)
        {
            if (null != _handler)
            {
                _handler(this, e);
            }
        }
    }

    public static class GuiStaticLibrary
    {
        public const int SmallIconSize = 16;
        public const int LargeIconSize = 32;

        private static Dictionary<string, Type> _liteTypes;

        /// <summary>Opens the add-in's editor on a new object of the verb's type.</summary>
        public static bool ProcessNewVerb(AddInVerb verb, IHost host)
        {
            return ShowUI(verb, host, "Edit", NewLite(verb.DataType).GetDso());
        }

        public static bool ProcessEditVerb(AddInVerb verb, IHost host)
        {
            return null != verb.Instances && 1 == verb.Instances.Length && ShowUI(verb, host, "Edit", verb.Instances[0]);
        }

        public static bool ProcessViewVerb(AddInVerb verb, IHost host)
        {
            return ShowUI(verb, host, "View", verb.Instances);
        }

        /// <summary>Opens the add-in's list of every stored object of the verb's type.</summary>
        public static bool ProcessShowAllVerb(AddInVerb verb, IHost host)
        {
            Type serverType = NewLite(verb.DataType).GetDso().ToDataServiceObject().GetType();
            IEnumerable<DataServiceObject> all = (IEnumerable<DataServiceObject>)ClientServerConnection.Instance.FindCollection(serverType, "", null);
            return ShowUI(verb, host, "ShowAll", all.Select(o => new CoreDSO(o)).ToArray());
        }

        public static bool ProcessDeleteVerb(AddInVerb verb)
        {
            foreach (CoreDSO dso in verb.Instances ?? new CoreDSO[0])
            {
                ClientServerConnection.Instance.DeleteObject(dso.ToDataServiceObject());
            }
            return true;
        }

        public static List<AddInVerb> GetListVerbsForContextMenu(IAppServices appServices, DataSet args, string addInName)
        {
            return GetVerbs(appServices, addInName, VerbContext.ContextMenu,
                Utilities.GetArgValue(args, "Datatype", (string)null), Utilities.GetArgValue<object>(args, "Instance", null));
        }

        /// <summary>Fills the button's drop-down with the add-in's toolbar verbs for the type.</summary>
        public static void BuildRibbonDropDown(IAppServices appServices, string addInName, string typeFullName, RibbonMenuButton button)
        {
            foreach (AddInVerb verb in GetVerbs(appServices, addInName, VerbContext.Toolbar, typeFullName, null))
            {
                RibbonMenuItem item = new RibbonMenuItem();
                item.Header = verb.DisplayName;
                item.ImageSource = (null == verb.Icon) ? null : verb.Icon.Source;
                item.Tag = verb;
                item.IsEnabled = verb.CanExecute(appServices);
                item.Click += verb.Execute;
                button.Items.Add(item);
            }
        }

        /// <summary>Writes "type,key values" as the named element under the node (replacing one there).</summary>
        public static void XmlSerializeObjectIdentifier(XPathNavigator node, string name, ObjectIdentifier objectIdentifier)
        {
            string text = objectIdentifier.ClassType.FullName + "," + string.Join(",", objectIdentifier.Values);
            XPathNavigator existing = node.SelectSingleNode(name);
            if (null != existing)
            {
                existing.SetValue(text);
            }
            else
            {
                node.AppendChildElement(null, name, null, text);
            }
        }

        public static ObjectIdentifier XmlDeserializeObjectIdentifier(string text)
        {
            string[] parts = text.Split(',');
            object[] values = parts.Skip(1).Select(p => { int i; return int.TryParse(p, out i) ? (object)i : p; }).ToArray();
            return new ObjectIdentifier(TypeManager.Instance[parts[0]], values);
        }

        /// <summary>The lite object (of a loaded client assembly) whose server type is the data object's type.</summary>
        public static object GetLiteDsoFromCoreDso(CoreDSO dso)
        {
            Type liteType;
            return LiteTypes().TryGetValue(dso.ToDataServiceObject().GetType().FullName, out liteType) ? Activator.CreateInstance(liteType, dso) : null;
        }

        public static string GetClientTypeFromDsoType(string dsoTypeFullName)
        {
            Type liteType;
            return LiteTypes().TryGetValue(dsoTypeFullName, out liteType) ? liteType.FullName : null;
        }

        /// <summary>True when the args' DataObject (a data object or a saved identity) is the edited object.</summary>
        public static bool EditorCompare(DsoLiteBase edited, DataSet args)
        {
            object other = Utilities.GetArgValue<object>(args, "DataObject", null);
            ObjectIdentifier identifier = (other is CoreDSO) ? ((CoreDSO)other).ObjectIdentifier
                : (other is string) ? XmlDeserializeObjectIdentifier((string)other) : null;
            return null != edited && null != identifier && identifier.Equals(edited.GetDso().ObjectIdentifier);
        }

        private static bool ShowUI(AddInVerb verb, IHost host, string guiVerb, object dataObject)
        {
            DataSet args = Utilities.GenerateArgs("AddInName", verb.AddInName, "Datatype", verb.DataType, "guiVerb", guiVerb, "DataObject", dataObject);
            return null != host.InvokeMethod(verb.AddInName, "*", "Host", "CreateUIElement", args);
        }

        private static DsoLiteBase NewLite(string liteTypeName)
        {
            return (DsoLiteBase)Activator.CreateInstance(TypeManager.Instance[liteTypeName]);
        }

        private static List<AddInVerb> GetVerbs(IAppServices appServices, string addInName, VerbContext context, string dataType, object instances)
        {
            DataSet result = appServices.InvokeMethod(addInName, "*", addInName, "GetVerbs",
                Utilities.GenerateArgs("Context", context.ToString(), "Datatype", dataType, "Instance", instances));
            return Utilities.GetArgValue(result, "Verbs", new List<AddInVerb>());
        }

        /// <summary>Lite types of the loaded client assemblies, by the server type each wraps.</summary>
        private static Dictionary<string, Type> LiteTypes()
        {
            if (null == _liteTypes)
            {
                string core = typeof(CoreDeviceLite).Assembly.GetName().Name;
                _liteTypes = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == core))
                    .SelectMany(a => a.GetTypes())
                    .Where(t => typeof(CoreDeviceLite).IsAssignableFrom(t) && !t.IsAbstract && null != t.GetConstructor(new[] { typeof(CoreDSO) }))
                    .ToDictionary(t => ((CoreDeviceLite)Activator.CreateInstance(t, new CoreDSO(new DataServiceObject()))).ServerTypeName);
            }
            return _liteTypes;
        }
    }
}
