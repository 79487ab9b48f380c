namespace Fenlemex.Victor.Client
{
    using TORLEVO.Enterprise.Client.Core.Misc;
    using TORLEVO.Enterprise.Client.Core.Objects;
    using TORLEVO.Enterprise.Client.Framework;
    using TORLEVO.Enterprise.Client.Framework.AddIn;
    using TORLEVO.Enterprise.Client.Framework.Interfaces;
    using Fenlemex.Victor.Objects;
    using LanneDex.CrossFire.Common.ClientInterfaceLayer;
    using LanneDex.CrossFire.Common.Core;
    using LanneDex.CrossFire.Common.DataServiceLayer;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for FenlemexTagEditor.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public partial class FenlemexTagEditor : UserControlBase, INotifyPropertyChanged
    {
        /// <summary>
        /// <see cref="DependencyProperty"/> identifier for the DataObject property
        /// </summary>
        public static readonly DependencyProperty DataObjectProperty = DependencyProperty.Register("DataObject", typeof(object), typeof(FenlemexTagEditor));

        /// <summary>
        /// <see cref="DependencyProperty"/> identifier for the DisplayExpander property
        /// </summary>
        public static readonly DependencyProperty DisplayExpanderProperty = DependencyProperty.Register("DisplayExpander", typeof(bool), typeof(FenlemexTagEditor), new UIPropertyMetadata(true));

        /// <summary>
        /// <see cref="DependencyProperty"/> identifier for the InitiallyExpanded property
        /// </summary>
        public static readonly DependencyProperty InitiallyExpandedProperty = DependencyProperty.Register("InitiallyExpanded", typeof(bool), typeof(FenlemexTagEditor), new UIPropertyMetadata(false));

        /// <summary>
        /// <see cref="DependencyProperty"/> identifier for the property editor title.
        /// </summary>
        public static readonly DependencyProperty TabDisplayNameProperty = DependencyProperty.Register("TabDisplayName", typeof(object), typeof(FenlemexTagEditor), new UIPropertyMetadata(ManagedResources.FindResourceString("FenlemexAddInString_FenlemexTagEditorHeader")));

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the TabImage property.
        /// </summary>
        public static readonly DependencyProperty TabImageProperty = DependencyProperty.Register("TabImage", typeof(ImageSource), typeof(FenlemexTagEditor), new UIPropertyMetadata(null));

        /// <summary>
        /// Kept from Initialize so that the content container created in Edit_Loaded gets the same
        /// services, instance key and arguments.
        /// </summary>
        private IAppServices _appServices;

        private DataSet _optionalArgs;

        /// <summary>
        /// The data object associated with this dialog
        /// </summary>
        private FenlemexTagLite _dataObject;

        /// <summary>
        /// The DataObject value-changed handler that Edit_Loaded adds and Shutdown removes.
        /// </summary>
        private EventHandler _dataObjectChanged;

        /// <summary>
        /// Stores the content of the editor
        /// </summary>
        private EditorContainer _content;

        /// <summary>
        /// Stores the UniqueInstance for this dialog.
        /// </summary>
        private string _uniqueInstance;

        /// <summary>
        /// Initializes a new instance of the <see cref="FenlemexTagEditor"/> class.
        /// </summary>
        public FenlemexTagEditor()
        {
            // Creates _grid, which holds nothing until Edit_Loaded adds the editor content.
            InitializeComponent();

            // Building is deferred to load time, because the tag object is only set by Initialize.
            Loaded += this.Edit_Loaded;
        }

        /// <summary>
        /// This event is triggered when a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the data object this editor is editing
        /// </summary>
        public object DataObject
        {
            get
            {
                return GetValue(DataObjectProperty);
            }

            set
            {
                SetValue(DataObjectProperty, value);
                // Also raises PropertyChanged, so listeners using INotifyPropertyChanged learn of
                // the new object, not only dependency property observers.
                OnPropertyChanged("DataObject");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether we want to show the expander to reveal more information (typically used for 'humanly' readable names or descriptions).
        /// </summary>
        public bool DisplayExpander
        {
            get
            {
                return (bool)GetValue(DisplayExpanderProperty);
            }

            set
            {
                SetValue(DisplayExpanderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the expanded content (if any) is initially displayed in its expanded mode.
        /// </summary>
        public bool InitiallyExpanded
        {
            get
            {
                return (bool)GetValue(InitiallyExpandedProperty);
            }

            set
            {
                SetValue(InitiallyExpandedProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the display name for this editor.
        /// </summary>
        public object TabDisplayName
        {
            get 
            {
                return GetValue(TabDisplayNameProperty);
            }

            set
            {
                SetValue(TabDisplayNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="ImageSource"/> for the tab within our user interface.
        /// </summary>
        public ImageSource TabImage
        {
            get
            {
                return (ImageSource)GetValue(TabImageProperty);
            }

            set
            {
                SetValue(TabImageProperty, value);
            }
        }

        /// <summary>
        /// Called to initialize this editor user control.
        /// </summary>
        /// <param name="appServices">The client interface layer services interface</param>
        /// <param name="uniqueInstance">The unique instance key for this reference.</param>
        /// <param name="optionalArgs">Optional arguments associated with this control.</param>
        public override void Initialize(IAppServices appServices, string uniqueInstance, DataSet optionalArgs)
        {
            base.Initialize(appServices, uniqueInstance, optionalArgs);
        
            _appServices = appServices;
            _uniqueInstance = uniqueInstance;
            _optionalArgs = optionalArgs;

            object dataObject = null;
            CoreDSO dso = null;

            // The DataObject argument may be a live CoreDSO or a serialized object identifier
            // string. The live object is checked first.
            if (Utilities.GetArgValue(optionalArgs, "DataObject", dataObject) is CoreDSO)
            {
                dso = Utilities.GetArgValue(optionalArgs, "DataObject", dataObject) as CoreDSO;
            }
            else if (Utilities.GetArgValue(optionalArgs, "DataObject", "0").Contains(","))
            {
                // With the "0" default, a missing argument has no comma and skips the server
                // lookup. A comma marks the identifier form that Serializing writes under this
                // key.
                ObjectIdentifier oid = GuiStaticLibrary.XmlDeserializeObjectIdentifier(Utilities.GetArgValue(optionalArgs, "DataObject", "0"));
                dso = ClientServerConnection.Instance.FindCoreDSO(oid, false) as CoreDSO;
            }

            // When nothing was resolved, DataObject stays null and Edit_Loaded adds no content.
            if (dso != null)
            {
                this._dataObject = GuiStaticLibrary.GetLiteDsoFromCoreDso(dso) as FenlemexTagLite;
        
                // Set the tab image
                if (appServices.CreateUIElement(GuiStaticLibrary.GetClientTypeFromDsoType(dso.TypeFullName), "ClassImage", null) is Image img)
                {
                    // TabImage remains null unless the client type yields an Image element.
                    TabImage = img.Source;
                }

                // The tab title switches from the resource header string to the tag's own name.
                this.TabDisplayName = this._dataObject.Name;
                // Has to happen before load, because Edit_Loaded only builds the GUI when
                // DataObject is non-null.
                this.DataObject = this._dataObject;
                this.DataContext = this._dataObject;
            }
        }

        /// <summary>
        /// Compares this editor instance to the arguments passed.
        /// </summary>
        /// <param name="args">A dataset containing the item we are trying to compare.</param>
        /// <param name="subset">If subset is true then this method should return true if the args are a subset of this editor.  If subset is false this method should return true only if this editor and the args are equal.</param>
        /// <returns>True if the data object represented by this editor is the same as that represented by the arguments.</returns>
        public override bool Compare(DataSet args, bool subset)
        {
            // EditorCompare decides the match from the edited object. A DataObject that is not a
            // DsoLiteBase is passed as null.
            return GuiStaticLibrary.EditorCompare(DataObject as DsoLiteBase, args);
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called to raise the property changed event
        /// </summary>
        /// <param name="property">Property that has changed</param>
        public void OnPropertyChanged(string property)
        {
            // The event is only raised when at least one handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// Called to publish Events and Methods associated with this control.
        /// </summary>
        public override void PublishEventsAndMethods()
        {
        }

        /// <summary>
        /// Handles serializing the element back by updating / appending to the node within the XMLDocument passed.
        /// Note: The CurrentInstance field or a corresponding uniqueInstance key can be updated (based upon elements read in during initalize. Elements not present will be added)
        /// </summary>
        /// <param name="doc">XmlDocument passed.</param>
        /// <returns>An IXPathNavigatable representing the state for this element instance.</returns>
        public override System.Xml.XPath.IXPathNavigable Serialize(System.Xml.XPath.IXPathNavigable doc)
        {
            System.Xml.XPath.XPathNavigator nav = doc.CreateNavigator();
            // Writes target the Args element under the root. Without one, or without a tag, nothing
            // is saved.
            nav = nav.SelectSingleNode("*/Args");
            if (nav != null && _dataObject != null)
            {
                // Uses the "DataObject" key that Initialize reads back, so a restored editor
                // reopens the same tag.
                GuiStaticLibrary.XmlSerializeObjectIdentifier(nav, "DataObject", this._dataObject.GetDso().ObjectIdentifier);
            }

            // The updated document is returned.
            return doc;
        }

        /// <summary>
        /// Called to inform this <see cref="UserControlBase"/> that the designer surface is shutting down.
        /// </summary>
        public override void Shutdown()
        {
            // Lets the descriptor and the data object release this editor.
            if (null != _dataObjectChanged)
            {
                DependencyPropertyDescriptor.FromProperty(DataObjectProperty, typeof(FenlemexTagEditor)).RemoveValueChanged(this, _dataObjectChanged);
                (DataObject as DsoLiteBase).PropertyChanged -= Edit_PropertyChanged;
            }
            base.Shutdown();
        }

        /// <summary>
        /// Cleans up resources managed by deriving classes.
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        /// <remarks>Derived classes should not unhitch events associated with the editor in this method.  This will be called too early.</remarks>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // _content is created only in Edit_Loaded when a data object exists, so it can be
                // null here.
                if (_content != null)
                {
                    _content.Dispose();
                }
            }
        }

        /// <summary>
        /// Called when the data context is changed
        /// </summary>
        /// <param name="sender">Window that sent this event</param>
        /// <param name="e">Event args</param>
        private void Edit_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FenlemexTagLite dso = (FenlemexTagLite)this.DataObject;
        }

        /// <summary>
        /// Called when the control is loaded
        /// </summary>
        /// <param name="sender">Control that sent this event</param>
        /// <param name="e">Event args</param>
        private void Edit_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataObject != null)
            {
                // If DataObject is replaced afterwards, Edit_PropertyChanged is hooked onto the
                // new object as well.
                DependencyPropertyDescriptor.FromProperty(DataObjectProperty, typeof(FenlemexTagEditor)).AddValueChanged(this, _dataObjectChanged = (s, args) => (DataObject as DsoLiteBase).PropertyChanged += Edit_PropertyChanged);

                var nameDescription = new NameDescriptionControl(true);
                nameDescription.MaxNameLength = 100;
                nameDescription.MaxDescriptionLength = 255;

                // The comma-separated list names the FenlemexTagLite properties shown in this
                // panel.
                var propertiesControl = new TORLEVO.Enterprise.Client.Core.MiscControls.PropertyControl("?TagID", typeof(FenlemexTagLite), false);
                propertiesControl.HeaderTitle = ManagedResources.FindResourceString("FenlemexAddInString_FenlemexTagTab");

                UserControl[] initialElements = new UserControl[] { nameDescription, propertiesControl };

                // The container wraps the current tag object and is initialized with this editor's
                // own arguments.
                this._content = EditorContainer.CreateGui(initialElements, this.DataObject);
                this._content.Initialize(_appServices, _uniqueInstance, _optionalArgs);
                this._content.ValidateCoreDSO += this.ValidateCoreDso;

                this._grid.Children.Add(this._content);

                var dso = (DataObject as DsoLiteBase);
                dso.PropertyChanged += Edit_PropertyChanged;
                this._content.DataContextChanged += Edit_DataContextChanged;
            }

            // Unhooked on every path, so content is built at most once. A control first loaded
            // while DataObject is null never gains content.
            Loaded -= this.Edit_Loaded;
        }

        /// <summary>
        /// Called when a property has had its value changed.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">Event arguments.</param>
        private void Edit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called to see if the coreDSO is valid
        /// </summary>
        /// <param name="sender">Sender that called this routine</param>
        /// <param name="e">Arguments associated with this event.</param>
        /// <returns>A value indicating whether or not the editor should initially spring into existence</returns>
        private bool ValidateCoreDso(object sender, EventArgs e)
        {
            // Always true, so this validation never prevents the editor from opening.
            return true;
        }
    }
}
