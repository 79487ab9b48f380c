namespace Fenlemex.CCure.Client
{
    partial class CCureFenlemexTagEditControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CCureFenlemexTagEditControl));
            this.CCureFenlemexTagBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.CCureFenlemexTagErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.CCureFenlemexTagHelpProvider = new System.Windows.Forms.HelpProvider();
            this.textTagID = new LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox();
            this.CCureFenlemexTagToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControlCCureFenlemexTag = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.labelTagID = new System.Windows.Forms.Label();
            this.tabPageTriggers = new System.Windows.Forms.TabPage();
            this.groupBoxTriggers = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexTagBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexTagErrorProvider)).BeginInit();
            this.tabControlCCureFenlemexTag.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBoxGeneral.SuspendLayout();
            this.tabPageTriggers.SuspendLayout();
            this.SuspendLayout();
            // 
            // CCureFenlemexTagErrorProvider
            // 
            this.CCureFenlemexTagErrorProvider.ContainerControl = this;
            // 
            // textTagID
            // 
            this.textTagID.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.CCureFenlemexTagBindingSource, "TagID", true));
            resources.ApplyResources(this.textTagID, "textTagID");
            this.textTagID.Name = "textTagID";
            this.CCureFenlemexTagHelpProvider.SetShowHelp(this.textTagID, ((bool)(resources.GetObject("textTagID.ShowHelp"))));
            // 
            // tabControlCCureFenlemexTag
            // 
            this.tabControlCCureFenlemexTag.Controls.Add(this.tabPageGeneral);
            this.tabControlCCureFenlemexTag.Controls.Add(this.tabPageTriggers);
            resources.ApplyResources(this.tabControlCCureFenlemexTag, "tabControlCCureFenlemexTag");
            this.tabControlCCureFenlemexTag.Name = "tabControlCCureFenlemexTag";
            this.tabControlCCureFenlemexTag.SelectedIndex = 0;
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
            this.groupBoxGeneral.Controls.Add(this.labelTagID);
            this.groupBoxGeneral.Controls.Add(this.textTagID);
            resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
            this.groupBoxGeneral.Name = "groupBoxGeneral";
            this.groupBoxGeneral.TabStop = false;
            // 
            // labelTagID
            // 
            resources.ApplyResources(this.labelTagID, "labelTagID");
            this.labelTagID.Name = "labelTagID";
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
            // CCureFenlemexTagEditControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlCCureFenlemexTag);
            this.Name = "CCureFenlemexTagEditControl";
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexTagBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CCureFenlemexTagErrorProvider)).EndInit();
            this.tabControlCCureFenlemexTag.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.groupBoxGeneral.ResumeLayout(false);
            this.groupBoxGeneral.PerformLayout();
            this.tabPageTriggers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource CCureFenlemexTagBindingSource;
        private System.Windows.Forms.ErrorProvider CCureFenlemexTagErrorProvider;
        private System.Windows.Forms.HelpProvider CCureFenlemexTagHelpProvider;
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.ActionControl _triggers;
        private System.Collections.Generic.List<string> _triggerPropertyList;
        private System.Windows.Forms.ToolTip CCureFenlemexTagToolTip;
        private System.Windows.Forms.TabControl tabControlCCureFenlemexTag;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.GroupBox groupBoxGeneral;
        private System.Windows.Forms.TabPage tabPageTriggers;
        private System.Windows.Forms.GroupBox groupBoxTriggers;
        private System.Windows.Forms.Label labelTagID;
        private LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary.TextBox textTagID;



    }
}
