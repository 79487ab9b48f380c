/*
 * Edits a tag data object inside a host form that assigns DataObject, which also feeds the binding
 * source that ties the TagID text box to the object's TagID. On load, a template loses its
 * Triggers tab, while any other object gets a trigger action control that is built once and
 * limited to the ButtonState property. Before a save, Saving checks address format and triggers
 * for non-templates, then checks that Name and TagID are unique, and cancels the save at the first
 * failure. Exceptions in each handler are caught and shown in a message box instead of being
 * thrown.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Fenlemex.CCure.Client.Properties;
using LanneDex.CrossFire.Client.Actions;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary;
using LanneDex.CrossFire.Client.Core;
using LanneDex.CrossFire.Common.Actions;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Common.ObjectDefinitions;
using LanneDex.NextGen.Fenlemex.Common.Objects;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;

namespace Fenlemex.CCure.Client
{
    public partial class CCureFenlemexTagEditControl : UserControl, IClientComponentControlBuilder, IClientComponentControlEvents, ISupportedCommonTabs
    {
        private CCureFenlemexTag _dataObject;

        public CCureFenlemexTagEditControl()
        {
            try
            {
                InitializeComponent();

                // In the designer the method returns before Load is hooked, so design-time
                // rendering never reaches the handler that reads the data object.
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                    return;

                Load += CCureFenlemexTagEditControl_Load;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        #region Properties

        public ClientComponentFormBehavior Behavior
        {
            // A new behavior object is built on each read, with partitions enabled.
            get { return new ClientComponentFormBehavior { PartitionEnabled = true }; }
        }

        public BindingSource ComponentBindingSource
        {
            get { return CCureFenlemexTagBindingSource; }
        }

        public ErrorProvider ComponentErrorProvider
        {
            get { return CCureFenlemexTagErrorProvider; }
        }

        public HelpProvider ComponentHelpProvider
        {
            get { return CCureFenlemexTagHelpProvider; }
        }

        public ToolTip ComponentToolTip
        {
            get { return CCureFenlemexTagToolTip; }
        }

        public IDataServiceObject DataObject
        {
            get { return _dataObject; }
            set
            {
                // The cast yields null for any object that is not a CCureFenlemexTag, while the
                // binding source still receives the original value. Load and Saving both
                // dereference _dataObject, so a CCureFenlemexTag must be assigned before the
                // control loads.
                _dataObject = value as CCureFenlemexTag;
                CCureFenlemexTagBindingSource.DataSource = value;
            }
        }

        #endregion

        #region IClientComponentControlUI Implementation

        public string HelpNameSpace
        {
            // Relative path to the compiled help file; HelpKeyWord below names the topic opened
            // inside it.
            get { return "Help\\Fenlemex-Integration-Help.chm"; }
        }

        public string HelpKeyWord
        {
            get { return "FenlemexTagEditorOverview.htm"; }
        }

        public void Canceled(object sender, EventArgs args)
        {

        }

        public void Saved(object sender, SaveObjectEventArgs args)
        {

        }

        /// <summary>
        /// The checks run in a fixed order and return after the first failure, so the user sees one
        /// problem per save attempt; address errors go to the error provider beside the text box,
        /// while a duplicate name is shown in a message box.
        /// </summary>
        public void Saving(object sender, SaveObjectEventArgs args)
        {
            try
            {
                // Templates skip the address and trigger checks, because their trigger tab is
                // removed on load, but they still go through both uniqueness checks below.
                if (!_dataObject.Template)
                {
                    if (!Validations.IsAddressValid(textTagID.Text))
                    {
                        CCureFenlemexTagErrorProvider.SetError(textTagID, Resources.InvalidAddress);

                        args.CancelArgs.Cancel = true;
                        return;
                    }

                    if (!ValidateTriggers())
                    {
                        // Switching to the Triggers tab puts the failing section in view before
                        // the save is cancelled.
                        tabControlCCureFenlemexTag.SelectedTab = tabPageTriggers;
                        args.CancelArgs.Cancel = true;
                        return;
                    }
                }
                else if (textTagID.Text.Length == 0)
                    textTagID.Text = "";

                // The cast to DataServiceObject throws if the object is of another type, and the
                // catch below then cancels the save.
                if (!Validations.IsPropertyUnique((DataServiceObject)DataObject, "Name"))
                {
                    MessageBox.Show(Resources.NameNotUnique, "Error");

                    args.CancelArgs.Cancel = true;
                    return;
                }

                if (!Validations.IsPropertyUnique((DataServiceObject)DataObject, "TagID"))
                {
                    CCureFenlemexTagErrorProvider.SetError(textTagID, Resources.AddressNotUnique);

                    args.CancelArgs.Cancel = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
                // Any exception during validation cancels the save rather than letting a partly
                // checked object through.
                args.CancelArgs.Cancel = true;
            }
        }
        #endregion

        ICommonTab[] ISupportedCommonTabs.CommonTabs
        {
            // One common tab, the state images page, is offered, and a new instance is made on
            // each read.
            get { return new ICommonTab[] { new StateImagesPage() }; }
        }

        TabControl ISupportedCommonTabs.CrossfireControlTabControl
        {
            get { return tabControlCCureFenlemexTag; }
        }

        private void CCureFenlemexTagEditControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Throws if no CCureFenlemexTag was assigned before load; the catch below reports
                // it and leaves the control as built.
                if (_dataObject.Template)
                    LoadTemplateEditor();
                else
                {
                    LayoutTriggers();

                    // The list is rebuilt on each load, so ButtonState is its only entry.
                    _triggerPropertyList = new List<string>();

                    //Restrict trigger to the tag switch state
                    _triggerPropertyList.Add("ButtonState");

                    // Limits the trigger grid to ButtonState as the property whose value can fire
                    // an action.
                    _triggers.ValidProperties = _triggerPropertyList;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        private void LoadTemplateEditor()
        {
            try
            {
                // Removing the page also drops the trigger control's group box from view for
                // templates.
                tabControlCCureFenlemexTag.TabPages.Remove(tabPageTriggers);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        private void LayoutTriggers()
        {
            try
            {
                // The null guard makes the control get built and added only once, even if this
                // method runs again.
                if (_triggers == null)
                {
                    _triggers = new ActionControl();

                    _triggers.Dock = DockStyle.Fill;

                    _triggers.ActionFilterType = ActionFilterTypes.AllActions; //Include all categories

                    _triggers.EnablePropertyValueColumns = true;
                    _triggers.EnableScheduleColumn = false;
                    _triggers.Resettable = false;

                    // The action control works on the same data object the form edits, so its
                    // action items end up in that object's container, which ValidateTriggers
                    // walks.
                    _triggers.DataObject = DataObject;

                    // Registers a constraint for the client ActivateEvent action type on the
                    // trigger control.
                    _triggers.AddActionConstraint(typeof(LanneDex.CrossFire.Client.Actions.ActivateEvent), true, null, new object[0], false);

                    // Added to the group box on the Triggers tab, where Fill docking sizes it to
                    // the box.
                    groupBoxTriggers.Controls.Add(_triggers);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Returns true once the container has been walked without an exception, and false after
        /// showing the message of any exception raised while walking it.
        /// </summary>
        private bool ValidateTriggers()
        {
            try
            {
                foreach (IDataServiceObject item in _dataObject.Container)
                {
                    IActionItem actionItem = item as IActionItem;

                    // Items that are not action items, or that are marked for deletion, are passed
                    // over.
                    if (actionItem != null)
                        if (!actionItem.MarkForDeletion)
                        {
                            LanneDex.CrossFire.Common.Actions.ActivateEvent activateEvent = actionItem.ActionObject as LanneDex.CrossFire.Common.Actions.ActivateEvent;
                        }
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }

            return false;
        }
    }
}
