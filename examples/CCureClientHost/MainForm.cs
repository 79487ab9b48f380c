// The platform's main window for one navigation pane: its object types, the stored objects of the
// chosen type with the state image of the one selected, and New and Open.
using System;
using System.Linq;
using System.Windows.Forms;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Client.NavigationFramework;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.DataServiceLayer;

namespace CCureClientHost
{
    public class MainForm : Form
    {
        private readonly ClientComponents _components;
        private readonly INavigationPane _pane;
        /// <summary>
        /// FormattingEnabled with the Format handler shows each Type's short Name instead of its
        /// full name.
        /// </summary>
        private readonly ListBox _types = new ListBox { Name = "listBoxTypes", Dock = DockStyle.Left, Width = 200, FormattingEnabled = true };
        private readonly ListBox _objects = new ListBox { Name = "listBoxObjects", Dock = DockStyle.Fill };
        private readonly PictureBox _stateImage = new PictureBox { Name = "pictureBoxState", Dock = DockStyle.Right, Width = 40 };

        public MainForm(ClientComponents components)
        {
            _components = components;
            // First throws InvalidOperationException when no pane was loaded.
            _pane = components.Panes.First();
            Text = ((IPane)_pane).PaneName;
            ClientSize = new System.Drawing.Size(480, 260);
            _types.Format += (s, e) => e.Value = ((Type)e.ListItem).Name;
            _types.Items.AddRange(_pane.SupportedTypes.Cast<object>().ToArray());
            _types.SelectedIndexChanged += delegate { TypeChosen(); };
            _objects.SelectedIndexChanged += delegate { ObjectChosen(); };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            Button create = new Button { Name = "buttonNew", Text = "New" };
            // New builds an object of the pane's ActiveType with its parameterless constructor, so
            // a type must be chosen first; a null type makes CreateInstance throw
            // ArgumentNullException.
            create.Click += delegate { Edit((DataServiceObject)Activator.CreateInstance(_pane.ActiveType)); };
            Button open = new Button { Name = "buttonOpen", Text = "Open" };
            // With nothing selected, null is passed on, and Edit ignores it.
            open.Click += delegate { Edit(_objects.SelectedItem as DataServiceObject); };
            buttons.Controls.AddRange(new Control[] { create, open, new PictureBox { Image = ((IPane)_pane).PaneIcon, Width = 24 } });
            // _objects comes first in the collection, so it is docked last and fills the space
            // between the type list and the state image.
            Controls.AddRange(new Control[] { _objects, _stateImage, _types, buttons });
        }

        /// <summary>
        /// The component is looked up on every use by the pane's current ActiveType; a type with no
        /// loaded component throws here.
        /// </summary>
        private PlatformClientComponent Component
        {
            get { return _components[_pane.ActiveType]; }
        }

        private void TypeChosen()
        {
            // ActiveType is set before the reload, so the query and Component both follow the
            // chosen type.
            _pane.ActiveType = (Type)_types.SelectedItem;
            _objects.Items.Clear();
            _objects.Items.AddRange(((DataServiceCollection)ClientServerConnection.Instance.FindCollection(_pane.ActiveType, null, null)).ToArray());
        }

        private void ObjectChosen()
        {
            // The component's selection is replaced rather than added to, so it holds at most the
            // one selected object when the state image is asked for.
            Component.DataObjects.Clear();
            if (_objects.SelectedItem != null)
            {
                Component.DataObjects.Add((IDataServiceObject)_objects.SelectedItem);
            }
            _stateImage.Image = Component.StateImage(0, false);
        }

        private void Edit(DataServiceObject dataObject)
        {
            if (dataObject == null)
            {
                return;
            }
            EditorForm editor = new EditorForm(Component, dataObject);
            // When the editor closes, the chosen type's list is reloaded from the store, so saved
            // or newly created objects appear.
            editor.FormClosed += delegate { TypeChosen(); };
            // Show(this) opens the editor without blocking, owned by the main window.
            editor.Show(this);
        }
    }
}
