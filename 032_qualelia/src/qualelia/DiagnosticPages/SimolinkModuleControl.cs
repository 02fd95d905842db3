/*
 * Adds a panel with two links to the general tab of a generic module diagnostic page. "Upload"
 * opens a modal dialog for choosing node types, built from the current configuration page. "Show
 * all" toggles whether links are shown even when that page is not selected, then refreshes the
 * diagnostics and switches to the analog tab. The toggle link is visible only when the first two
 * entries of the page's Links have different ioch values; this is checked again on module change
 * and on layout.
 */
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;

namespace qualelia.DiagnosticPages
{
    internal class SimolinkModuleControl: GenericModuleControl
    {
        private SimolinkNodesControl driverPage;
        private LinkLabel linkShowAll;
        private LinkLabel linkUpload;

        private System.ComponentModel.IContainer components;

        private bool showAllLinks;

        /// <summary>
        /// Default c'tor.
        /// </summary>
        public SimolinkModuleControl()
        {
            InitializeComponent();

            showAllLinks = false;
            linkShowAll.Text = IOManager.TranslateText("ShowAllLinks");
            // The link area is recomputed from the translated text, because its length differs per
            // language.
            linkShowAll.LinkArea = new System.Windows.Forms.LinkArea(0, linkShowAll.Text.Length);
            // This trims the designer's area of 11 characters to the real text length, so "Upload"
            // gives LinkArea(0, 6).
            linkUpload.LinkArea  =  new System.Windows.Forms.LinkArea(0, linkUpload.Text.Length);
            BalanceDynamicAreaHeight(120);
        }

        /// <summary>
        /// Bereinigt alle verwendeten Ressourcen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        private void InitializeComponent()
        {
            this.driverPage = new SimolinkNodesControl();
            this.linkShowAll = new System.Windows.Forms.LinkLabel();
            this.linkUpload = new System.Windows.Forms.LinkLabel();
            this.tp_main.SuspendLayout();
            this.tpdg_general.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).BeginInit();
            this.tpdg_analogInputs.SuspendLayout();
            this.tpdg_digitalInputs.SuspendLayout();
            this.driverPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tp_main
            // 
            this.tp_main.Controls.SetChildIndex(this.tpdg_general, 0);
            // 
            // tpdg_general
            // 
            this.tpdg_general.Controls.Add(this.driverPage);
            this.tpdg_general.Title = "Allgemein";
            this.tpdg_general.Controls.SetChildIndex(this.panelEverything, 0);
            this.tpdg_general.Controls.SetChildIndex(this.propertyGrid, 0);
            this.tpdg_general.Controls.SetChildIndex(this.driverPage, 0);
            // 
            // propertyGrid
            // 
            this.panelEverything.Size = new System.Drawing.Size(338, 473);
            this.propertyGrid.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            this.propertyGrid.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // tpdg_analogInputs
            // 
            this.tpdg_analogInputs.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
            this.tpdg_analogInputs.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
            this.tpdg_analogInputs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tpdg_analogInputs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tpdg_analogInputs.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tpdg_analogInputs.Title = "Analogique";
            // 
            // tpdg_digitalInputs
            // 
            this.tpdg_digitalInputs.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
            this.tpdg_digitalInputs.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
            this.tpdg_digitalInputs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tpdg_digitalInputs.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tpdg_digitalInputs.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tpdg_digitalInputs.Title = "Binaire";
            // 
            // driverPage
            // 
            this.driverPage.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
            this.driverPage.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
            this.driverPage.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.driverPage.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.driverPage.Controls.Add(this.linkShowAll);
            this.driverPage.Controls.Add(this.linkUpload);
            this.driverPage.Location = new System.Drawing.Point(16, 483);
            this.driverPage.Name = "addPanel";
            this.driverPage.Size = new System.Drawing.Size(338, 29);
            this.driverPage.TabIndex = 4;
            // 
            // linkShowAll
            // 
            this.linkShowAll.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
            this.linkShowAll.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
            this.linkShowAll.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkShowAll.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkShowAll.Location = new System.Drawing.Point(138, 8);
            this.linkShowAll.Name = "linkShowAll";
            this.linkShowAll.Size = new System.Drawing.Size(184, 17);
            this.linkShowAll.TabIndex = 1;
            this.linkShowAll.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkShowAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkShowAll_LinkClicked);
            // 
            // linkUpload
            // 
            this.linkUpload.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
            this.linkUpload.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
            this.linkUpload.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkUpload.LinkArea = new System.Windows.Forms.LinkArea(0, 11);
            this.linkUpload.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkUpload.Location = new System.Drawing.Point(14, 8);
            this.linkUpload.Name = "linkUpload";
            this.linkUpload.Size = new System.Drawing.Size(82, 17);
            this.linkUpload.TabIndex = 0;
            this.linkUpload.TabStop = true;
            this.linkUpload.Text = "Upload";
            this.linkUpload.UseCompatibleTextRendering = true;
            this.linkUpload.VisitedLinkColor = System.Drawing.Color.Blue;
            this.linkUpload.Click += new System.EventHandler(this.linkUpload_Click);
            // 
            // SimolinkModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "SimolinkModuleControl";
            this.tp_main.ResumeLayout(false);
            this.tpdg_general.ResumeLayout(false);
            this.tpdg_general.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).EndInit();
            this.tpdg_analogInputs.ResumeLayout(false);
            this.tpdg_digitalInputs.ResumeLayout(false);
            this.driverPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Gives the user a chance of choosing SIMOLINK node types to upload nodes from
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void linkUpload_Click(object sender, System.EventArgs e) 
      {

            // The using block disposes the dialog after the modal ShowDialog call returns.
            using (SimolinkNodesTypesForm simolinkNodesTypesDlg 
                       = new SimolinkNodesTypesForm(IoConfigPage))
            {
                simolinkNodesTypesDlg.ShowDialog(this);
            }
      }

        private void linkShowAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showAllLinks = !showAllLinks;
            // After toggling, the text offers the opposite action, and the link area is resized to
            // fit the new text.
            linkShowAll.Text = IOManager.TranslateText(showAllLinks ? "HideUnmappedLinks" : "ShowAllLinks");
            linkShowAll.LinkArea = new System.Windows.Forms.LinkArea(0, linkShowAll.Text.Length);
            // show the right tab
            RefreshDiag();
            tp_main.SelectedTab = tpdg_analogInputs;
        }

        public override void DoSetModule(object module, object gs)
        {
            IoConfiguration.ConfigPageModule oldPage = IoConfigPage;
            base.DoSetModule(module, gs);

            // Visibility is recomputed only when the base call has switched to a different
            // configuration page. It needs Links to hold at least two entries.
            if (oldPage != IoConfigPage)
            {
                linkShowAll.Visible = !(IoConfigPage.Links[0].ioch == IoConfigPage.Links[1].ioch);
            }
        }

        internal override void RefreshDiag()
        {
            // Links are shown when the configuration page is selected, or when the user has chosen
            // to show all.
            bool showLinks = IoConfigPage.IsSelected || showAllLinks;
            base.RefreshDiag(showLinks);
        }

        protected override void ShowLayout(IoConfiguration.OrganizeStyle organizeStyle, GroupingType grouping, GroupingType sortType)
        {
            base.ShowLayout (organizeStyle, grouping, sortType);

            linkShowAll.Visible = !(IoConfigPage.Links[0].ioch == IoConfigPage.Links[1].ioch);
        }
    }
}
