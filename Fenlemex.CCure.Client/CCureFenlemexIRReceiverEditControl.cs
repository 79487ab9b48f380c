/*
 * Edits one CCureFenlemexIRReceiver record inside the host's client component framework. The host
 * hands the record over through DataObject, which feeds the binding source that the address box is
 * bound to, and it reads the binding, error, help and tooltip providers back through the builder
 * properties. On Load, a template record loses its Triggers tab, while a normal record gets an
 * ActionControl built over the same DataObject and limited to the ButtonState property. Before a
 * save the host calls Saving, which checks the address and uniqueness and cancels on the first
 * failure. DataObject must be set before Load runs, since both Load and Saving read _dataObject.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Client.Core;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary;
using LanneDex.CrossFire.Common.Actions;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using LanneDex.NextGen.Fenlemex.Common.Objects;
using LanneDex.CrossFire.Common.ObjectDefinitions;
using LanneDex.CrossFire.Client.Actions;

namespace Fenlemex.CCure.Client
{
    public partial class CCureFenlemexIRReceiverEditControl : UserControl, IClientComponentControlBuilder, IClientComponentControlEvents, ISupportedCommonTabs
    {
        #region Constructor

        public CCureFenlemexIRReceiverEditControl()
        {
            // A failure in InitializeComponent is shown in a message box and not rethrown, so the
            // control is still created, possibly only partly built.
            try
            {
                this.InitializeComponent();

                // At design time the Load handler is never attached, so the designer never reaches
                // the reads of _dataObject made on Load.
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    return;
                }

                // The Load handler reads _dataObject, so the host must assign DataObject between
                // construction and the first display.
                Load += new EventHandler(this.CCureFenlemexIRReceiverEditControl_Load);
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "Error");
            }
        }

        #endregion

        #region IClientComponentControlBuilder

        public ClientComponentFormBehavior Behavior
        {
            get
            {
                // A new behavior object is built on every read, so changes made to a returned
                // instance do not carry over to later reads.
                ClientComponentFormBehavior cfbsBehavior = new ClientComponentFormBehavior();
                cfbsBehavior.PartitionEnabled = true;  
                return cfbsBehavior;
            }
        }

        public BindingSource ComponentBindingSource
        {
            get
            {
                return this.CCureFenlemexIRReceiverBindingSource;
            }
        }

        public ErrorProvider ComponentErrorProvider
        {
            get
            {
                return this.CCureFenlemexIRReceiverErrorProvider;
            }
        }

        public HelpProvider ComponentHelpProvider
        {
            get
            {
                return this.CCureFenlemexIRReceiverHelpProvider;
            }
        }

        public ToolTip ComponentToolTip
        {
            get
            {
                return this.CCureFenlemexIRReceiverToolTip;
            }
        }

        public IDataServiceObject DataObject
        {
            get
            {
                return this._dataObject;
            }
            set
            {
                // The binding source gets the raw value, but _dataObject is null unless the value
                // is a CCureFenlemexIRReceiver, so the getter can return null for a value that is
                // still bound.
                this._dataObject = value as CCureFenlemexIRReceiver;
                this.CCureFenlemexIRReceiverBindingSource.DataSource = value;
            }
        }


        public string HelpNameSpace
        {
            get
            {
                return "Help\\Fenlemex-Integration-Help.chm";
            }
        }

        public string HelpKeyWord
        {
            get
            {
                return "FenlemexIRReceiverEditorOverview.htm";
            }
        }

        public void Canceled(object sender, EventArgs args)
        {
        }

        public void Saved(object sender, SaveObjectEventArgs args)
        {
        }

        /// <summary>
        /// The checks run in a fixed order, and the first failure sets Cancel and returns, so the
        /// user sees only one problem per attempt. A non-template record is checked for address
        /// format and then triggers; every record is then checked for a unique Name and a unique
        /// Address. Address problems go to the error provider beside the text box, while a
        /// duplicate Name is shown in a message box.
        /// </summary>
        public void Saving(object sender, SaveObjectEventArgs args)
        {
            try
            {
                // If DataObject was given something other than a CCureFenlemexIRReceiver,
                // _dataObject is null here; the resulting exception lands in the catch below,
                // which shows it and cancels the save.
                if (!_dataObject.Template)
                {
                    if (!BRAVEBEX.Enterprise.Fenlemex.Common.Objects.Validations.IsAddressValid(this.textBoxAddress.Text))
                    {
                        CCureFenlemexIRReceiverErrorProvider.SetError(this.textBoxAddress, Fenlemex.CCure.Client.Properties.Resources.InvalidAddress);
                        args.CancelArgs.Cancel = true;
                        return;
                    }
                    if (!this.ValidateTriggers())
                    {
                        // Switching to the Triggers tab brings the trigger list into view when
                        // that check fails.
                        this.tabControlCCureFenlemexIRReceiver.SelectedTab = tabPageTriggers;
                        args.CancelArgs.Cancel = true;
                        return;
                    }
                }
                else
                {
                    if (textBoxAddress.Text.Length == 0)
                        textBoxAddress.Text = "";
                }

                // Template records skip the format and trigger checks but still need a unique Name
                // and Address.
                if (!BRAVEBEX.Enterprise.Fenlemex.Common.Objects.Validations.IsPropertyUnique((DataServiceObject)DataObject, "Name"))
                {
                    MessageBox.Show(Fenlemex.CCure.Client.Properties.Resources.NameNotUnique, "Error");
                    args.CancelArgs.Cancel = true;
                    return;
                }

                if (!BRAVEBEX.Enterprise.Fenlemex.Common.Objects.Validations.IsPropertyUnique((DataServiceObject)DataObject, "Address"))
                {
                    CCureFenlemexIRReceiverErrorProvider.SetError(textBoxAddress, Fenlemex.CCure.Client.Properties.Resources.AddressNotUnique);
                    args.CancelArgs.Cancel = true;
                    return;
                }
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "Error");
                args.CancelArgs.Cancel = true;
            }
        }
        #endregion

        #region ISupportedCommonTabs

        /// <summary>
        /// Each read returns a fresh one-element array holding a new StateImagesPage, so callers
        /// get a new page object every time.
        /// </summary>
        ICommonTab[] ISupportedCommonTabs.CommonTabs
        {
            get
            {
                ICommonTab[] commonTabs = new ICommonTab[1];
                commonTabs[0] = new StateImagesPage();
                return commonTabs;
            }
        }

        TabControl ISupportedCommonTabs.CrossfireControlTabControl
        {
            get
            {
                return tabControlCCureFenlemexIRReceiver;
            }
        }

        #endregion

        #region Event Handlers

        private void CCureFenlemexIRReceiverEditControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Template records get no trigger editor: the Triggers tab is removed and
                // _triggers stays null, which Saving never touches because it validates triggers
                // only for non-templates.
                if (_dataObject.Template)
                    LoadTemplateEditor();
                else
                {
                    this.LayoutTriggers();

                    // The property list is assigned only after LayoutTriggers has created
                    // _triggers; in the reverse order _triggers would still be null here. The list
                    // limits the trigger editor to the single ButtonState property.
                    this._triggerPropertyList = new List<string>();
                    this._triggerPropertyList.Add("ButtonState");
                    this._triggers.ValidProperties = this._triggerPropertyList;
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message, "Error");
            }
        }
        #endregion

        private void LoadTemplateEditor()
        {
            try
            {
                // Only the tab is removed from the control; the page and its group box stay
                // referenced by their fields.
                tabControlCCureFenlemexIRReceiver.TabPages.Remove(tabPageTriggers);
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "Error");
            }
        }

        private void LayoutTriggers()
        {
            try
            {
                // The null check means the build runs once, so a second Load would not add a
                // second ActionControl to the group box.
                if (this._triggers == null)
                {
                    this._triggers = new ActionControl();
                    this._triggers.Dock = DockStyle.Fill;
                    this._triggers.ActionFilterType = ActionFilterTypes.ActionFilterTypesAllBitSet;
                    this._triggers.EnablePropertyValueColumns = true;
                    this._triggers.EnableScheduleColumn = false;
                    this._triggers.Resettable = false;
                    // The action control gets the DataObject value as it stands at layout time; a
                    // later assignment to DataObject is not passed on to it.
                    this._triggers.DataObject = this.DataObject;
                    // Adds a constraint for the client-side ActivateEvent action type to the
                    // trigger editor.
                    this._triggers.AddActionConstraint(typeof(LanneDex.CrossFire.Client.Actions.ActivateEvent), true, null, new object[0], false);
                    this.groupBoxTriggers.Controls.Add(this._triggers);
                }
            }

            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "Error");
            }
        }

        /// <summary>
        /// Walks the record's Container, takes each item that is an IActionItem not marked for
        /// deletion, and casts its action to the common ActivateEvent type. The result is true
        /// whenever the walk finishes; false comes only from an exception, after its message has
        /// been shown.
        /// </summary>
        private bool ValidateTriggers()
        {
            try
            {
                foreach (IDataServiceObject obj in this._dataObject.Container)
                {
                    IActionItem aItem = obj as IActionItem;
                    if (aItem != null && aItem.MarkForDeletion == false)
                    {
                        LanneDex.CrossFire.Common.Actions.ActivateEvent aEvent = aItem.ActionObject as LanneDex.CrossFire.Common.Actions.ActivateEvent;
                        if (aEvent == null)
                            continue;
                    }
                }
                return true;
            }
            catch (Exception oEx)
            {
                MessageBox.Show(oEx.Message, "Error");
            }
            return false;
        }
        #region Element Definitions

        /// <summary>
        /// Created by LayoutTriggers on the first non-template Load and left null for template
        /// records.
        /// </summary>
        private ActionControl _triggers;
        private List<string> _triggerPropertyList;

        /// <summary>
        /// Typed copy of DataObject; null when the assigned value is not a CCureFenlemexIRReceiver.
        /// </summary>
        private CCureFenlemexIRReceiver _dataObject;

        #endregion
    }
}
