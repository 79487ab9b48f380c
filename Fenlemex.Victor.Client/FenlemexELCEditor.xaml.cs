using System;
using System.ComponentModel;
using System.Windows;
using TORLEVO.Enterprise.Client.Core.Misc;
using TORLEVO.Enterprise.Client.Core.MiscControls;
using TORLEVO.Enterprise.Client.Framework;
using TORLEVO.Enterprise.Client.Framework.AddIn;
using TORLEVO.Enterprise.Client.Framework.Interfaces;
using Fenlemex.Victor.Objects;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.Core;
using LanneDex.CrossFire.Common.DataServiceLayer;
using System.Data;
using System.Xml.XPath;

namespace Fenlemex.Victor.Client
{


    /// <summary>
    /// Interaction logic for FenlemexELCEditor.xaml
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public partial class FenlemexELCEditor : UserControlBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered without a default, so this stays null until Initialize finds an object.
        /// Edit_Loaded builds no UI while it is null.
        /// </summary>
        public static readonly DependencyProperty DataObjectProperty =
            DependencyProperty.Register("DataObject", typeof(object), typeof(FenlemexELCEditor));

        public static readonly DependencyProperty DisplayExpanderProperty =
            DependencyProperty.Register("DisplayExpander", typeof(bool), typeof(FenlemexELCEditor), new UIPropertyMetadata(true));

        public static readonly DependencyProperty InitiallyExpandedProperty =
            DependencyProperty.Register("InitiallyExpanded", typeof(bool), typeof(FenlemexELCEditor), new UIPropertyMetadata(false));

        /// <summary>
        /// The default is read from resources once, when the type is first used. Initialize
        /// replaces it with the object's name for tabs that open an object.
        /// </summary>
        public static readonly DependencyProperty TabDisplayNameProperty =
            DependencyProperty.Register("TabDisplayName", typeof(object), typeof(FenlemexELCEditor),
            new UIPropertyMetadata(ManagedResources.FindResourceString("FenlemexAddInString_FenlemexELCEditorHeader")));

        public static readonly DependencyProperty TabImageProperty =
            DependencyProperty.Register("TabImage", typeof(System.Windows.Media.ImageSource), typeof(FenlemexELCEditor), new UIPropertyMetadata(null));

        /// <summary>
        /// The unique instance.
        /// </summary>
        private string _uniqueInstance;

        /// <summary>
        /// The optional args
        /// </summary>
        private DataSet _optionalArgs;

        /// <summary>
        /// The app services
        /// </summary>
        private IAppServices _appServices;

        /// <summary>
        /// The container for the editor's content
        /// </summary>
        private EditorContainer _content;

        /// <summary>
        /// A typed copy of DataObject. Serializing writes its identifier when it is set; only
        /// Initialize assigns it.
        /// </summary>
        private FenlemexELCLite _dataObject;

        /// <summary>
        /// The DataObject value-changed handler that Edit_Loaded adds and Shutdown removes.
        /// </summary>
        private EventHandler _dataObjectChanged;

