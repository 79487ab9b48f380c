/*
 * A WinForms editor page for one CCureFenlemexELC object, built from designer-created tabs whose
 * text boxes bind through one BindingSource. The host must set DataObject before the control
 * loads, because the Load handler and Saving both read the typed _dataObject without checking it
 * for null. On Load, a template loses the Triggers and Status tabs, while a device gets a trigger
 * grid built once, limited to the ButtonState property, and loses only the Status tab. The port
 * box falls back to a default value while it is edited. Saving runs its checks in a fixed order
 * and cancels the save at the first one that fails.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Client.Core;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Common.Core;
using LanneDex.CrossFire.Common.Actions;
using LanneDex.CrossFire.Common.ObjectDefinitions;
using LanneDex.NextGen.Common.Definitions;
using LanneDex.NextGen.Fenlemex.Common.Objects;

namespace Fenlemex.CCure.Client
{
    /// <summary>
    /// Editor page for one CCureFenlemexELC. Templates see only the General tab and common tabs,
    /// while devices also get the Triggers tab. Saving checks the fields before the object is
    /// stored.
    /// </summary>
    public class CCureFenlemexELCEditControl : UserControl, IClientComponentControlBuilder, IClientComponentControlEvents, ISupportedCommonTabs
    {
        #region Private Data

        /// <summary>
        /// Fallback port, restored in three places: TextChanged when the text does not parse, Leave
        /// when the box is empty, and Saving for an empty template port.
        /// </summary>
        private const Int32 DEFAULT_PORTNUMBER_VALUE = 7777;
        /// <summary>
        /// Typed copy of whatever the DataObject setter receives; the as-cast leaves it null for
        /// any other type, and Load and Saving both dereference it.
        /// </summary>
        private CCureFenlemexELC _dataObject;
        /// <summary>
        /// Created lazily by LayoutTriggers for devices only, so it stays null while a template is
        /// edited.
        /// </summary>
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.ActionControl _triggers;
        /// <summary>
        /// Property names handed to the trigger grid as ValidProperties; Load fills it with the
        /// single entry ButtonState.
        /// </summary>
        private List<String> _triggerPropertyList;

        #endregion

        #region Designer Data

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.BindingSource CCureFenlemexELCBindingSource;
        private System.Windows.Forms.ErrorProvider CCureFenlemexELCErrorProvider;
        private System.Windows.Forms.HelpProvider CCureFenlemexELCHelpProvider;
        private System.Windows.Forms.ToolTip CCureFenlemexELCToolTip;
        private System.Windows.Forms.TabControl tabControlCCureFenlemexELC;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.TabPage tabPageTriggers;
        private System.Windows.Forms.GroupBox groupBoxTriggers;
        private System.Windows.Forms.Label labelCommTimeOut;
        private System.Windows.Forms.Label labelMACAddress;
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox textBoxMACAddress;
        private System.Windows.Forms.TabPage tabPageStatus;
        private System.Windows.Forms.GroupBox groupBoxStatus;
        private System.Windows.Forms.Label labelCommunicationStatus;
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox textBoxCommunicationStatus;
        private System.Windows.Forms.Label labelPortNumber;
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox textBoxPortNumber;
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox textBoxCommTimeOut;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Returning at design time skips hooking Load, so the designer never runs Load logic that
        /// needs a data object; any failure shows a message box instead of escaping the
        /// constructor.
        /// </summary>
        public CCureFenlemexELCEditControl()
        {
            try
            {
                InitializeComponent();

                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                { return; }

                this.Load += new System.EventHandler(CCureFenlemexELCEditControl_Load);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs after the host has assigned DataObject; the template flag decides which tabs stay
        /// and whether the trigger grid is built at all.
        /// </summary>
        private void CCureFenlemexELCEditControl_Load(Object sender, EventArgs e)
        {
            try
            {
                //when editing an ELC template, some pages are not needed
                if (_dataObject.Template == true)
                {
                    LoadTemplateEditor();
                }
                else
                {
                    LayoutTriggers();
                    _triggerPropertyList = new List<String>();
                    _triggerPropertyList.Add("ButtonState");
                    // Must follow LayoutTriggers, which creates _triggers; calling it earlier
                    // would throw on a null grid.
                    _triggers.ValidProperties = _triggerPropertyList;

                    // Copied once as plain text rather than bound, so later changes to the status
                    // are not reflected in this box.
                    textBoxCommunicationStatus.Text = System.Convert.ToString(_dataObject.CommunicationStatus);
                    // The Status tab is removed for devices as well, so neither branch leaves it
                    // in the tab control.
                    tabControlCCureFenlemexELC.TabPages.Remove(this.tabPageStatus);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Port # 7777 should be the default
        /// but let's allow user to erase and/or change it.
        /// Should the port not be given it will be put back to 7777.
        /// </summary>
        private void textBoxPortNumber_TextChanged(object sender, EventArgs e)
        {
            // Whenever the text is non-empty and not a valid Int32, the whole entry is replaced,
            // not just the last keystroke. For example, "77a" fails to parse and becomes "7777",
            // and "99999999999" overflows Int32 and also becomes "7777". Setting Text here raises
            // TextChanged again, but "7777" parses, so the handler does not loop. Empty text is
            // skipped so the user can clear the box.
            if (string.IsNullOrEmpty(textBoxPortNumber.Text) == false)
            {
                try
                {
                    Int32.Parse(textBoxPortNumber.Text);
                }
                catch (Exception)
                {
                    textBoxPortNumber.Text = DEFAULT_PORTNUMBER_VALUE.ToString();
                }
            }
        }

        /// <summary>
        /// Covers the empty case that TextChanged skips, so leaving a cleared box puts back 7777.
        /// </summary>
        private void textBoxPortNumber_Leave(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxPortNumber.Text) == true)
            {
                textBoxPortNumber.Text = DEFAULT_PORTNUMBER_VALUE.ToString();
            }
        }


        /// <summary>
        /// Templates keep only the General tab and the common tabs, so both device-only pages are
        /// dropped here.
        /// </summary>
        private void LoadTemplateEditor()
        {
            try
            {
                tabControlCCureFenlemexELC.TabPages.Remove(tabPageTriggers);
                tabControlCCureFenlemexELC.TabPages.Remove(tabPageStatus);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        /// <summary>
        /// The null guard keeps a second Load from adding another grid. The grid receives
        /// DataObject, so it must run after the setter. It allows all action types, shows
        /// property-value columns, hides the schedule column and adds an ActivateEvent constraint.
        /// </summary>
        private void LayoutTriggers()
        {
            try
            {
                if (_triggers == null)
                {
                    _triggers = new LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.ActionControl();
                    _triggers.Dock = DockStyle.Fill;
                    _triggers.ActionFilterType = ActionFilterTypes.AllActions;
                    _triggers.EnablePropertyValueColumns = true;
                    _triggers.EnableScheduleColumn = false;
                    _triggers.Resettable = false;
                    _triggers.DataObject = DataObject;
                    _triggers.AddActionConstraint(typeof(LanneDex.CrossFire.Client.Actions.ActivateEvent), true, null, new Object[0], false);
                    groupBoxTriggers.Controls.Add(_triggers);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Visits each item in the object's Container, skipping those that are not IActionItem or
        /// are marked for deletion. It returns false only when the walk throws, after showing the
        /// message.
        /// </summary>
        private Boolean ValidateTriggers()
        {
            try
            {
                foreach (Object obj in _dataObject.Container)
                {
                    IActionItem actionItem = obj as IActionItem;
                    if (actionItem != null
                        && actionItem.MarkForDeletion == false)
                    {
                        ActivateEvent actEvent = actionItem.ActionObject as ActivateEvent;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
                return false;
            }
        }

        #endregion

        #region IClientComponentControlBuilder Members

        /// <summary>
        /// Builds a new behavior object on each read, with partitioning enabled.
        /// </summary>
        public ClientComponentFormBehavior Behavior
        {
            get
            {
                ClientComponentFormBehavior retBehavior = new ClientComponentFormBehavior();

                retBehavior.PartitionEnabled = true;

                return retBehavior;
            }
        }

        public BindingSource ComponentBindingSource
        {
            get
            {
                return this.CCureFenlemexELCBindingSource;
            }
        }

        public System.Windows.Forms.ErrorProvider ComponentErrorProvider
        {
            get
            {
                return this.CCureFenlemexELCErrorProvider;
            }
        }

        public System.Windows.Forms.HelpProvider ComponentHelpProvider
        {
            get
            {
                return this.CCureFenlemexELCHelpProvider;
            }
        }

        public System.Windows.Forms.ToolTip ComponentToolTip
        {
            get
            {
                return this.CCureFenlemexELCToolTip;
            }
        }

        /// <summary>
        /// The raw value goes to the BindingSource even when the as-cast gives null, and that
        /// source drives the MAC address, port and timeout boxes.
        /// </summary>
        public IDataServiceObject DataObject
        {
            get
            {
                return _dataObject;
            }
            set
            {
                _dataObject = value as CCureFenlemexELC;
                this.CCureFenlemexELCBindingSource.DataSource = value;
            }
        }

        public String HelpNameSpace
        {
            get
            {
                return @"Help\Fenlemex-Integration-Help.chm";
            }
        }

        public String HelpKeyWord
        {
            get { return "FenlemexELCEditorOverview.htm"; }
        }

        // Validation Stub.
        public void Canceled(Object sender, EventArgs args)
        {
        }

        // Validation Stub.
        public void Saved(Object sender, SaveObjectEventArgs args)
        {
        }

        /*** VALIDATION HERE *************************************************************/
        public void Saving(Object sender, SaveObjectEventArgs args)
        {
            // Any exception in the checks below shows its message and cancels the save, so a
            // failed check never lets the object be stored.
            try
            {
                //validate data object fields
                if (_dataObject.Template == false)
                {
                    /*Port must be only digits. TextChanged event on the PortNumber textbox does it*/

                    if (BRAVEBEX.Enterprise.Fenlemex.Common.Objects.Validations.IsMACValid(this.textBoxMACAddress.Text) == false)
                    {
                        // Each failed field check marks its own box through the error provider,
                        // cancels, and returns, so at most one field error is reported per save
                        // attempt.
                        CCureFenlemexELCErrorProvider.SetError(this.textBoxMACAddress, Properties.Resources.InvalidMac);
                        args.CancelArgs.Cancel = true;
                        return;
                    }
                    if (BRAVEBEX.Enterprise.Fenlemex.Common.Objects.Validations.IsPortNumberValid(this.textBoxPortNumber.Text) == false)
                    {
                        CCureFenlemexELCErrorProvider.SetError(this.textBoxPortNumber, Properties.Resources.InvalidPortNumber);
                        args.CancelArgs.Cancel = true;
                        return;
                    }
                    if (BRAVEBEX.Enterprise.Fenlemex.Common.Objects.Validations.IsTimeValid(this.textBoxCommTimeOut.Text) == false)
                    {
                        CCureFenlemexELCErrorProvider.SetError(this.textBoxCommTimeOut, Properties.Resources.InvalidTime);
                        args.CancelArgs.Cancel = true;
                        return;
                    }
                    // A failure switches to the Triggers tab; for templates this check never runs,
                    // since the tab was removed in LoadTemplateEditor.
                    if (ValidateTriggers() == false)
                    {
                        //To show where error is
                        tabControlCCureFenlemexELC.SelectedTab = tabPageTriggers;
                        args.CancelArgs.Cancel = true;
                        return;
                    }
                }
                else //Template, return empty string rather than NULL to display proper device type in results list
                {
                    if (this.textBoxMACAddress.Text.Length == 0)
                    {
                        this.textBoxMACAddress.Text = "";
                    }
                    if (this.textBoxPortNumber.Text.Length == 0)
                    {
                        // A template saved with an empty port gets the same 7777 default a device
                        // gets on Leave, and an empty timeout becomes "0".
                        this.textBoxPortNumber.Text = DEFAULT_PORTNUMBER_VALUE.ToString();
                    }
                    if (this.textBoxCommTimeOut.Text.Length == 0)
                    {
                        this.textBoxCommTimeOut.Text = "0";
                    }
                }

                // Both uniqueness checks run for templates and devices alike; a duplicate Name
                // appears in a message box because this page has no Name box to mark, while a
                // duplicate MACAddress is marked on its text box.
                if (BRAVEBEX.Enterprise.Fenlemex.Common.Objects.Validations.IsPropertyUnique(((DataServiceObject)this.DataObject), "Name") == false)
                {
                    MessageBox.Show(Properties.Resources.NameNotUnique, "Error");
                    args.CancelArgs.Cancel = true;
                    return;
                }
                if (BRAVEBEX.Enterprise.Fenlemex.Common.Objects.Validations.IsPropertyUnique(((DataServiceObject)this.DataObject), "MACAddress") == false)
                {
                    CCureFenlemexELCErrorProvider.SetError(this.textBoxMACAddress, Properties.Resources.AddressNotUnique);
                    args.CancelArgs.Cancel = true;
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
                args.CancelArgs.Cancel = true;
            }
        }

        #endregion

        #region IClearanceCodeComponent Members

        /// <summary>
        /// Returns a new single-entry array on each read, holding only the state images page.
        /// </summary>
        ICommonTab[] ISupportedCommonTabs.CommonTabs
        {
            get
            {
                ICommonTab[] tabs = new ICommonTab[1];

                tabs[0] = new LanneDex.CrossFire.Client.ClientComponentsFramework.StateImagesPage();

                return tabs;
            }
        }

        /// <summary>
        /// Hands out the same tab control whose pages Load trims.
        /// </summary>
        TabControl ISupportedCommonTabs.CrossfireControlTabControl
        {
            get
            {
                return this.tabControlCCureFenlemexELC;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Binds MACAddress, PortNumber and CommTimeOut with formatting enabled and hooks the port
        /// handlers. The communication status box stays unbound and read-only. All three tabs are
        /// added here; Load removes the ones not wanted.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCureFenlemexELCEditControl));
            this.CCureFenlemexELCBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.CCureFenlemexELCErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.CCureFenlemexELCHelpProvider = new System.Windows.Forms.HelpProvider();
            this.textBoxMACAddress = new LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox();
            this.textBoxCommunicationStatus = new LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox();
            this.textBoxPortNumber = new LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox();
            this.textBoxCommTimeOut = new LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox();
            this.CCureFenlemexELCToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControlCCureFenlemexELC = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.labelPortNumber = new System.Windows.Forms.Label();
            this.labelCommTimeOut = new System.Windows.Forms.Label();
            this.labelMACAddress = new System.Windows.Forms.Label();
            this.tabPageTriggers = new System.Windows.Forms.TabPage();
            this.groupBoxTriggers = new System.Windows.Forms.GroupBox();
            this.tabPageStatus = new System.Windows.Forms.TabPage();
            this.groupBoxStatus = new System.Windows.Forms.GroupBox();
            this.labelCommunicationStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexELCBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexELCErrorProvider)).BeginInit();
            this.tabControlCCureFenlemexELC.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.tabPageTriggers.SuspendLayout();
            this.tabPageStatus.SuspendLayout();
            this.groupBoxStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // CCureFenlemexELCErrorProvider
            // 
            this.CCureFenlemexELCErrorProvider.ContainerControl = this;
            // 
            // textBoxMACAddress
            // 
            this.textBoxMACAddress.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.CCureFenlemexELCBindingSource, "MACAddress", true));
            resources.ApplyResources(this.textBoxMACAddress, "textBoxMACAddress");
            this.textBoxMACAddress.Name = "textBoxMACAddress";
            this.CCureFenlemexELCHelpProvider.SetShowHelp(this.textBoxMACAddress, ((bool)(resources.GetObject("textBoxMACAddress.ShowHelp"))));
            // 
            // textBoxCommunicationStatus
            // 
            resources.ApplyResources(this.textBoxCommunicationStatus, "textBoxCommunicationStatus");
            this.textBoxCommunicationStatus.Name = "textBoxCommunicationStatus";
            this.textBoxCommunicationStatus.ReadOnly = true;
            this.CCureFenlemexELCHelpProvider.SetShowHelp(this.textBoxCommunicationStatus, ((bool)(resources.GetObject("textBoxCommunicationStatus.ShowHelp"))));
            // 
            // textBoxPortNumber
            // 
            this.textBoxPortNumber.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.CCureFenlemexELCBindingSource, "PortNumber", true));
            resources.ApplyResources(this.textBoxPortNumber, "textBoxPortNumber");
            this.textBoxPortNumber.Name = "textBoxPortNumber";
            this.CCureFenlemexELCHelpProvider.SetShowHelp(this.textBoxPortNumber, ((bool)(resources.GetObject("textBoxPortNumber.ShowHelp"))));
            this.textBoxPortNumber.TextChanged += new System.EventHandler(this.textBoxPortNumber_TextChanged);
            this.textBoxPortNumber.Leave += new System.EventHandler(this.textBoxPortNumber_Leave);
            // 
            // textBoxCommTimeOut
            // 
            this.textBoxCommTimeOut.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.CCureFenlemexELCBindingSource, "CommTimeOut", true));
            resources.ApplyResources(this.textBoxCommTimeOut, "textBoxCommTimeOut");
            this.textBoxCommTimeOut.Name = "textBoxCommTimeOut";
            this.CCureFenlemexELCHelpProvider.SetShowHelp(this.textBoxCommTimeOut, ((bool)(resources.GetObject("textBoxCommTimeOut.ShowHelp"))));
            // 
            // tabControlCCureFenlemexELC
            // 
            this.tabControlCCureFenlemexELC.Controls.Add(this.tabPageGeneral);
            this.tabControlCCureFenlemexELC.Controls.Add(this.tabPageTriggers);
            this.tabControlCCureFenlemexELC.Controls.Add(this.tabPageStatus);
            resources.ApplyResources(this.tabControlCCureFenlemexELC, "tabControlCCureFenlemexELC");
            this.tabControlCCureFenlemexELC.Name = "tabControlCCureFenlemexELC";
            this.tabControlCCureFenlemexELC.SelectedIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.groupBoxGeneral);
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // groupBoxGeneral
            // 
            this.groupBoxGeneral.Controls.Add(this.labelPortNumber);
            this.groupBoxGeneral.Controls.Add(this.textBoxPortNumber);
            this.groupBoxGeneral.Controls.Add(this.labelCommTimeOut);
            this.groupBoxGeneral.Controls.Add(this.labelMACAddress);
            this.groupBoxGeneral.Controls.Add(this.textBoxCommTimeOut);
            this.groupBoxGeneral.Controls.Add(this.textBoxMACAddress);
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // labelPortNumber
            // 
            resources.ApplyResources(this.labelPortNumber, "labelPortNumber");
            this.labelPortNumber.Name = "labelPortNumber";
            // 
            // labelCommTimeOut
            // 
            resources.ApplyResources(this.labelCommTimeOut, "labelCommTimeOut");
            this.labelCommTimeOut.Name = "labelCommTimeOut";
            // 
            // labelMACAddress
            // 
            resources.ApplyResources(this.labelMACAddress, "labelMACAddress");
            this.labelMACAddress.Name = "labelMACAddress";
            // 
            // tabPageTriggers
            // 
            this.tabPageTriggers.Controls.Add(this.groupBoxTriggers);
            resources.ApplyResources(this.tabPageTriggers, "tabPageTriggers");
            this.tabPageTriggers.Name = "tabPageTriggers";
            this.tabPageTriggers.UseVisualStyleBackColor = true;
            // 
            // groupBoxTriggers
            // 
            resources.ApplyResources(this.groupBoxTriggers, "groupBoxTriggers");
            this.groupBoxTriggers.Name = "groupBoxTriggers";
            this.groupBoxTriggers.TabStop = false;
            // 
            // tabPageStatus
            // 
            this.tabPageStatus.Controls.Add(this.groupBoxStatus);
            resources.ApplyResources(this.tabPageStatus, "tabPageStatus");
            this.tabPageStatus.Name = "tabPageStatus";
            this.tabPageStatus.UseVisualStyleBackColor = true;
            // 
            // groupBoxStatus
            // 
            this.groupBoxStatus.Controls.Add(this.labelCommunicationStatus);
            this.groupBoxStatus.Controls.Add(this.textBoxCommunicationStatus);
            resources.ApplyResources(this.groupBoxStatus, "groupBoxStatus");
            this.groupBoxStatus.Name = "groupBoxStatus";
            this.groupBoxStatus.TabStop = false;
            // 
            // labelCommunicationStatus
            // 
            resources.ApplyResources(this.labelCommunicationStatus, "labelCommunicationStatus");
            this.labelCommunicationStatus.Name = "labelCommunicationStatus";
            // 
            // CCureFenlemexELCEditControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlCCureFenlemexELC);
            this.Name = "CCureFenlemexELCEditControl";
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexELCBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexELCErrorProvider)).EndInit();
            this.tabControlCCureFenlemexELC.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.tabPageTriggers.ResumeLayout(false);
            this.tabPageStatus.ResumeLayout(false);
            this.groupBoxStatus.ResumeLayout(false);
            this.groupBoxStatus.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
