/*
 * Puts two signal grids for one TwinCAT control module into analog and digital tabs and feeds them
 * from the online diagnosis cycle. InitControlModule configures both grids. In each cycle,
 * PrepareDiagnose appends one request for the selected tab and remembers its position in the list.
 * SetDiagnoseResult then reads the answer at that position and hands it to the grid of the tab
 * selected at that moment. Tab switches are reported to the host.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Collections.Generic;

namespace qualelia.Client
{
	/// <summary>
	/// Diagnostic control with analog and digital signal tabs of a TwinCAT module.
	/// </summary>
	internal class TwinCATXplorerDiagnoseControl : System.Windows.Forms.UserControl
	{
        private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
        private Crownwood.DotNetMagic.Controls.TabPage tabAnalog;
        private Crownwood.DotNetMagic.Controls.TabPage tabDigital;
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TwinCATXplorerDiagGrid analogGrid;
        private System.Windows.Forms.Panel analogPanel;
        private System.Windows.Forms.Panel digitalPanel;
        private TwinCATXplorerDiagGrid digitalGrid;
        /// <summary>
        /// Null when the control is built with the parameterless constructor; tab changes are then
        /// not reported.
        /// </summary>
        private iomjl host;
        private iocahb plcMode;
        private iocalv controlModule;

        /// <summary>
        /// Position of this control's request in the shared request list; it starts at
        /// Int32.MaxValue, so results arriving before any PrepareDiagnose call are ignored.
        /// </summary>
        private int resultIndex;


		public TwinCATXplorerDiagnoseControl() :
            this(null)
        {
        }

        public TwinCATXplorerDiagnoseControl(iomjl host)
		{
			InitializeComponent();

            resultIndex = Int32.MaxValue;

            this.host = host;

            // initialize grid
            analogGrid = new TwinCATXplorerDiagGrid();
            // The grids are built here rather than in the designer and docked to fill their tab
            // panels.
            analogGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            analogPanel.Controls.Add(analogGrid);

            // initialize grid
            digitalGrid = new TwinCATXplorerDiagGrid();
            digitalGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            digitalPanel.Controls.Add(digitalGrid);

            cytaRio.Shared.Gui.Controls.TabControlStyle.Style(tabControl1);
            tabControl1.IDE2005PixelBorder = true;
            tabControl1.SelectedIndex = 0;

            // Set the imagelist for the tab items
            tabControl1.ImageList = qualelia.IoConfiguration.SignalTreeImageList.List;
            // Indexes into SignalTreeImageList.List: 0 for the analog tab, 1 for the digital tab.
            tabAnalog.ImageIndex = 0;
            tabDigital.ImageIndex = 1;
        }
		


		
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TwinCATXplorerDiagnoseControl));
            this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
            this.tabAnalog = new Crownwood.DotNetMagic.Controls.TabPage();
            this.analogPanel = new System.Windows.Forms.Panel();
            this.tabDigital = new Crownwood.DotNetMagic.Controls.TabPage();
            this.digitalPanel = new System.Windows.Forms.Panel();
            this.tabControl1.SuspendLayout();
            this.tabAnalog.SuspendLayout();
            this.tabDigital.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Appearance = Crownwood.DotNetMagic.Controls.VisualAppearance.MultiDocument;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.IDEPixelBorder = true;
            this.tabControl1.MediaPlayerDockSides = false;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.OfficeDockSides = false;
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowArrows = false;
            this.tabControl1.ShowClose = false;
            this.tabControl1.ShowDropSelect = false;
            this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabAnalog,
            this.tabDigital});
            this.tabControl1.TextTips = true;
            this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
            // 
            // tabAnalog
            // 
            this.tabAnalog.Controls.Add(this.analogPanel);
            this.tabAnalog.InactiveBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.InactiveTextBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.InactiveTextColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.tabAnalog, "tabAnalog");
            this.tabAnalog.Name = "tabAnalog";
            this.tabAnalog.SelectBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.SelectTextBackColor = System.Drawing.Color.Empty;
            this.tabAnalog.SelectTextColor = System.Drawing.Color.Empty;
            // 
            // analogPanel
            // 
            resources.ApplyResources(this.analogPanel, "analogPanel");
            this.analogPanel.Name = "analogPanel";
            // 
            // tabDigital
            // 
            this.tabDigital.Controls.Add(this.digitalPanel);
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
            // digitalPanel
            // 
            resources.ApplyResources(this.digitalPanel, "digitalPanel");
            this.digitalPanel.Name = "digitalPanel";
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.Name = "TwinCATXplorerDiagnoseControl";
            this.tabControl1.ResumeLayout(false);
            this.tabAnalog.ResumeLayout(false);
            this.tabDigital.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties
        public Control ControlInstance
        {
            get { return this; }
        }

        public iocalv ControlModule
        {
            get { return controlModule; }
        }
        #endregion

        #region Public methods

        #region Initializing ControlModules
        /// <summary>
        /// Both grids are initialised on every call so either tab is ready; plcMode is kept for the
        /// request offset in PrepareDiagnose.
        /// </summary>
        public void InitControlModule(iocalv _ControlModule, iocahb twinCATPLCMode)
        {
            controlModule = _ControlModule;
            plcMode = twinCATPLCMode;

            analogGrid.InitControlModule(controlModule, false, twinCATPLCMode);
            digitalGrid.InitControlModule(controlModule, true, twinCATPLCMode);
        }

        #endregion

        #region OnlineDiagnose
        public void PrepareDiagnose(qualelia.IDiagnoseProvider provider, List<qualelia.DiagnoseRequest> reqList, ref int maxSleepTime)
        {
            // Without a provider or a module no request is added, and resultIndex keeps its
            // previous value.
            if ((provider == null) || (controlModule == null))
                return;

            // the index to get the results
            resultIndex = reqList.Count;

            // Overwrites the caller's value with 250, whatever it held before.
            maxSleepTime = 250;

            qualelia.DiagnoseRequest req = new qualelia.DiagnoseRequest();
            req.RequestType = qualelia.DiagnoseRequestType.TwinCAT;
            // Packs iojn into the upper 16 bits and ModuleNr into the lower 16, e.g. 3 and 5 give
            // 196613.
            req.Id = ((int)controlModule.iojn << 16) | controlModule.ModuleNr;
            // Bit 0 selects digital signals and bit 1 marks iocahb.old; the digital tab in old
            // mode gives 3.
            req.Offset = (tabDigital.Selected ? 1 : 0)
                       + (plcMode == iocahb.old ? 2 : 0);
            reqList.Add(req);
        }

        public void SetDiagnoseResult(object[] result)
        {
            // A missing result, or a result array too short for the remembered index, leaves both
            // grids unchanged.
            if ((result == null) || (resultIndex >= result.Length))
                return;

            // Only the selected tab's grid is refreshed; the other keeps its last values. A result
            // that is not a CTwinCATSignalInfo array becomes null, which turns the rows to "?".
            if (tabAnalog.Selected)
            {
                qualelia.IoConfiguration.CTwinCATSignalInfo[] info = result[resultIndex] as qualelia.IoConfiguration.CTwinCATSignalInfo[];
                analogGrid.UpdateSignals(info);
            }
            else
                if (tabDigital.Selected)
            {
                qualelia.IoConfiguration.CTwinCATSignalInfo[] info = result[resultIndex] as qualelia.IoConfiguration.CTwinCATSignalInfo[];
                digitalGrid.UpdateSignals(info);
            }
        }
        #endregion
        #endregion

        #region private methods

        #region Events


        #region tab page has been changed
        /// <summary>
        /// Method is called when one tabulator is clicked.<br></br>
        /// It notifies the host about the change.
        /// </summary>
        private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tc, Crownwood.DotNetMagic.Controls.TabPage tpOld, Crownwood.DotNetMagic.Controls.TabPage tpNew)
        {
            // The user switched between tabs.
            if (host != null)
                host.ioml();
        }
       #endregion
        #endregion

        #endregion
    }
}