        /// <summary>
        /// The UI is built on the first Loaded event rather than here, because DataObject is only
        /// known after Initialize.
        /// </summary>
        public FenlemexELCEditor()
        {
            InitializeComponent();
            Loaded += Edit_Loaded;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        public object DataObject
        {
            get
            {
                return GetValue(DataObjectProperty);
            }
            set
            {
                SetValue(DataObjectProperty, value);
                // Raised in addition to the dependency property change. Values set directly
                // through SetValue or a binding skip this setter and raise no PropertyChanged.
                OnPropertyChanged("DataObject");
            }
        }

        public bool DisplayExpander
        {
            get { return (bool)GetValue(DisplayExpanderProperty); }
            set
            {
                SetValue(DisplayExpanderProperty, value);
            }
        }

        public bool InitiallyExpanded
        {
            get { return (bool)GetValue(InitiallyExpandedProperty); }
            set
            {
                SetValue(InitiallyExpandedProperty, value);
            }
        }

        public System.Windows.Media.ImageSource TabImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(TabImageProperty); }
            set { SetValue(TabImageProperty, value); }
        }

        public object TabDisplayName
        {
            get { return GetValue(TabDisplayNameProperty); }
            set
            {
                SetValue(TabDisplayNameProperty, value);
            }
        }
        #endregion

        #region IDisposable Members

        #region IDisposable Members

        /// <summary>
        /// Disposes of this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            // Prevent an unnecessary call to the finalizer
            System.GC.SuppressFinalize(this);
        }

        #endregion


        #region Protected Members

        /// <summary>
        /// Disposes of this instance
        /// </summary>
        /// <param name="disposing">
        /// if set to <c>true</c> [disposing].
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the editor container is released, and only on an explicit Dispose.
            if (disposing)
            {
                // Clean up all managed objects
                if (null != _content)
                    _content.Dispose();
            }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this instance with the provided arguments.
        /// </summary>
        public override void Initialize(IAppServices appServices, string uniqueInstance, DataSet optionalArgs)
        {
            // The arguments are kept so that Edit_Loaded can pass the same ones to the editor
            // container.
            base.Initialize(appServices, uniqueInstance, optionalArgs);

            _appServices = appServices;
            _uniqueInstance = uniqueInstance;
            _optionalArgs = optionalArgs;
            object defaultObject = null;
            CoreDSO dso = null;

            // DataObject arrives either as a live CoreDSO or as a serialized object identifier
            // from a restored tab (see Serializing). When the argument is missing, the default "0"
            // has no comma, so dso stays null.
            if (Utilities.GetArgValue(optionalArgs, "DataObject", defaultObject) is CoreDSO)
            {
                dso = Utilities.GetArgValue(optionalArgs, "DataObject", defaultObject) as CoreDSO;
            }
            else if (Utilities.GetArgValue(optionalArgs, "DataObject", "0").Contains(","))
            {
                ObjectIdentifier oid = GuiStaticLibrary.XmlDeserializeObjectIdentifier(Utilities.GetArgValue(optionalArgs, "DataObject", "0"));
                dso = ClientServerConnection.Instance.FindCoreDSO(oid, false) as CoreDSO;
            }

            // With no object found, DataObject stays null and the tab shows an empty grid.
            if (null != dso)
            {
                _dataObject = GuiStaticLibrary.GetLiteDsoFromCoreDso(dso) as FenlemexELCLite;
                // The class image is optional. When no Image comes back, TabImage keeps its null
                // default.
                System.Windows.Controls.Image img = appServices.CreateUIElement(GuiStaticLibrary.GetClientTypeFromDsoType(dso.TypeFullName), "ClassImage", null) as System.Windows.Controls.Image;

                if (null != img) TabImage = img.Source;

                TabDisplayName = _dataObject.Name;
                // DataObject is set before DataContext, so the property change is raised while the
                // controls can already bind to the lite object.
                DataObject = _dataObject;
                DataContext = _dataObject;
            }
        }
        /// <summary>
        /// Compares this instance with the provided arguments.
        /// </summary>
        public override bool Compare(DataSet args, bool subset)
        {
            // A tab matches when EditorCompare finds its object in args. The subset flag plays no
            // part.
            return GuiStaticLibrary.EditorCompare(DataObject as DsoLiteBase, args);
        }


        /// <summary>
        /// Executes the OnPropertyChanged event
        /// </summary>
        /// <param name="property">The property as a string</param>
        public void OnPropertyChanged(string property)
        {
            // With no subscribers, raising the event does nothing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public override void PublishEventsAndMethods()
        {
        }

        /// <summary>
        /// Method that is called when serializing user created tabs in the desktop. This is so any optional arguments can be saved and passed to the
        /// initialize method when de-serializing the tab.
        /// </summary>
        /// <param name="doc">Original document</param>
        /// <returns>Updated document</returns>
        public override IXPathNavigable Serialize(IXPathNavigable doc)
        {
            // Writes the object's identifier as the DataObject argument under the Args node, which
            // Initialize later reads through its comma branch. If no Args node or no object exists,
            // nothing is written.
            XPathNavigator nav = doc.CreateNavigator();

            nav = nav.SelectSingleNode("*/Args");
            if (nav != null && _dataObject != null)
                GuiStaticLibrary.XmlSerializeObjectIdentifier(nav, "DataObject", _dataObject.GetDso().ObjectIdentifier);

            return doc;
        }

        public override void Shutdown()
        {
            // Lets the descriptor and the data object release this editor.
            if (null != _dataObjectChanged)
            {
                DependencyPropertyDescriptor.FromProperty(DataObjectProperty, typeof(FenlemexELCEditor)).RemoveValueChanged(this, _dataObjectChanged);
                (DataObject as DsoLiteBase).PropertyChanged -= Edit_PropertyChanged;
            }
            base.Shutdown();
        }

        /// <summary>
        /// Handles the XAML datacontext changed event for this instance
        /// </summary>
        /// <param name="sender">The sender of the data context changed event</param>
        /// <param name="e">The data context event data payload</param>
        private void Edit_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles the OnLoaded Event for this instance. Creates all UI elements and adds change event handlers
        /// </summary>
        /// <param name="sender">The sender of the On Loaded event</param>
        /// <param name="e">The on loaded event data payload</param>
        private void Edit_Loaded(object sender, RoutedEventArgs e)
        {
            // The controls are built only for a tab that Initialize bound to an object.
            if (DataObject != null)
            {
                DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(DataObjectProperty, typeof(FenlemexELCEditor));
                // If DataObject is replaced later, Edit_PropertyChanged is attached to the new
                // object as well.
                dpd.AddValueChanged(this, _dataObjectChanged = (s, args) =>
                {
                    (DataObject as TORLEVO.Enterprise.Client.Core.Misc.DsoLiteBase).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.Edit_PropertyChanged);
                });

                //Create the name and description control.
                NameDescriptionControl nameDescription = new NameDescriptionControl(true);
                // Limits are in characters: name 100, description 255.
                nameDescription.MaxNameLength = 100;
                nameDescription.MaxDescriptionLength = 255;

                // Create the PropertyControl control
                PropertyControl addDataPropCtrl = new PropertyControl("?MACAddress,?PortNumber", typeof(FenlemexELCLite), false);
                // The property control shows the MACAddress and PortNumber properties of
                // FenlemexELCLite under the controller tab heading.
                addDataPropCtrl.HeaderTitle = ManagedResources.FindResourceString("FenlemexAddInString_FenlemexELCTab");

                // Create the Editor Container and load the controls into the editor container.
                System.Windows.Controls.UserControl[] controls = { nameDescription, addDataPropCtrl };

                // Controls appear in array order, with name and description above the connection
                // settings.
                _content = EditorContainer.CreateGui(controls, DataObject);
                _content.Initialize(_appServices, _uniqueInstance, _optionalArgs);
                // Save and apply are never blocked, because ValidateCoreDso always returns true.
                _content.ValidateCoreDSO += ValidateCoreDso;
                _grid.Children.Add(_content);
                (DataObject as TORLEVO.Enterprise.Client.Core.Misc.DsoLiteBase).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.Edit_PropertyChanged);
                _content.DataContextChanged += new System.Windows.DependencyPropertyChangedEventHandler(this.Edit_DataContextChanged);
            }

            // Detached after the first load, so later Loaded events, such as returning to the tab,
            // do not build a second container. This happens whether or not the UI was built.
            Loaded -= Edit_Loaded;
        }

        /// <summary>
        /// Handles the Desktop save/apply button. Used to validate that the desktop entity is valid and has data
        /// </summary>
        /// <param name="sender">The sender of the Validate Core DSO event</param>
        /// <param name="e">The event data payload</param>
        /// <returns>Boolean</returns>
        private bool ValidateCoreDso(object sender, EventArgs e)
        {
            // No checks are made, so every save passes validation.
            return true;
        }

        /// <summary>
        /// Handles the editor property changes event for this instance
        /// </summary>
        /// <param name="sender">The sender of the property changed event</param>
        /// <param name="e">The property changed event data payload</param>
        private void Edit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        #endregion
    }
}
