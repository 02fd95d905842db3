using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Controls
{
    /// <summary>A page that takes the drive parameters chosen in its add form as signals.</summary>
    public interface ISinamicsParamProvider
    {
        void AddSignals(List<DiagnoseSignal> signals);
    }

    /// <summary>A signal row of a device module page: a signal of the module (iocbah) with its name and symbol (the drive parameter it reads); digital rows show the bit the symbol ends in.</summary>
    public class SinamicsSgnlsRow
    {
        readonly iocbah signal;

        public SinamicsSgnlsRow(iocbah signal)
        {
            this.signal = signal;
        }

        public int Nr => signal.SignalNr + 1;

        public string Name
        {
            get { return signal.Name; }
            set { signal.Name = value; }
        }

        public string Symbol
        {
            get { return signal.Symbol; }
            set { signal.Symbol = value ?? ""; }
        }

        public int BitNr { get; set; } = -1;
    }

    /// <summary>A signal list of a device module page: one row per signal of the module's kind (analog or digital) on its first link.</summary>
    public class DeviceSignalsControl : GridControl
    {
        List<SinamicsSgnlsRow> rows = new List<SinamicsSgnlsRow>();

        public GridView GridView => (GridView)MainView;

        /// <summary>Shows the list's rows.</summary>
        public void Init()
        {
            DataSource = rows;
            RefreshDataSource();
        }

        /// <summary>Lists the given signals of the module.</summary>
        public void SetSignals(IEnumerable<iocbao> signals)
        {
            rows = signals.OfType<iocbah>().Select(signal => new SinamicsSgnlsRow(signal)).ToList();
            Init();
        }
    }

    internal static class DeviceModuleExtensions
    {
        /// <summary>Diagnostics exist for a module's devices of any type.</summary>
        public static bool SupportsDiagnostics(this iocalv module, int deviceType)
        {
            return true;
        }
    }

    /// <summary>
    /// The device module page: its tabs (tabPages) with the main page (the module's settings in propertiesGrid above the
    /// module info grid and the page's own panel) and the analog and digital signal lists; SetDataSource shows a module,
    /// GetDataSource takes the page's edits over; the signal pages show while the module has signals of their kind.
    /// </summary>
    internal class DeviceModuleControl : UserControl, iomid
    {
        protected CTabControl tabPages;
        protected CTabPage tabMainPage;
        protected CTabPage analogSignalsPage;
        protected CTabPage digitalSignalsPage;
        protected PropertyGrid propertiesGrid;
        protected DataGridView moduleInfoGrid;
        protected DeviceSignalsControl analogSignalsControl;
        protected DeviceSignalsControl digitalSignalsControl;

        /// <summary>The module shown.</summary>
        protected iocalv ioModule;

        /// <summary>The id the page's diagnose requests are registered under.</summary>
        protected int diagIdCounter;

        public DeviceModuleControl()
        {
            tabPages = new CTabControl { Name = "tabPages", Dock = DockStyle.Fill, ImageList = SignalTreeImageList.List };
            tabMainPage = new CTabPage(global::iomf.ioma("General")) { Name = "tabMainPage" };
            analogSignalsPage = new CTabPage(global::iomf.ioma("Analog")) { Name = "analogSignalsPage" };
            digitalSignalsPage = new CTabPage(global::iomf.ioma("Digital")) { Name = "digitalSignalsPage" };
            propertiesGrid = new PropertyGrid { Name = "propertiesGrid", Location = new Point(16, 8), Size = new Size(338, 300), ToolbarVisible = false, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            moduleInfoGrid = new DataGridView { Name = "moduleInfoGrid", Location = new Point(16, 316), Size = new Size(338, 120), ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            moduleInfoGrid.Columns.Add("Name", global::iomf.ioma("Name"));
            moduleInfoGrid.Columns.Add("Value", global::iomf.ioma("Value"));
            analogSignalsControl = new DeviceSignalsControl { Name = "analogSignalsControl", Dock = DockStyle.Fill };
            digitalSignalsControl = new DeviceSignalsControl { Name = "digitalSignalsControl", Dock = DockStyle.Fill };
            tabMainPage.Controls.Add(propertiesGrid);
            tabMainPage.Controls.Add(moduleInfoGrid);
            analogSignalsPage.Controls.Add(analogSignalsControl);
            digitalSignalsPage.Controls.Add(digitalSignalsControl);
            tabPages.TabPages.Add(tabMainPage);
            tabPages.TabPages.Add(analogSignalsPage);
            tabPages.TabPages.Add(digitalSignalsPage);
            Controls.Add(tabPages);
            Size = new Size(372, 560);
            propertiesGrid.PropertyValueChanged += (s, e) => UpdateNrOfSignals();
        }

        /// <summary>The module's device type (its module type).</summary>
        protected int DeviceType => ioModule == null ? 0 : (int)ioModule.iojn;

        /// <summary>The window shows a module (the node's module, else what the node edits).</summary>
        void iomid.iomax(object data, object context)
        {
            SetDataSource(null, context as iocalv ?? data as iocalv);
        }

        /// <summary>The window leaves the module: the page's edits go to it.</summary>
        void iomid.iomay()
        {
            GetDataSource();
        }

        /// <summary>Leaves a margin of the given height below the main page's grids for the page's own panel.</summary>
        protected void SetMargin(int margin)
        {
            propertiesGrid.Height = Math.Max(100, tabMainPage.Height - moduleInfoGrid.Height - margin - 16);
            moduleInfoGrid.Top = propertiesGrid.Bottom + 8;
        }

        /// <summary>Shows a module (appliedModule) of an application (appl).</summary>
        public virtual void SetDataSource(object appl, object appliedModule)
        {
            ioModule = appliedModule as iocalv;
            propertiesGrid.SelectedObject = ioModule;
            moduleInfoGrid.Rows.Clear();
            if (ioModule != null)
            {
                moduleInfoGrid.Rows.Add(global::iomf.ioma("Name"), ioModule.Name);
                moduleInfoGrid.Rows.Add(global::iomf.ioma("Type"), ioModule.iojn.ToString());
            }
            CheckRights();
            UpdateNrOfSignals();
        }

        /// <summary>Takes the page's edits over into the module (the property grid edits it at once).</summary>
        public virtual void GetDataSource()
        {
        }

        /// <summary>The pages follow the module: the signal pages show while it has signals of their kind.</summary>
        protected virtual void AssignAffinity(bool premium)
        {
            IVariableNrSignalsModule signals = ioModule as IVariableNrSignalsModule;
            ShowPage(analogSignalsPage, signals == null || signals.NrAnalogSignals > 0);
            ShowPage(digitalSignalsPage, signals == null || signals.NrDigitalSignals > 0);
        }

        void ShowPage(CTabPage page, bool show)
        {
            if (show && !tabPages.TabPages.Contains(page))
                tabPages.TabPages.Add(page);
            else if (!show && tabPages.TabPages.Contains(page))
                tabPages.TabPages.Remove(page);
        }

        /// <summary>The controls follow the module's read-only state.</summary>
        protected virtual void SetEdit()
        {
            bool readOnly = ioModule == null || ioModule.IsReadOnly;
            analogSignalsControl.GridView.OptionsBehavior.Editable = !readOnly;
            digitalSignalsControl.GridView.OptionsBehavior.Editable = !readOnly;
        }

        /// <summary>The pages and the edit state follow the module.</summary>
        protected void CheckRights()
        {
            AssignAffinity(false);
            SetEdit();
            UpdateButtons();
        }

        /// <summary>The signal lists get the module's numbers of signals.</summary>
        protected void UpdateNrOfSignals()
        {
            iocals link = ioModule == null || ioModule.Links.Length == 0 ? null : ioModule.Links[0];
            analogSignalsControl.SetSignals(link == null ? new iocbao[0] : link.iocag);
            digitalSignalsControl.SetSignals(link == null ? new iocbao[0] : link.iocah);
            AssignAffinity(false);
        }

        /// <summary>The page's buttons follow the selected tab and the module (the base page has none).</summary>
        protected virtual void UpdateButtons()
        {
        }

        /// <summary>The page's diagnose requests (the base page asks none).</summary>
        protected virtual void GetDiagnoseProviders(IDiagnoseProvider diagProv, List<DiagnoseRequest> diagTagInfos, ref int diagTagId)
        {
        }

        /// <summary>An answer to the page's requests.</summary>
        public virtual void SetDiagnoseData(string tag, int id, object[] diagInfo)
        {
        }
    }

    /// <summary>
    /// The connection page of the SINAMICS module page: the drive's address settings of the module (its IP address and
    /// drive object) in a property grid; read-only modules can't be edited. It asks the server nothing of its own.
    /// </summary>
    public class ParamBrowserControl
    {
        readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        readonly Panel page = new Panel { Dock = DockStyle.Fill, Name = "paramBrowser" };

        public ParamBrowserControl(bool readOnly)
        {
            page.Controls.Add(grid);
            SetEdit(readOnly);
        }

        /// <summary>The control the connection page shows.</summary>
        public Control PageControl => page;

        public void SetEdit(bool readOnly)
        {
            grid.Enabled = !readOnly;
        }

        public void SetDataSource(SinamicsModule module)
        {
            grid.SelectedObject = module == null ? null : new ConnectionView(module);
        }

        /// <summary>Takes the page's edits over (the grid writes them to the module at once).</summary>
        public void GetDataSource()
        {
        }

        public void GetDiagnoseProviders(IDiagnoseProvider diagProv, List<DiagnoseRequest> diagTagInfos, ref int diagTagId)
        {
        }

        public void SetDiagnoseData(object[] diagInfo)
        {
        }

        /// <summary>The connection settings of a module as the page edits them.</summary>
        class ConnectionView
        {
            readonly SinamicsModule module;

            public ConnectionView(SinamicsModule module)
            {
                this.module = module;
            }

            public string IpAddress
            {
                get { return module.IpAddress; }
                set { module.IpAddress = value ?? ""; }
            }

            public int DriveObject
            {
                get { return module.DriveObject; }
                set { module.DriveObject = value; }
            }
        }
    }

    /// <summary>The diagnostics page of the SINAMICS module page: the module and device type it shows. It asks the server nothing of its own.</summary>
    public class SinamicsDiagCtrl : UserControl
    {
        readonly Label info = new Label { Dock = DockStyle.Top, Height = 40 };

        public SinamicsDiagCtrl(ISinamicsParamProvider owner, bool readOnly)
        {
            Controls.Add(info);
        }

        public void SetDataSource(iocalv module, int deviceType)
        {
            info.Text = module == null ? "" : module.Name + " (" + deviceType + ")";
        }

        public void GetDiagnoseProviders(IDiagnoseProvider diagProv, List<DiagnoseRequest> diagTagInfos, ref int diagTagId)
        {
        }

        public void SetDiagnoseData(object[] diagInfo)
        {
        }
    }
}
