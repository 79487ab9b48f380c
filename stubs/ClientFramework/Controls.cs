// Stand-in for the WPF client program's shared controls (TORLEVO.Enterprise.Client.Core.Misc,
// .MiscControls and .DsoSupport): the state image of an object, the editor frame with its Save
// button, the name/description and property panels, and what a ribbon add-in hands the host.
// Not the client program's code; written from its callers here.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.DataServiceLayer;
using TORLEVO.Enterprise.Client.Framework;
using TORLEVO.Enterprise.Client.Framework.Interfaces;

namespace TORLEVO.Enterprise.Client.Core.Misc
{
    public delegate bool ValidateCoreDSOHandler(object sender, EventArgs e);

    /// <summary>
    /// An image of an object's state: LoadCustomImage picks the index into the keys for the
    /// DataObject given at Initialize (index 0 when there is none).
    /// </summary>
    public class StateImageBase : Image, ISystemClient
    {
        protected CoreDSO _dataObject;
        protected int _currentKey;

        public string[] StateImageKeys { get; set; }
        public string[] StateImageDescriptionKeys { get; set; }
        public string InstanceId { get; private set; }

        public void Initialize(IAppServices appServices, string uniqueInstance, DataSet optionalArgs)
        {
            InstanceId = uniqueInstance;
            _dataObject = Utilities.GetArgValue<object>(optionalArgs, "DataObject", null) as CoreDSO;
            LoadCustomImage();
            Source = ManagedResources.FindResourceImageSource(StateImageKeys[_currentKey], GuiStaticLibrary.SmallIconSize);
            ToolTip = ManagedResources.FindResourceString(StateImageDescriptionKeys[_currentKey]);
        }

        public virtual void LoadCustomImage()
        {
        }

        public void Startup()
        {
        }

        public void Shutdown()
        {
        }
    }

    /// <summary>Stacks an editor's panels over a Save button that validates and stores the edited object.</summary>
    public class EditorContainer : UserControl, IDisposable
    {
        private readonly Button _save = new Button();

        public event ValidateCoreDSOHandler ValidateCoreDSO;

        public string InstanceId { get; private set; }

        public static EditorContainer CreateGui(UserControl[] controls, object dataObject)
        {
            EditorContainer container = new EditorContainer();
            StackPanel panel = new StackPanel();
            foreach (UserControl control in controls)
            {
                panel.Children.Add(control);
            }
            container._save.Content = ManagedResources.FindResourceString("Save");
            container._save.Click += container.Save;
            panel.Children.Add(container._save);
            container.Content = panel;
            container.DataContext = dataObject;
            return container;
        }

        public void Initialize(IAppServices appServices, string uniqueInstance, DataSet optionalArgs)
        {
            InstanceId = uniqueInstance;
        }

        public void Dispose()
        {
            _save.Click -= Save;
            ValidateCoreDSO = null;
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            if (null == ValidateCoreDSO || ValidateCoreDSO.GetInvocationList().Cast<ValidateCoreDSOHandler>().All(validate => validate(this, e)))
            {
                ClientServerConnection.Instance.SaveObject(((DsoLiteBase)DataContext).GetDso().ToDataServiceObject());
            }
        }
    }

    /// <summary>Text boxes bound to the edited object's Name and (when shown) Description.</summary>
    public class NameDescriptionControl : UserControl
    {
        private readonly TextBox _name = Bound("Name", false);
        private readonly TextBox _description = Bound("Description", false);

        public NameDescriptionControl(bool showDescription)
        {
            _description.Visibility = showDescription ? Visibility.Visible : Visibility.Collapsed;
            Content = new StackPanel { Children = { _name, _description } };
        }

        public int MaxNameLength
        {
            get { return _name.MaxLength; }
            set { _name.MaxLength = value; }
        }

        public int MaxDescriptionLength
        {
            get { return _description.MaxLength; }
            set { _description.MaxLength = value; }
        }

        internal static TextBox Bound(string property, bool readOnly)
        {
            TextBox box = new TextBox { IsReadOnly = readOnly };
            box.SetBinding(TextBox.TextProperty, new Binding(property) { Mode = readOnly ? BindingMode.OneWay : BindingMode.TwoWay });
            return box;
        }
    }
}

namespace TORLEVO.Enterprise.Client.Core.MiscControls
{
    using TORLEVO.Enterprise.Client.Core.Misc;

    /// <summary>
    /// A titled panel with a label and a bound text box per listed property; a leading '?' takes the
    /// label from the resources ("LiteType_Property"), otherwise the property name is the label.
    /// </summary>
    public class PropertyControl : UserControl
    {
        private readonly GroupBox _group = new GroupBox();

        public PropertyControl(string properties, Type liteType, bool readOnly)
        {
            StackPanel panel = new StackPanel();
            foreach (string entry in properties.Split(','))
            {
                string property = entry.TrimStart('?');
                panel.Children.Add(new Label { Content = entry.StartsWith("?", StringComparison.Ordinal) ? ManagedResources.FindResourceString(liteType.FullName + "_" + property) : property });
                panel.Children.Add(NameDescriptionControl.Bound(property, readOnly));
            }
            _group.Content = panel;
            Content = _group;
        }

        public string HeaderTitle
        {
            get { return _group.Header as string; }
            set { _group.Header = value; }
        }
    }
}

namespace TORLEVO.Enterprise.Client.Core.DsoSupport
{
    /// <summary>What a ribbon add-in hands the host: its ribbon and the command bindings for it.</summary>
    public interface IRibbonAddin
    {
        List<CommandBinding> bindings { get; set; }

        DependencyObject RibbonElement { get; set; }
    }
}
