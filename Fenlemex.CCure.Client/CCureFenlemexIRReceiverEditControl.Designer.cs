namespace Fenlemex.CCure.Client
{
    partial class CCureFenlemexIRReceiverEditControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCureFenlemexIRReceiverEditControl));
            this.CCureFenlemexIRReceiverBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.CCureFenlemexIRReceiverErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.CCureFenlemexIRReceiverHelpProvider = new System.Windows.Forms.HelpProvider();
            this.textBoxAddress = new LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox();
            this.CCureFenlemexIRReceiverToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControlCCureFenlemexIRReceiver = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.labelAddress = new System.Windows.Forms.Label();
            this.tabPageTriggers = new System.Windows.Forms.TabPage();
            this.groupBoxTriggers = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexIRReceiverBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexIRReceiverErrorProvider)).BeginInit();
            this.tabControlCCureFenlemexIRReceiver.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.tabPageTriggers.SuspendLayout();
            this.SuspendLayout();
            // 
            // CCureFenlemexIRReceiverErrorProvider
            // 
            this.CCureFenlemexIRReceiverErrorProvider.ContainerControl = this;
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.CCureFenlemexIRReceiverBindingSource, "Address", true));
            resources.ApplyResources(this.textBoxAddress, "textBoxAddress");
            this.textBoxAddress.Name = "textBoxAddress";
            this.CCureFenlemexIRReceiverHelpProvider.SetShowHelp(this.textBoxAddress, ((bool)(resources.GetObject("textBoxAddress.ShowHelp"))));
            // 
            // tabControlCCureFenlemexIRReceiver
            // 
            this.tabControlCCureFenlemexIRReceiver.Controls.Add(this.tabPageGeneral);
            this.tabControlCCureFenlemexIRReceiver.Controls.Add(this.tabPageTriggers);
            resources.ApplyResources(this.tabControlCCureFenlemexIRReceiver, "tabControlCCureFenlemexIRReceiver");
            this.tabControlCCureFenlemexIRReceiver.Name = "tabControlCCureFenlemexIRReceiver";
            this.tabControlCCureFenlemexIRReceiver.SelectedIndex = 0;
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
            this.groupBoxGeneral.Controls.Add(this.labelAddress);
            this.groupBoxGeneral.Controls.Add(this.textBoxAddress);
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // labelAddress
            // 
            resources.ApplyResources(this.labelAddress, "labelAddress");
            this.labelAddress.Name = "labelAddress";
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
            // CCureFenlemexIRReceiverEditControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlCCureFenlemexIRReceiver);
            this.Name = "CCureFenlemexIRReceiverEditControl";
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexIRReceiverBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexIRReceiverErrorProvider)).EndInit();
            this.tabControlCCureFenlemexIRReceiver.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.tabPageTriggers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource CCureFenlemexIRReceiverBindingSource;
        private System.Windows.Forms.ErrorProvider CCureFenlemexIRReceiverErrorProvider;
        private System.Windows.Forms.HelpProvider CCureFenlemexIRReceiverHelpProvider;
        private System.Windows.Forms.ToolTip CCureFenlemexIRReceiverToolTip;
        private System.Windows.Forms.TabControl tabControlCCureFenlemexIRReceiver;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.TabPage tabPageTriggers;
        private System.Windows.Forms.GroupBox groupBoxTriggers;
        private System.Windows.Forms.Label labelAddress;
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox textBoxAddress;
    }
}
