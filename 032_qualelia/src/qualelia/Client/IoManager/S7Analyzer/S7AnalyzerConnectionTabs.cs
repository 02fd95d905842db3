using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.S7Analyzer
{
    /// <summary>
    /// A Connection tab of the S7 analyzer module page: the connection page (iomaeh) of one connection of the
    /// module, as the S7 request module page holds it (the TCP/IP and PC/CP page iomady, unless a tab says
    /// otherwise): SetValues(module, index) loads it, SetValues() stores it, CheckEnabled gives it the module's
    /// CPU (its address book) again.
    /// </summary>
    internal class S7ConnectionControlBase : UserControl
    {
        protected readonly iomaeh page;
        protected IOConfigurationAnalogYMulti module;
        protected int index;

        public S7ConnectionControlBase() : this(new iomady())
        {
        }

        protected S7ConnectionControlBase(Control connectionPage)
        {
            page = (iomaeh)connectionPage;
            connectionPage.Dock = DockStyle.Fill;
            Controls.Add(connectionPage);
        }

        /// <summary>The page follows the module's CPU (the address book whose CPU it connects to).</summary>
        public virtual void CheckEnabled(object ioConfig)
        {
            if (module != null)
                page.iosn(module.CPUName);
        }

        public virtual void SetReadOnly(bool readOnly)
        {
            page.iosm(readOnly);
        }

        /// <summary>Loads connection `connectionIndex` of the module.</summary>
        public virtual void SetValues(IOConfigurationAnalogYMulti module, int connectionIndex)
        {
            this.module = module;
            index = connectionIndex;
            if (module != null)
                page.iosk(module, connectionIndex);
        }

        /// <summary>Stores the page into the module's connection.</summary>
        public virtual void SetValues()
        {
            if (module != null)
                page.iosl();
        }
    }

    /// <summary>The Connection tab of an S7 module: a change of the connection's CPU family (the CP) is told (CPChanged).</summary>
    internal class S7ModuleControl_Connection : S7ConnectionControlBase
    {
        public event EventHandler CPChanged;

        public override void SetValues()
        {
            if (module == null)
                return;
            qualelia.IoConfiguration.S7CPUType before = module.CPUType;
            base.SetValues();
            if (module.CPUType != before)
                CPChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The Connection tab of an S7 analyzer module (one connection).</summary>
    internal class S7S5AnalyzerModuleControl_Connection : S7ConnectionControlBase
    {
    }

    /// <summary>The Connection tab of an S7 generic trigger module.</summary>
    internal class S7GenericTriggerModuleControl_Connection : S7ConnectionControlBase
    {
    }

    /// <summary>The Connection tab of an S7 driver module.</summary>
    internal class S7Driver_Connection : S7ConnectionControlBase
    {
    }

    /// <summary>
    /// One of the two named connection tabs of the S7/S5 analyzer module: the named connection page
    /// (S7AnaRedundantConnection); storing it tells a changed name (Link), which is then the tab's title (Connection).
    /// </summary>
    internal class S7AnalyzerModuleControl_Connection : S7ConnectionControlBase
    {
        string name = "";

        public S7AnalyzerModuleControl_Connection() : base(new qualelia.IoManagement.S7AnaRedundantConnection())
        {
        }

        public event EventHandler Link;

        /// <summary>The connection's name.</summary>
        public string Connection
        {
            get { return module == null ? name : module.ConnectionNames[index]; }
        }

        public override void SetValues(IOConfigurationAnalogYMulti module, int connectionIndex)
        {
            base.SetValues(module, connectionIndex);
            name = Connection;
        }

        public override void SetValues()
        {
            if (module == null)
                return;
            base.SetValues();
            if (Connection != name)
            {
                Link?.Invoke(this, EventArgs.Empty);
                name = Connection;
            }
        }
    }

    /// <summary>
    /// The Diagnostics tab of an S7 analyzer module: the state of the module's connection (S7ConnectionInfo) as the
    /// server's S7 analyzer diagnostics (the S7 Xplorer interface's list of connections, by device number) report it.
    /// </summary>
    internal class StatusLinkControl : UserControl
    {
        readonly PropertyGrid grid = new PropertyGrid();
        readonly S7ConnectionInfo info = new S7ConnectionInfo();
        iocalv module;
        int requestId = -1;

        /// <param name="toolbar">whether the grid shows its toolbar</param>
        /// <param name="help">whether the grid shows its help pane</param>
        public StatusLinkControl(bool toolbar, bool help)
        {
            grid.ToolbarVisible = toolbar;
            grid.HelpVisible = help;
            grid.Dock = DockStyle.Fill;
            grid.Name = "statusGrid";
            grid.SelectedObject = info;
            Controls.Add(grid);
        }

        /// <summary>Shows the state of another module (unknown until the next answer).</summary>
        public void UpdateModule(iocalv module, IoManagerMode mode)
        {
            if (module != this.module)
                info.UpdateInfo(null);
            this.module = module;
            grid.Enabled = mode == IoManagerMode.Online;
            grid.Refresh();
        }

        /// <summary>Asks the provider for the S7 analyzer connections' diagnostics.</summary>
        public void UpdateDiagnoseInfo(IDiagnoseProvider dp)
        {
            DiagnoseRequest request = new DiagnoseRequest();
            request.RequestType = DiagnoseRequestType.DiagIoManagerS7Xplorer;
            requestId = dp.SetRequests(new[] { request }, 250);
        }

        /// <summary>An answer: the entry of the module's device number is shown.</summary>
        public void FillRequests(string name, int channelIndex, object[] typesValues)
        {
            if (channelIndex != requestId || module == null || typesValues == null || typesValues.Length == 0)
                return;
            List<CS7AnalyzerDiag> diags = typesValues[0] as List<CS7AnalyzerDiag>;
            if (diags == null)
                return;
            info.UpdateInfo(diags.Find(d => d.DeviceNr == module.DeviceNr));
            grid.Refresh();
        }
    }
}
