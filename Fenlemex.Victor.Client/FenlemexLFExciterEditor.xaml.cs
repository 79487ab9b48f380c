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
    /// Interaction logic for FenlemexLFExciterEditor.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public partial class FenlemexLFExciterEditor : UserControlBase, INotifyPropertyChanged
    {
        /// <summary>
        /// <see cref="DependencyProperty"/> identifier for the DataObject property
        /// </summary>
        public static readonly DependencyProperty DataObjectProperty = DependencyProperty.Register("DataObject", typeof(object), typeof(FenlemexLFExciterEditor));

        /// <summary>
        /// <see cref="DependencyProperty"/> identifier for the DisplayExpander property
        /// </summary>
        public static readonly DependencyProperty DisplayExpanderProperty = DependencyProperty.Register("DisplayExpander", typeof(bool), typeof(FenlemexLFExciterEditor), new UIPropertyMetadata(true));

        /// <summary>
        /// <see cref="DependencyProperty"/> identifier for the InitiallyExpanded property
        /// </summary>
        public static readonly DependencyProperty InitiallyExpandedProperty = DependencyProperty.Register("InitiallyExpanded", typeof(bool), typeof(FenlemexLFExciterEditor), new UIPropertyMetadata(false));

        /// <summary>
        /// <see cref="DependencyProperty"/> identifier for the property editor title.
        /// </summary>
        public static readonly DependencyProperty TabDisplayNameProperty = DependencyProperty.Register("TabDisplayName", typeof(object), typeof(FenlemexLFExciterEditor), new UIPropertyMetadata(ManagedResources.FindResourceString("FenlemexAddInString_FenlemexLFExciterEditorHeader")));

        /// <summary>
        /// The <see cref="DependencyProperty"/> for the TabImage property.
        /// </summary>
        public static readonly DependencyProperty TabImageProperty = DependencyProperty.Register("TabImage", typeof(ImageSource), typeof(FenlemexLFExciterEditor), new UIPropertyMetadata(null));

        /// <summary>
        /// Kept from Initialize so that the content container built on load receives the same
        /// services, instance key and arguments.
        /// </summary>
        private IAppServices _appServices;

        private DataSet _optionalArgs;

        /// <summary>
        /// The data object associated with this dialog
        /// </summary>
        private FenlemexLFExciterLite _dataObject;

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
        /// Initializes a new instance of the <see cref="FenlemexLFExciterEditor"/> class.
        /// </summary>
        public FenlemexLFExciterEditor()
        {
            // Creates _grid, which stays empty until Edit_Loaded fills it.
            this.InitializeComponent();

            // The GUI is built on load rather than here, because the data object is only known
            // after Initialize has run.
            this.Loaded += this.Edit_Loaded;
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
                return this.GetValue(DataObjectProperty);
            }

            set
            {
                this.SetValue(DataObjectProperty, value);
                // Raised in addition to the dependency property change, so INotifyPropertyChanged
                // listeners also see the new object.
                this.OnPropertyChanged("DataObject");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether we want to show the expander to reveal more information (typically used for 'humanly' readable names or descriptions).
        /// </summary>
        public bool DisplayExpander
        {
            get
            {
                return (bool)this.GetValue(DisplayExpanderProperty);
            }

            set
            {
                this.SetValue(DisplayExpanderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the expanded content (if any) is initially displayed in its expanded mode.
        /// </summary>
        public bool InitiallyExpanded
        {
            get
            {
                return (bool)this.GetValue(InitiallyExpandedProperty);
            }

            set
            {
                this.SetValue(InitiallyExpandedProperty, value);
            }
        }
        
        /// <summary>
        /// Gets or sets the display name for this editor.
        /// </summary>
        public object TabDisplayName
        {
            get
            {
                return this.GetValue(TabDisplayNameProperty);
            }

            set
            {
                this.SetValue(TabDisplayNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="ImageSource"/> for the tab within our user interface.
        /// </summary>
        public ImageSource TabImage
        {
            get
            {
                return (ImageSource)this.GetValue(TabImageProperty);
            }

            set
            {
                this.SetValue(TabImageProperty, value);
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
            CoreDSO coreDSO = null;

            // The DataObject argument can carry either a live CoreDSO or a serialized object
            // identifier string. The object form is tried first.
            if (Utilities.GetArgValue(optionalArgs, "DataObject", dataObject) is CoreDSO)
            {
                coreDSO = Utilities.GetArgValue(optionalArgs, "DataObject", dataObject) as CoreDSO;
            }
            else if (Utilities.GetArgValue(optionalArgs, "DataObject", "0").Contains(","))
            {
                // The "0" default has no comma, so a missing argument skips the server lookup. A
                // string with a comma is read as the identifier that Serializing stores under the
                // same key.
                ObjectIdentifier oid = GuiStaticLibrary.XmlDeserializeObjectIdentifier(Utilities.GetArgValue(optionalArgs, "DataObject", "0"));
                coreDSO = ClientServerConnection.Instance.FindCoreDSO(oid, false) as CoreDSO;
            }

            // If no object was resolved, DataObject stays null and Edit_Loaded builds no editor
            // content.
            if (coreDSO != null)
            {
                this._dataObject = GuiStaticLibrary.GetLiteDsoFromCoreDso(coreDSO) as FenlemexLFExciterLite;

                // Set the tab image
                if (appServices.CreateUIElement(GuiStaticLibrary.GetClientTypeFromDsoType(coreDSO.TypeFullName), "ClassImage", null) is Image tabImage)
                {
                    // TabImage keeps its null default unless the client type produces an Image
                    // element.
                    this.TabImage = tabImage.Source;
                }

                // Replaces the default header, taken from the resource string, with the object's
                // own name.
                this.TabDisplayName = this._dataObject.Name;
                // Must be set before the control loads, because Edit_Loaded reads DataObject to
                // decide whether to build the GUI.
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
            // Matching is delegated to EditorCompare with the edited object. A DataObject that is
            // not a DsoLiteBase is passed as null.
            return GuiStaticLibrary.EditorCompare(this.DataObject as DsoLiteBase, args);
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called to raise the property changed event
        /// </summary>
        /// <param name="property">Property that has changed</param>
        public void OnPropertyChanged(string property)
        {
            // The null check skips raising the event when nothing has subscribed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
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
            // The identifier is written into the Args element under the document's root. If there
            // is no such element or no object, nothing is stored.
            nav = nav.SelectSingleNode("*/Args");
            if (nav != null && _dataObject != null)
            {
                // Stored under the same "DataObject" key that Initialize reads, so a restored
                // editor reopens the same object.
                GuiStaticLibrary.XmlSerializeObjectIdentifier(nav, "DataObject", this._dataObject.GetDso().ObjectIdentifier);
            }

            // Returns the updated document.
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
                DependencyPropertyDescriptor.FromProperty(DataObjectProperty, typeof(FenlemexLFExciterEditor)).RemoveValueChanged(this, _dataObjectChanged);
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
                // _content exists only after Edit_Loaded has run with a data object, so it may
                // still be null here.
                if (this._content != null)
                {
                    this._content.Dispose();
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
            FenlemexLFExciterLite dso = (FenlemexLFExciterLite)this.DataObject;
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
                // If DataObject is replaced later, Edit_PropertyChanged is also attached to the
                // new object.
                DependencyPropertyDescriptor.FromProperty(DataObjectProperty, typeof(FenlemexLFExciterEditor)).AddValueChanged(this, _dataObjectChanged = (s, args) => (DataObject as DsoLiteBase).PropertyChanged += Edit_PropertyChanged);

                var nameDescription = new NameDescriptionControl(true);
                nameDescription.MaxNameLength = 100;
                nameDescription.MaxDescriptionLength = 255;

                // The comma-separated list names the FenlemexLFExciterLite properties that this
                // panel shows.
                var propertiesControl = new TORLEVO.Enterprise.Client.Core.MiscControls.PropertyControl("?Address,?LFID", typeof(FenlemexLFExciterLite), false);
                propertiesControl.HeaderTitle = ManagedResources.FindResourceString("FenlemexAddInString_FenlemexLFExciterTab");

                UserControl[] initialElements = new UserControl[] { nameDescription, propertiesControl };

                // The container wraps the current data object and is initialized with the same
                // arguments this editor received.
                this._content = EditorContainer.CreateGui(initialElements, this.DataObject);
                this._content.Initialize(_appServices, _uniqueInstance, _optionalArgs);
                this._content.ValidateCoreDSO += this.ValidateCoreDso;

                this._grid.Children.Add(this._content);

                var dso = (DataObject as DsoLiteBase);
                dso.PropertyChanged += Edit_PropertyChanged;
                this._content.DataContextChanged += Edit_DataContextChanged;
            }

            // Removed on every path, so the GUI is built at most once. If DataObject was still
            // null at the first load, no content is added later.
            this.Loaded -= this.Edit_Loaded;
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
            // Always true, so this check never stops the editor from opening.
            return true;
        }
    }
}
