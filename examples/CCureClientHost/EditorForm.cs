// The platform's edit form: the object's name and Enabled flag, the client component's edit
// control with its common tabs, and Save and Cancel.
using System;
using System.Linq;
using System.Windows.Forms;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.DataServiceLayer;

namespace CCureClientHost
{
    public class EditorForm : Form
    {
        private readonly DataServiceObject _dataObject;
        private readonly Control _editUI;
        private readonly IClientComponentControlBuilder _builder;
        private readonly IClientComponentControlEvents _events;

        public EditorForm(PlatformClientComponent component, DataServiceObject dataObject)
        {
            _dataObject = dataObject;
            _editUI = ClientComponents.EditUI(component);
            // The edit control must implement both contracts, or these casts throw
            // InvalidCastException and no form is built.
            _builder = (IClientComponentControlBuilder)_editUI;
            _events = (IClientComponentControlEvents)_editUI;
            // The data object is handed over before the header controls are bound to the builder's
            // ComponentBindingSource.
            _builder.DataObject = dataObject;
            ISupportedCommonTabs commonTabs = _editUI as ISupportedCommonTabs;
            if (commonTabs != null)
            {
                // The common tab pages are added after the control's own pages, in CommonTabs
                // order.
                commonTabs.CrossfireControlTabControl.TabPages.AddRange(commonTabs.CommonTabs.Select(t => t.Page).ToArray());
                Shown += delegate
                {
                    Console.WriteLine("Editing {0}: {1}", Text, string.Join(", ", commonTabs.CrossfireControlTabControl.TabPages.Cast<TabPage>().Select(p => p.Text)));
                };
            }

            Text = dataObject.ClassType.Name;
            ClientSize = new System.Drawing.Size(440, 340);
            Panel header = new Panel { Dock = DockStyle.Top, Height = 36 };
            header.Controls.Add(new Label { Text = "Name", Left = 8, Top = 10, Width = 50 });
            TextBox name = new TextBox { Name = "textBoxName", Left = 60, Top = 7, Width = 220 };
            name.DataBindings.Add("Text", _builder.ComponentBindingSource, "Name");
            header.Controls.Add(name);
            CheckBox enabled = new CheckBox { Name = "checkBoxEnabled", Text = "Enabled", Left = 300, Top = 7 };
            enabled.DataBindings.Add("Checked", _builder.ComponentBindingSource, "Enabled");
            header.Controls.Add(enabled);
            // RightToLeft flow puts Cancel at the right edge and Save to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Name = "buttonCancel", Text = "Cancel" };
            cancel.Click += delegate { Cancel(); };
            Button save = new Button { Name = "buttonSave", Text = "Save" };
            save.Click += delegate { Save(); };
            buttons.Controls.AddRange(new Control[] { cancel, save });
            _editUI.Dock = DockStyle.Fill;
            // WinForms docks from the end of the collection backwards, so buttons take the bottom,
            // header the top, and _editUI, docked last, fills what is left.
            Controls.AddRange(new Control[] { _editUI, header, buttons });
        }

        /// <summary>The client component's edit control.</summary>
        public Control EditUI
        {
            get { return _editUI; }
        }

        /// <summary>
        /// Takes the typed values into the object, lets the edit control check them (Saving), saves
        /// the object (its Validate runs) and tells the edit control (Saved). False when refused.
        /// </summary>
        public bool Save()
        {
            // The same args go to both Saving and Saved, so a Cancel set in Saving is read here.
            SaveObjectEventArgs args = new SaveObjectEventArgs(_dataObject);
            // Bindings write back on validation by default, so this pushes typed text into the
            // bound object before the edit control checks it.
            ValidateChildren();
            // Old errors are cleared so the refusal message lists only errors set during this
            // Saving.
            _builder.ComponentErrorProvider.Clear();
            _events.Saving(this, args);
            if (args.CancelArgs.Cancel)
            {
                Console.WriteLine("Save refused:{0}", string.Concat(Errors(_editUI)));
                return false;
            }

            ValidateChildren();
            try
            {
                // An exception from SaveObject, such as the object's Validate refusing, is shown
                // in the console and a dialog; the form stays open, Saved is not called and false
                // is returned.
                ClientServerConnection.Instance.SaveObject(_dataObject);
            }
            catch (Exception e)
            {
                Console.WriteLine("Save refused: {0}", e.Message);
                MessageBox.Show(e.Message, "Error");
                return false;
            }

            // Saved runs only after the object has been stored.
            _events.Saved(this, args);
            Console.WriteLine("Saved {0} \"{1}\" (ObjectID {2})", _dataObject.ClassType.Name, _dataObject["Name"], _dataObject["ObjectID"]);
            Close();
            return true;
        }

        /// <summary>
        /// Canceled is sent and the form closes; nothing is written back to the store.
        /// </summary>
        public void Cancel()
        {
            _events.Canceled(this, EventArgs.Empty);
            Console.WriteLine("Canceled");
            Close();
        }

        /// <summary>
        /// Walks the control tree depth first, parent before children, reading errors only from
        /// TextBoxBase controls. For example, textBoxName with the error "required" gives "
        /// textBoxName: required", and controls without errors add nothing.
        /// </summary>
        private string Errors(Control control)
        {
            string error = control is TextBoxBase ? _builder.ComponentErrorProvider.GetError(control) : null;
            return (string.IsNullOrEmpty(error) ? "" : string.Format(" {0}: {1}", control.Name, error))
                + string.Concat(control.Controls.Cast<Control>().Select(Errors));
        }
    }
}
