/*
 * Edits an LF exciter data object inside a host editor: the host assigns DataObject, which feeds
 * the binding source behind the address and LFID text boxes and keeps a typed reference for later
 * checks. When the control loads, a template object loses its Triggers tab. Any other object gets
 * an ActionControl limited to ActivateEvent actions on two trigger properties. Before a save,
 * Saving runs format, trigger and uniqueness checks and cancels on the first failure. DataObject
 * must be set before Load and Saving run, because both read the Template flag from the typed
 * reference.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Fenlemex.CCure.Client.Properties;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary;
using LanneDex.CrossFire.Client.Actions;
using LanneDex.CrossFire.Client.Core;
using LanneDex.CrossFire.Common.Actions;
using LanneDex.CrossFire.Common.DataServiceLayer;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using Validations = BRAVEBEX.Enterprise.Fenlemex.Common.Objects.Validations;
using LanneDex.CrossFire.Common.ObjectDefinitions;
using LanneDex.NextGen.Fenlemex.Common.Objects;

namespace Fenlemex.CCure.Client
{
    [ExcludeFromCodeCoverage]
    public partial class CCureFenlemexLFExciterEditControl : UserControl, IClientComponentControlBuilder,
        IClientComponentControlEvents, ISupportedCommonTabs
    {
        #region Class Variables

        /// <summary>
        /// Typed view of DataObject; it stays null when the assigned object is not this exciter
        /// type, and the Template reads in Load and Saving then throw into their catch blocks.
        /// </summary>
        private LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexLFExciter _dataObject;

        /// <summary>
        /// Created at most once, by LayoutTriggers, and only for non-template objects.
        /// </summary>
        private ActionControl _triggers;
        /// <summary>
        /// Property names the trigger grid may use; it is built on each non-template Load and
        /// handed to _triggers.
        /// </summary>
        private List<string> _triggerPropertyList;

        #endregion

        #region CTOR, Init And Dispose

        /// <summary>
        /// Exceptions are shown in a message box instead of propagating, so a failed setup still
        /// yields a control instance.
        /// </summary>
        public CCureFenlemexLFExciterEditControl()
        {
            try
            {
                InitializeComponent();

                // In the designer no data object exists, so the Load handler is not attached and
                // its Template read never runs there.
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    return;
                }

                Load += CCureFenlemexLFExciterEditControl_Load;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, @"Error");
            }
        }

        /// <summary>
        /// Specifies the desired partition behavior for a DI object type.  This currently doesn't do anything,
        /// but is required by the IClientComponentControlBuilder interface.
        /// </summary>
        /// <value>The edit control behavior.</value>
        public ClientComponentFormBehavior Behavior
        {
            // Each read builds a new behavior object with PartitionEnabled set.
            get { return new ClientComponentFormBehavior { PartitionEnabled = true }; }
        }

        public BindingSource ComponentBindingSource
        {
            get { return CCureFenlemexLFExciterBindingSource; }
        }

        public ErrorProvider ComponentErrorProvider
        {
            get { return CCureFenlemexLFExciterErrorProvider; }
        }

        public HelpProvider ComponentHelpProvider
        {
            get { return CCureFenlemexLFExciterHelpProvider; }
        }

        public ToolTip ComponentToolTip
        {
            get { return CCureFenlemexLFExciterToolTip; }
        }

        public IDataServiceObject DataObject
        {
            get { return _dataObject; }
            set
            {
                // _dataObject is null when the value is not a CCureFenlemexLFExciter, but the
                // binding source still receives the raw value.
                _dataObject = value as LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexLFExciter;
                CCureFenlemexLFExciterBindingSource.DataSource = value;
            }
        }

        public string HelpNameSpace
        {
            // Relative path of the compiled help file; HelpKeyWord names the topic page opened
            // inside it.
            get { return "Help\\Fenlemex-Integration-Help.chm"; }
        }

        public string HelpKeyWord
        {
            get { return "FenlemexLFExciterEditorOverview.htm"; }
        }

        #endregion

        #region IClientComponentControlEvents implementation

        public void Canceled(object sender, EventArgs args)
        {
        }

        public void Saved(object sender, SaveObjectEventArgs args)
        {
        }

        /// <summary>
        /// Checks run in a fixed order and each failure sets Cancel and returns, so only the first
        /// problem is reported. For example, a bad address combined with a duplicate name shows
        /// only the address error.
        /// </summary>
        public void Saving(object sender, SaveObjectEventArgs args)
        {
            try
            {
                if (!_dataObject.Template) // if this is a template, we can skip this stuff since it is not
                // on a panel anywhere
                {
                    // Address and LFID are both checked with IsAddressValid and report the same
                    // InvalidAddress message.
                    if (!Validations.IsAddressValid(textBoxAddress.Text))
                    {
                        CCureFenlemexLFExciterErrorProvider.SetError(textBoxAddress, Resources.InvalidAddress);
                        args.CancelArgs.Cancel = true;
                        return;
                    }

                    if (!Validations.IsAddressValid(textBoxLFID.Text))
                    {
                        CCureFenlemexLFExciterErrorProvider.SetError(textBoxLFID, Resources.InvalidAddress);
                        args.CancelArgs.Cancel = true;
                        return;
                    }

                    // A failed trigger check switches to the Triggers tab so the user sees where
                    // the problem is.
                    if (!ValidateTriggers())
                    {
                        tabControlCCureFenlemexLFExciter.SelectedTab = tabPageTriggers;
                        args.CancelArgs.Cancel = true;
                        return;
                    }
                }
                else
                {
                    if (textBoxAddress.Text.Length == 0)
                    {
                        textBoxAddress.Text = "";
                    }

                    if (textBoxLFID.Text.Length == 0)
                    {
                        textBoxLFID.Text = "";
                    }
                }

                // The uniqueness checks run for templates too. Name has no text box on this
                // control, so its failure is shown in a message box rather than through the error
                // provider.
                if (!(Validations.IsPropertyUnique((DataServiceObject)DataObject, "Name")))
                {
                    MessageBox.Show(Resources.NameNotUnique, @"Error");
                    args.CancelArgs.Cancel = true;
                    return;
                }

                if (!(Validations.IsPropertyUnique((DataServiceObject)DataObject, "Address")))
                {
                    CCureFenlemexLFExciterErrorProvider.SetError(textBoxAddress, Resources.AddressNotUnique);
                    args.CancelArgs.Cancel = true;
                    return;
                }

                if (!(Validations.IsPropertyUnique((DataServiceObject)DataObject, "LFID")))
                {
                    // A duplicate LFID reuses the AddressNotUnique message.
                    CCureFenlemexLFExciterErrorProvider.SetError(textBoxLFID, Resources.AddressNotUnique);
                    args.CancelArgs.Cancel = true;
                    return;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, @"Error");
                // Any exception during the checks cancels the save as well as showing its message.
                args.CancelArgs.Cancel = true;
            }
        }

        #endregion

        #region ICommonTab implementation

        ICommonTab[] ISupportedCommonTabs.CommonTabs
        {
            // Returns a new StateImagesPage on every read.
            get { return new ICommonTab[] {new StateImagesPage() }; }
        }

        TabControl ISupportedCommonTabs.CrossfireControlTabControl
        {
            get { return tabControlCCureFenlemexLFExciter; }
        }

        #endregion

        #region Event Handling

        private void CCureFenlemexLFExciterEditControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Templates only lose the Triggers tab. Other objects get the trigger grid, and
                // the valid properties are set after LayoutTriggers because they need _triggers to
                // exist. If LayoutTriggers failed and _triggers is still null, the assignment
                // throws and the catch below shows the message.
                if (_dataObject.Template)
                {
                    LoadTemplateEditor();
                }
                else
                {
                    LayoutTriggers();
                    _triggerPropertyList = new List<string>
                    {
                        "TagDetected",
                        "ButtonState"
                    };
                    _triggers.ValidProperties = _triggerPropertyList;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, @"Error");
            }
        }

        private void LoadTemplateEditor()
        {
            try
            {
                // Removing the page hides trigger editing for templates; Saving also skips
                // ValidateTriggers for them.
                tabControlCCureFenlemexLFExciter.TabPages.Remove(tabPageTriggers);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, @"Error");
            }
        }

        #endregion

        #region Private methods

        private void LayoutTriggers()
        {
            try
            {
                // The null guard makes repeat calls do nothing, so the grid is added to
                // groupBoxTriggers only once.
                if (_triggers == null)
                {
                    _triggers = new ActionControl
                    {
                        Dock = DockStyle.Fill,
                        ActionFilterType = ActionFilterTypes.All,
                        EnablePropertyValueColumns = true,
                        EnableScheduleColumn = false,
                        Resettable = false
                    };

                    //filter out all actions, only allow ActivateEvent
                    _triggers.DataObject = DataObject;
                    // This call limits the grid to ActivateEvent actions. DataObject is assigned
                    // first so the grid works on this object's actions.
                    _triggers.AddActionConstraint(typeof(LanneDex.CrossFire.Client.Actions.ActivateEvent), true, null, new object[0], false);

                    groupBoxTriggers.Controls.Add(_triggers);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, @"Error");
            }
        }

        /// <summary>
        /// Walks the object's container and skips entries that are not action items or are marked
        /// for deletion. No entry can fail here, so the result is true unless the walk throws; in
        /// that case the message is shown and false makes Saving cancel.
        /// </summary>
        private bool ValidateTriggers()
        {
            try
            {
                foreach (var obj in _dataObject.Container)
                {
                    var actionItem = obj as IActionItem;

                    if ((actionItem == null) || (actionItem.MarkForDeletion))
                        continue;

                    var actObj = actionItem.ActionObject as LanneDex.CrossFire.Common.Actions.ActivateEvent;
                    
                    // Check if anything left to validate that doesn't already get validated on the client
                    // (currently not)
                }

                return true;
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message, @"Error");
            }
            // Reached only after an exception is caught above.
            return false;
        }

        #endregion
    }
}
