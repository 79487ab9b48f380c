// Stand-in for the WPF client program's resource handling (class TORLEVO.Enterprise.Client.Framework.ManagedResources):
// strings and images looked up in the .resources of the add-in assemblies, the current culture and
// skin. Not the client program's code; written from its callers here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TORLEVO.Enterprise.Client.Framework
{
    public class ManagedResources
    {
        private static readonly Dictionary<Assembly, ResourceManager[]> _assemblies = new Dictionary<Assembly, ResourceManager[]>();
        private static CultureInfo _culture;
        private readonly ResourceManager[] _managers;

        /// <summary>Reads the .resources embedded in the assembly; the static lookups search every such assembly.</summary>
        public ManagedResources(Assembly assembly)
        {
            lock (_assemblies)
            {
                if (!_assemblies.TryGetValue(assembly, out _managers))
                {
                    _managers = assembly.GetManifestResourceNames()
                        .Where(name => name.EndsWith(".resources", StringComparison.Ordinal))
                        .Select(name => new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly))
                        .ToArray();
                    _assemblies.Add(assembly, _managers);
                }
            }
        }

        public static CultureInfo CurrentUICulture
        {
            get { return _culture ?? Thread.CurrentThread.CurrentUICulture; }
        }

        public static CultureInfo CurrentCulture
        {
            get { return _culture ?? Thread.CurrentThread.CurrentCulture; }
        }

        /// <summary>The invariant culture and those with a satellite folder beside the program.</summary>
        public static ReadOnlyCollection<CultureInfo> CultureInfoList
        {
            get
            {
                HashSet<string> folders = new HashSet<string>(Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory).Select(Path.GetFileName));
                return CultureInfo.GetCultures(CultureTypes.AllCultures).Where(c => c.Name.Length == 0 || folders.Contains(c.Name)).ToList().AsReadOnly();
            }
        }

        public string CurrentSkin { get; private set; }

        public ReadOnlyCollection<string> SkinNameList
        {
            get { return (string.IsNullOrEmpty(CurrentSkin) ? new string[0] : new[] { CurrentSkin }).ToList().AsReadOnly(); }
        }

        /// <summary>The string, or the name itself when no resource has it.</summary>
        public string this[string resourceName]
        {
            get { return LocalResource(resourceName, resourceName); }
        }

        public static string FindResourceString(string key)
        {
            return Find(key) as string ?? key;
        }

        public static ImageSource FindResourceImageSource(string key, int size)
        {
            object found = Find(key);
            byte[] bytes = found as byte[];
            Stream stream = (null != bytes) ? new MemoryStream(bytes) : found as Stream;
            if (null == stream)
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = stream;
            image.DecodePixelWidth = size;
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.EndInit();
            return image;
        }

        public static Image FindResourceImage(string key, int size)
        {
            ImageSource source = FindResourceImageSource(key, size);
            return (null == source) ? null : new Image { Source = source, Width = size, Height = size };
        }

        public void Initialize(FrameworkElement element, Collection<ResourceDictionary> dictionaries, string cultureName, string skinAssembly)
        {
            LoadCulture(cultureName);
            CurrentSkin = skinAssembly;
            if (null != element && null != dictionaries)
            {
                foreach (ResourceDictionary dictionary in dictionaries)
                {
                    element.Resources.MergedDictionaries.Add(dictionary);
                }
            }
        }

        /// <summary>Makes the named culture current for every lookup; an empty name keeps the current one.</summary>
        public void LoadCulture(string cultureName)
        {
            if (!string.IsNullOrEmpty(cultureName))
            {
                _culture = CultureInfo.GetCultureInfo(cultureName);
            }
        }

        public T LocalResource<T>(string name, T defaultValue)
        {
            object value = Find(_managers, name);
            return (value is T) ? (T)value : defaultValue;
        }

        private static object Find(string key)
        {
            lock (_assemblies)
            {
                return Find(_assemblies.Values.SelectMany(managers => managers), key);
            }
        }

        private static object Find(IEnumerable<ResourceManager> managers, string key)
        {
            return managers.Select(m => m.GetObject(key, CurrentUICulture)).FirstOrDefault(v => null != v);
        }
    }
}
