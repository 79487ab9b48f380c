// The part of the platform's administration client that loads client plug-ins: the client
// components found by their attributes, keyed by the object type they handle, and the
// navigation panes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Client.Core;
using LanneDex.CrossFire.Client.NavigationFramework;

namespace CCureClientHost
{
    public class ClientComponents
    {
        /// <summary>
        /// One component per object type; when two loaded classes name the same ObjectType, the one
        /// enumerated later replaces the earlier.
        /// </summary>
        private readonly Dictionary<Type, PlatformClientComponent> _components = new Dictionary<Type, PlatformClientComponent>();
        /// <summary>
        /// Panes are kept in the order they are found, and MainForm uses only the first.
        /// </summary>
        private readonly List<INavigationPane> _panes = new List<INavigationPane>();

        /// <summary>Loads the components and panes of the plug-in assemblies in a folder.</summary>
        public static ClientComponents Load(string folder)
        {
            // Every *.dll in the folder is loaded with Assembly.LoadFrom. Select is lazy, so each
            // assembly loads only as the other Load overload enumerates it.
            return Load(Directory.GetFiles(folder, "*.dll").Select(Assembly.LoadFrom));
        }

        public static ClientComponents Load(IEnumerable<Assembly> assemblies)
        {
            ClientComponents result = new ClientComponents();
            // Only concrete classes are tried, because Activator.CreateInstance needs one;
            // abstract bases such as PlatformClientComponent are skipped.
            foreach (Type type in assemblies.SelectMany(ExportedTypes).Where(t => t.IsClass && !t.IsAbstract))
            {
                ClientComponentAttribute attribute = (ClientComponentAttribute)Attribute.GetCustomAttribute(type, typeof(ClientComponentAttribute));
                // A class counts as a component only with both the attribute and the base type; an
                // attributed class of another type still falls through to the pane test.
                if (attribute != null && typeof(PlatformClientComponent).IsAssignableFrom(type))
                {
                    PlatformClientComponent component = (PlatformClientComponent)Activator.CreateInstance(type);
                    // Executors are registered before the component is stored, so a component
                    // found through the indexer already has its Executors filled.
                    component.RegisterExecutors();
                    result._components[attribute.ObjectType] = component;
                }
                else if (typeof(INavigationPane).IsAssignableFrom(type))
                {
                    result._panes.Add((INavigationPane)Activator.CreateInstance(type));
                }
            }
            return result;
        }

        public List<INavigationPane> Panes
        {
            get { return _panes; }
        }

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException when no loaded component handles the
        /// type.
        /// </summary>
        public PlatformClientComponent this[Type objectType]
        {
            get { return _components[objectType]; }
        }

        /// <summary>A new edit control of the component, through its [ClientComponentEditUI] property.</summary>
        public static Control EditUI(PlatformClientComponent component)
        {
            // First throws InvalidOperationException when no public property carries the
            // attribute; otherwise the first such property is used.
            PropertyInfo property = component.GetType().GetProperties()
                .First(p => Attribute.IsDefined(p, typeof(ClientComponentEditUIAttribute)));
            return (Control)property.GetValue(component, null);
        }

        private static IEnumerable<Type> ExportedTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetExportedTypes();
            }
            catch (Exception)
            {
                // An assembly whose exported types cannot be read adds no types, and the other
                // assemblies still load.
                return new Type[0];
            }
        }
    }
}
