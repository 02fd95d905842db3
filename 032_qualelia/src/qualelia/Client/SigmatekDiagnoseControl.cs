/*
 * Hosts two SigmatekDiagGrid instances on analog and digital tabs and connects them to the
 * diagnose request cycle. Setting DiagnoseConnection configures both grids. CreateRequests adds
 * one request per cycle whose Offset selects analog or digital data by the active tab and
 * remembers its index; SetResults takes the answer at that index and passes it to the grid of the
 * selected tab. Tab changes call ioml on the master view control when one was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Controls;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client
{
    internal partial class SigmatekDiagnoseControl : UserControl
    {
        private TabControl tabControl1;
        private TabPage tabAnalog;
        private TabPage tabDigital;
        private System.ComponentModel.IContainer components = null;
        private SigmatekDiagGrid analogGrid;
        private Panel analogPanel;
        private Panel digitalPanel;
        private SigmatekDiagGrid digitalGrid;
        private iomjl masterViewControl;
        private iocalv diagnoseConnection;
        /// <summary>
        /// Index of this control's request in the shared request list; Int32.MaxValue until
        /// CreateRequests runs, so SetResults ignores results before then.
        /// </summary>
        private int resultIndex = Int32.MaxValue;

        /// <summary>
        /// Without a master view control, tab changes notify nobody.
        /// </summary>
        public SigmatekDiagnoseControl() : this(null)
        {
        }

        public SigmatekDiagnoseControl(iomjl masterViewControl)
        {
            InitializeComponent();

            this.masterViewControl = masterViewControl;

            analogGrid = new SigmatekDiagGrid(); //analog
            analogGrid.Dock = DockStyle.Fill;
            analogPanel.Controls.Add(analogGrid);
            digitalGrid = new SigmatekDiagGrid();
            digitalGrid.Dock = DockStyle.Fill;
            digitalPanel.Controls.Add(digitalGrid);

            TabControlStyle.Style(tabControl1);
            tabControl1.IDE2005PixelBorder = true;
            tabControl1.SelectedIndex = 0;
            tabControl1.ImageList = SignalTreeImageList.List;
            tabAnalog.ImageIndex = 0;
            tabDigital.ImageIndex = 1;
        }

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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SigmatekDiagnoseControl));
            tabControl1 = new TabControl();
            tabAnalog = new TabPage();
            analogPanel = new Panel();
            tabDigital = new TabPage();
            digitalPanel = new Panel();
            tabControl1.SuspendLayout();
            tabAnalog.SuspendLayout();
            tabDigital.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl1
            // 
            tabControl1.Appearance = VisualAppearance.MultiBox;
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.IDEPixelBorder = true;
            tabControl1.MediaPlayerDockSides = false;
            tabControl1.Name = "tabControl1";
            tabControl1.OfficeDockSides = false;
            tabControl1.SelectedIndex = 0;
            tabControl1.ShowArrows = false;
            tabControl1.ShowClose = false;
            tabControl1.ShowDropSelect = false;
            tabControl1.Style = VisualStyle.IDE2005;
            tabControl1.TabPages.AddRange(new TabPage[] { tabAnalog, tabDigital });
            tabControl1.TextTips = true;
            tabControl1.SelectionChanged += tabControl1_SelectionChanged;
            // 
            // tabAnalog
            // 
            tabAnalog.Controls.Add(analogPanel);
            tabAnalog.InactiveBackColor = Color.Empty;
            tabAnalog.InactiveTextBackColor = Color.Empty;
            tabAnalog.InactiveTextColor = Color.Empty;
            resources.ApplyResources(tabAnalog, "tabAnalog");
            tabAnalog.Name = "tabAnalog";
            tabAnalog.SelectBackColor = Color.Empty;
            tabAnalog.SelectTextBackColor = Color.Empty;
            tabAnalog.SelectTextColor = Color.Empty;
            // 
            // analogPanel
            // 
            resources.ApplyResources(analogPanel, "analogPanel");
            analogPanel.Name = "analogPanel";
            // 
            // tabDigital
            // 
            tabDigital.Controls.Add(digitalPanel);
            tabDigital.InactiveBackColor = Color.Empty;
            tabDigital.InactiveTextBackColor = Color.Empty;
            tabDigital.InactiveTextColor = Color.Empty;
            resources.ApplyResources(tabDigital, "tabDigital");
            tabDigital.Name = "tabDigital";
            tabDigital.SelectBackColor = Color.Empty;
            tabDigital.Selected = false;
            tabDigital.SelectTextBackColor = Color.Empty;
            tabDigital.SelectTextColor = Color.Empty;
            // 
            // digitalPanel
            // 
            resources.ApplyResources(digitalPanel, "digitalPanel");
            digitalPanel.Name = "digitalPanel";
            // 
            // SigmatekDiagnoseControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl1);
            Name = "SigmatekDiagnoseControl";
            tabControl1.ResumeLayout(false);
            tabAnalog.ResumeLayout(false);
            tabDigital.ResumeLayout(false);
            ResumeLayout(false);
        }

#endregion

        public Control TheControl => this;

        public iocalv DiagnoseConnection
        {
            get { return diagnoseConnection; }
            set
            {
                // Both grids rebuild their rows and layout for the new connection, the analog grid
                // with the data type column and the digital grid without it.
                diagnoseConnection = value;
                analogGrid.SetConnection(diagnoseConnection, false);
                digitalGrid.SetConnection(diagnoseConnection, true);
            }
        }

        public void CreateRequests(IDiagnoseProvider diagnoseProvider, List<DiagnoseRequest> requests, ref int offset)
        {
            // Without a provider or connection no request is added and resultIndex keeps its
            // previous value.
            if (diagnoseProvider == null || diagnoseConnection == null)
                return;

            // The request is appended next, so its position equals the current count and
            // SetResults finds the answer at the same index.
            resultIndex = requests.Count;
            // The incoming offset is overwritten with 250 regardless of its value.
            offset = 250;

            var req = new DiagnoseRequest();
            req.RequestType = DiagnoseRequestType.Client_SigmatekDiag;
            // The Id packs iojn into the upper 16 bits and ModuleNr into the lower ones, so iojn 3
            // and ModuleNr 5 give 196608 | 5 = 196613.
            req.Id = ((int)diagnoseConnection.iojn << 16) | diagnoseConnection.ModuleNr;
            // Only the data of the visible tab is requested: 1 for digital, 0 for analog.
            req.Offset = tabDigital.Selected ? 1 : 0;
            requests.Add(req);

        }

        public void SetResults(object[] o)
        {
            if (o == null) return;
            // A missing result array or one too short to hold this control's answer leaves the
            // grids unchanged.
            if (resultIndex >= o.Length) return;

            if (tabAnalog.Selected)
            {
                // A result of another type becomes null, which leaves the rows showing "?".
                var info = o[resultIndex] as CSigmatekSignalInfo[];
                analogGrid.SetSignalInfos(info);
            }
            else if (tabDigital.Selected)
            {
                var info = o[resultIndex] as CSigmatekSignalInfo[];
                digitalGrid.SetSignalInfos(info);
            }
        }

        /// <summary>
        /// A tab change calls ioml on the master view control when one was passed in.
        /// </summary>
        void tabControl1_SelectionChanged(TabControl tc, TabPage newSelection, TabPage oldSelection)
        {
            if (masterViewControl != null)
                masterViewControl.ioml();
        }
    }
}
