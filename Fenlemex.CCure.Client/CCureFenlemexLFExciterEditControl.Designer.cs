namespace Fenlemex.CCure.Client
{
    partial class CCureFenlemexLFExciterEditControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCureFenlemexLFExciterEditControl));
            this.CCureFenlemexLFExciterBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.CCureFenlemexLFExciterErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.CCureFenlemexLFExciterHelpProvider = new System.Windows.Forms.HelpProvider();
            this.textBoxAddress = new LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox();
            this.textBoxLFID = new LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox();
            this.CCureFenlemexLFExciterToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControlCCureFenlemexLFExciter = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.labelLFID = new System.Windows.Forms.Label();
            this.labelAddress = new System.Windows.Forms.Label();
            this.tabPageTriggers = new System.Windows.Forms.TabPage();
            this.groupBoxTriggers = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize) (this.CCureFenlemexLFExciterBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.CCureFenlemexLFExciterErrorProvider)).BeginInit();
            this.tabControlCCureFenlemexLFExciter.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.tabPageTriggers.SuspendLayout();
            this.SuspendLayout();
            // 
            // CCureFenlemexLFExciterErrorProvider
            // 
            this.CCureFenlemexLFExciterErrorProvider.ContainerControl = this;
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.CCureFenlemexLFExciterBindingSource, "Address", true));
            resources.ApplyResources(this.textBoxAddress, "textBoxAddress");
            this.textBoxAddress.Name = "textBoxAddress";
            this.CCureFenlemexLFExciterHelpProvider.SetShowHelp(this.textBoxAddress, ((bool)(resources.GetObject("textBoxAddress.ShowHelp"))));
            // 
            // textBoxLFID
            // 
            this.textBoxLFID.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.CCureFenlemexLFExciterBindingSource, "LFID", true));
            resources.ApplyResources(this.textBoxLFID, "textBoxLFID");
            this.textBoxLFID.Name = "textBoxLFID";
            this.CCureFenlemexLFExciterHelpProvider.SetShowHelp(this.textBoxLFID, ((bool)(resources.GetObject("textBoxLFID.ShowHelp"))));
            // 
            // tabControlCCureFenlemexLFExciter
            // 
            this.tabControlCCureFenlemexLFExciter.Controls.Add(this.tabPageGeneral);
            this.tabControlCCureFenlemexLFExciter.Controls.Add(this.tabPageTriggers);
            resources.ApplyResources(this.tabControlCCureFenlemexLFExciter, "tabControlCCureFenlemexLFExciter");
            this.tabControlCCureFenlemexLFExciter.Name = "tabControlCCureFenlemexLFExciter";
            this.tabControlCCureFenlemexLFExciter.SelectedIndex = 0;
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
            this.groupBoxGeneral.Controls.Add(this.labelLFID);
            this.groupBoxGeneral.Controls.Add(this.textBoxLFID);
            this.groupBoxGeneral.Controls.Add(this.labelAddress);
            this.groupBoxGeneral.Controls.Add(this.textBoxAddress);
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // labelLFID
            // 
            resources.ApplyResources(this.labelLFID, "labelLFID");
            this.labelLFID.Name = "labelLFID";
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
            // CCureFenlemexLFExciterEditControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlCCureFenlemexLFExciter);
            this.Name = "CCureFenlemexLFExciterEditControl";

            ((System.ComponentModel.ISupportInitialize) (this.CCureFenlemexLFExciterBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.CCureFenlemexLFExciterErrorProvider)).EndInit();
            this.tabControlCCureFenlemexLFExciter.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.tabPageTriggers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource CCureFenlemexLFExciterBindingSource;
        private System.Windows.Forms.ErrorProvider CCureFenlemexLFExciterErrorProvider;
        private System.Windows.Forms.HelpProvider CCureFenlemexLFExciterHelpProvider;
        private System.Windows.Forms.ToolTip CCureFenlemexLFExciterToolTip;
        private System.Windows.Forms.TabControl tabControlCCureFenlemexLFExciter;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.TabPage tabPageTriggers;
        private System.Windows.Forms.GroupBox groupBoxTriggers;
        private System.Windows.Forms.Label labelAddress;
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox textBoxAddress;
        private System.Windows.Forms.Label labelLFID;
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox textBoxLFID;
    }
}
