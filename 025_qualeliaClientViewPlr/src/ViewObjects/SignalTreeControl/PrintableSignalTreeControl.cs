/*
 * Hosts two caller-supplied controls as the pages of a two-tab Crownwood tab control, a signals
 * page and a search page, each given its own icon. The constructor runs the designer setup first
 * and then Init, so the image list and tab pages exist before Init touches them. The designer
 * leaves the search tab selected, so the signals tab is shown only once InitSignalsTab has run.
 * InitSearchTab fills its page without changing the selection.
 */
using Crownwood.DotNetMagic.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace qualelia.Client.View.Plr.ViewObjects.SignalTreeControl
{
    internal class PrintableSignalTreeControl : UserControl
    {
        private ImageList imageList;
        private Crownwood.DotNetMagic.Controls.TabControl tabControl;
        private Crownwood.DotNetMagic.Controls.TabPage tabSignals;
        private Crownwood.DotNetMagic.Controls.TabPage tabSearch;
        private IContainer components;

        public PrintableSignalTreeControl()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            Width = 200;
            Height = 300;

            // Each resize copies this control's width and height onto the tab control, so the tabs
            // always cover the whole control.
            Resize += OnResize;

            // AddStrip cuts the bitmap into consecutive images of the list's image size; the first
            // image goes to the signals tab (index 0) and the second to the search tab (index 1).
            imageList.Images.AddStrip(Properties.Resources.Signals_Searchtree);
            tabSignals.ImageIndex = 0;
            tabSearch.ImageIndex = 1;
        }

        public void InitSignalsTab(Control control)
        {
            control.Dock = DockStyle.Fill;
            tabSignals.Control = control;
            // Selecting here overrides the designer's SelectedIndex of 1, which would otherwise
            // leave the search page in front.
            tabControl.SelectedTab = tabSignals;
        }

        public void InitSearchTab(Control control)
        {
            control.Dock = DockStyle.Fill;
            tabSearch.Control = control;
        }

        private void OnResize(object sender, EventArgs e)
        {
            tabControl.Width = Width;
            tabControl.Height = Height;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintableSignalTreeControl));
            this.imageList = new System.Windows.Forms.ImageList();
            this.tabControl = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabSignals = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabSearch = new Crownwood.DotNetMagic.Controls.TabPage();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tabControl.BoldSelectedPage = true;
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.MediaPlayerDockSides = false;
            this.tabControl.Name = "tabControl";
            this.tabControl.OfficeDockSides = false;
            this.tabControl.SelectedIndex = 1;
            this.tabControl.ShowDropSelect = false;
            this.tabControl.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
            this.tabControl.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabSignals,
            this.tabSearch});
            this.tabControl.TextInactiveColor = System.Drawing.SystemColors.ControlText;
            this.tabControl.TextTips = true;
            this.tabControl.ImageList = this.imageList;
            // 
            // tabSignals
            // 
            this.tabSignals.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabSignals.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabSignals.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabSignals, "tabSignals");
            this.tabSignals.Name = "tabSignals";
            this.tabSignals.SelectBackColor = System.Drawing.Color.Empty;
            this.tabSignals.Selected = false;
            this.tabSignals.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabSignals.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // tabSearch
            // 
            this.tabSearch.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabSearch.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabSearch.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabSearch, "tabSearch");
            this.tabSearch.Name = "tabSearch";
            this.tabSearch.SelectBackColor = System.Drawing.Color.Empty;
            this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // PrintableSignalTreeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tabControl);
            this.Name = "PrintableSignalTreeControl";
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;

        }



        #endregion Component Designer generated code
    }
}
