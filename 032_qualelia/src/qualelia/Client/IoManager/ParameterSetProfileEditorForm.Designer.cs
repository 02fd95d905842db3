namespace qualelia.Client.IoManager
{
    partial class ParameterSetProfileEditorForm
    {
        private System.ComponentModel.IContainer components = null;
        protected Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabSets;
        private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
        private Crownwood.DotNetMagic.Controls.TabPage tabDigital;

        /// <summary>
        /// Release the resources used
        /// </summary>
        /// <param name="disposing">
        /// If true managed resources should be disposed. Otherwise not.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterSetProfileEditorForm));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabSets = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabAnalog = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabDigital = new Crownwood.DotNetMagic.Controls.TabPage();
            this.panelSetsProfile.SuspendLayout();
            this.listPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            resources.ApplyResources(this.listBox1, "listBox1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabSets,
            this.tabAnalog,
            this.tabDigital});
            this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
            // 
            // tabSets
            // 
            this.tabSets.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabSets.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabSets.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabSets, "tabSets");
            this.tabSets.Name = "tabSets";
            this.tabSets.SelectBackColor = System.Drawing.Color.Empty;
            this.tabSets.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabSets.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // tabAnalog
            // 
            this.tabAnalog.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabAnalog, "tabAnalog");
            this.tabAnalog.Name = "tabAnalog";
            this.tabAnalog.SelectBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.Selected = false;
            this.tabAnalog.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // tabDigital
            // 
            this.tabDigital.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabDigital.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabDigital.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabDigital, "tabDigital");
            this.tabDigital.Name = "tabDigital";
            this.tabDigital.SelectBackColor = System.Drawing.Color.Empty;
            this.tabDigital.Selected = false;
            this.tabDigital.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabDigital.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // ParameterSetProfileEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ParameterSetProfileEditorForm";
            this.panelSetsProfile.ResumeLayout(false);
            this.listPanel.ResumeLayout(false);
            this.listPanel.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
