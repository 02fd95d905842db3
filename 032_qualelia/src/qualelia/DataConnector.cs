// The data connector pages (the EtherCAT data connector page EtherCATPanel and its diagnostics tab, qualelia/Client/
// EtherCATPanel.cs) and what they show: a module's Dig512 connectors, as the Dig512 grid shows them (its adapter).
// The main window hands the diagnostics tab the server's diagnose provider under the name DiagnosticsProvider.
global using DiagnosticsProvider = iomjp;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility.Config;
using qualelia.Utility.Controls.Grid;

namespace qualelia.Utility.Config
{
    /// <summary>Direction of an element of a data connection.</summary>
    public enum Direction
    {
        In,
        Out,
    }

    /// <summary>An element picked in a connection's element list: its logical address, data type, byte order and direction.</summary>
    public class ElementSelectArgument
    {
        public string Name { get; set; } = "";
        public uint LogicalAddress { get; set; }
        public DataType Type { get; set; }
        public ByteOrderEnum ByteOrder { get; set; }
        public Direction Direction { get; set; }

        public override string ToString() => string.Format("{0} (0x{1:X8}, {2}, {3})", Name, LogicalAddress, Type, Direction);
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>The connector's element: its logical address and whether it is an output.</summary>
    public partial class EtherCATConnector
    {
        public uint LogicalAddress { get; set; }
        public bool Output { get; set; }
    }
}

namespace qualelia.Client
{
    /// <summary>
    /// The connectors of a module's data connection as the Dig512 grid shows them (its adapter): each connector a
    /// row, its signals the detail rows; a connector's first signal stands for the connector row's Name column.
    /// </summary>
    internal class Dig512ConnectorManager : Dig512SignalAdapter
    {
        protected readonly List<CDig512Connector> connectors = new List<CDig512Connector>();

        public Dig512ConnectorManager(IEnumerable<CDig512Connector> connectors, bool readOnly)
        {
            if (connectors != null)
                this.connectors.AddRange(connectors);
            isReadOnly = readOnly;
        }

        private readonly bool isReadOnly;

        public override bool IsReadOnly => isReadOnly;

        public CDig512Connector[] GetConnectors() => connectors.ToArray();

        public override CDig512Connector[] GetDig512Connectors() => GetConnectors();

        public override SignalBase[] GetSignalsFromAdapter(GridStripType stripType, bool evenlyStrips)
            => connectors.SelectMany(c => c.GetSignals()).ToArray();

        public override bool IsColumnConnectorEditable(string fieldName) => fieldName == "Name";

        public override void SetColumnConnectorCell(string fieldName, SignalBase signal)
        {
            if (fieldName == "Name")
                foreach (CDig512Connector connector in connectors)
                    if (connector.GetSignals().Contains(signal))
                        connector.Name = signal.Name;
        }
    }

    /// <summary>The EtherCAT settings of a connection: a signal keeps its default value when the slave does not answer in time.</summary>
    internal class EtherCATConfiguration
    {
        public bool DefaultValueOnTimeout { get; set; }
    }

    /// <summary>
    /// The EtherCAT connectors of a module: whether symbols are picked in the symbol browser, the connection's
    /// settings, the byte order of its data and the process data elements of its slaves (Elements).
    /// </summary>
    internal class EtherCATManager : Dig512ConnectorManager
    {
        public EtherCATManager(IEnumerable<CDig512Connector> connectors, bool readOnly) : base(connectors, readOnly)
        {
        }

        public bool UseSymbolBrowser { get; set; }

        public EtherCATConfiguration Configuration { get; } = new EtherCATConfiguration();

        public ByteOrderEnum ByteOrder { get; set; }

        public List<ElementSelectArgument> Elements { get; } = new List<ElementSelectArgument>();
    }

    /// <summary>A Dig512 connector grid under the names the data connector pages use: Gridview its connector view, updateDataSource shows the connectors anew.</summary>
    internal class ConnectorSignalGrid : Dig512SignalGrid
    {
        public DevExpress.XtraGrid.Views.Grid.GridView Gridview => OurGridView;

        public void updateDataSource()
        {
            GridSignalAdapter adapter = m_adapter;
            if (adapter == null)
                return;
            ResetAdapter();
            SetAdapter(adapter, false, false, GridStripType.None);
        }
    }

    /// <summary>The EtherCAT connector grid: the Symbol column shows when symbols come from the symbol browser, the DefaultValue column when a timeout keeps the default value.</summary>
    internal class EtherCATSignalGrid : ConnectorSignalGrid
    {
        public void SetOptions(bool useSymbolBrowser, bool defaultValueOnTimeout)
        {
            var symbol = Gridview.Columns.ColumnByFieldName("Symbol");
            if (symbol != null)
                symbol.Visible = useSymbolBrowser;
            var defaultValue = Gridview.Columns.ColumnByFieldName("DefaultValue");
            if (defaultValue != null)
                defaultValue.Visible = defaultValueOnTimeout;
        }
    }

    /// <summary>
    /// The page of a data connection (m_connector, its connector manager): its signal tab (m_tabControl) holds the
    /// connector grid (m_gridInput) when the page shows one. Back discards the grid's edits (shows the connectors
    /// anew); a connection's page checks its connectors before they are applied (CommitIOChecks) and selects the grid
    /// of a connector to fix (SelectGridOnTab); an element picked elsewhere goes to SelectSignal.
    /// </summary>
    internal class DataConnectorPanel : UserControl
    {
        protected object m_connector;
        protected SignalGridControl m_gridInput;
        protected readonly Crownwood.DotNetMagic.Controls.TabControl m_tabs;
        protected readonly Crownwood.DotNetMagic.Controls.TabPage m_tabControl;

        public DataConnectorPanel()
        {
            m_tabs = new Crownwood.DotNetMagic.Controls.TabControl { Dock = DockStyle.Fill };
            m_tabControl = new Crownwood.DotNetMagic.Controls.TabPage(IOManagerStrings.Get("Signals"));
            m_tabs.TabPages.Add(m_tabControl);
            Controls.Add(m_tabs);
        }

        public virtual bool ShowSignalGrid => false;

        protected virtual SignalGridControl CreateSignalGrid(bool custom) => new SignalGridControl();

        /// <summary>Shows a connection's connectors.</summary>
        public void SetConnector(object connector)
        {
            m_connector = connector;
            if (ShowSignalGrid && m_gridInput == null)
            {
                m_gridInput = CreateSignalGrid(true);
                m_gridInput.Dock = DockStyle.Fill;
                m_tabControl.Controls.Add(m_gridInput);
            }
            RefreshPage();
        }

        public virtual void BackOnClick(object sender, object e)
        {
            RefreshPage();
        }

        public virtual void RefreshPage()
        {
            GridSignalAdapter adapter = m_connector as GridSignalAdapter;
            cytaRio.Shared.Gui.Controls.Grid.XGridControlAndViews grid = m_gridInput as cytaRio.Shared.Gui.Controls.Grid.XGridControlAndViews;
            if (grid == null || adapter == null)
                return;
            grid.ResetAdapter();
            grid.SetAdapter(adapter, false, false, GridStripType.None);
        }

        /// <summary>Checks the connectors before they are applied: the index of the connector to fix (error says why).</summary>
        protected virtual int CommitIOChecks(out bool changedIo, out string error)
        {
            changedIo = false;
            error = "";
            return 0;
        }

        protected virtual void SelectGridOnTab()
        {
            m_tabControl.Selected = true;
        }

        public virtual bool SelectSignal(ElementSelectArgument arg) => false;
    }

    /// <summary>The EtherCAT page's element list: the process data elements of the connection's slaves; a double-clicked one goes to the page's focused connector.</summary>
    internal class EtherCATForm : Form
    {
        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };

        public EtherCATForm(EtherCATPanel panel, IEnumerable<ElementSelectArgument> elements)
        {
            Text = "EtherCAT";
            Size = new Size(400, 500);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            if (elements != null)
                list.Items.AddRange(elements.Cast<object>().ToArray());
            list.DoubleClick += delegate
            {
                ElementSelectArgument arg = list.SelectedItem as ElementSelectArgument;
                if (arg != null)
                    panel.SelectSignal(arg);
            };
            Controls.Add(list);
        }
    }

    internal partial class EtherCATPanel
    {
        private EtherCATForm m_ecatForm;

        /// <summary>The element list of the connection (made once, again after it was closed).</summary>
        private EtherCATForm GetEcatForm()
        {
            if (m_ecatForm == null || m_ecatForm.IsDisposed)
                m_ecatForm = new EtherCATForm(this, (m_connector as EtherCATManager)?.Elements);
            return m_ecatForm;
        }
    }

    /// <summary>A panel with a coloured frame (PanelColor).</summary>
    internal class ColoredPanel : Panel
    {
        private Color panelColor = SystemColors.ControlDark;

        public Color PanelColor
        {
            get { return panelColor; }
            set { panelColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(panelColor))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }

    /// <summary>The configuration of a module on a network: the module (VirtualModule) with its address.</summary>
    internal class ModuleConfiguration
    {
        public IoNetworkNode VirtualModule { get; set; }
    }

    /// <summary>A module as its diagnostics tab shows it: its name, configuration, whether it may be changed and its connectors.</summary>
    internal class DataConnectorModuleRuntime
    {
        public string Name { get; set; } = "";
        public object Configuration { get; set; }
        public bool IsReadOnly { get; set; }
        public Dig512ConnectorManager Connectors { get; set; }
    }

    /// <summary>
    /// An EtherCAT module's diagnostics: the signal list the device reports (updateProtocol reads its answer to
    /// createXml's request: Signal elements with Name, Address, Type and Direction) and whether the list was read
    /// once (FirstReadAvailable).
    /// </summary>
    internal class EtherCATDiagModuleRuntime : DataConnectorModuleRuntime
    {
        public bool FirstReadAvailable { get; set; }

        public List<ElementSelectArgument> Protocol { get; } = new List<ElementSelectArgument>();

        public string createXml() => "<?xml version=\"1.0\" encoding=\"utf-8\" ?><GetSignals />";

        public void updateProtocol(System.Xml.XmlDocument doc)
        {
            Protocol.Clear();
            foreach (System.Xml.XmlElement signal in doc.GetElementsByTagName("Signal"))
            {
                uint address;
                uint.TryParse(signal.GetAttribute("Address"), out address);
                DataType type;
                Enum.TryParse(signal.GetAttribute("Type"), true, out type);
                Protocol.Add(new ElementSelectArgument
                {
                    Name = signal.GetAttribute("Name"),
                    LogicalAddress = address,
                    Type = type,
                    Direction = signal.GetAttribute("Direction") == "Out" ? Direction.Out : Direction.In,
                });
            }
        }
    }

    /// <summary>
    /// The diagnostics tab of a data connection: the input and output connector grids (m_sigGrid_Input/_Output in
    /// _gridContainer_Input/_Output, split by _splitContainer) in the main container above the bottom panel, for the
    /// module shown (m_ModuleRuntime). showDiagnostics shows the module's connectors; m_btnApply_ChangeUICues sets
    /// what the module's state allows.
    /// </summary>
    internal class DataConnectorDiagnosticsControl : UserControl
    {
        protected Panel _MainPanel;
        protected Panel _MainContainer;
        protected SplitContainer _splitContainer;
        protected PictureBox _BottomPanel;
        protected Panel _gridContainer_Input;
        protected Panel _gridContainer_Output;
        protected ConnectorSignalGrid m_sigGrid_Input;
        protected ConnectorSignalGrid m_sigGrid_Output;
        protected DataConnectorModuleRuntime m_ModuleRuntime;

        public DataConnectorDiagnosticsControl()
        {
            _MainPanel = new Panel { Dock = DockStyle.Fill, Name = "_MainPanel" };
            _MainContainer = new Panel { Dock = DockStyle.Fill, Name = "_MainContainer" };
            _splitContainer = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Name = "_splitContainer" };
            _BottomPanel = new PictureBox { Dock = DockStyle.Bottom, Height = 8, Name = "_BottomPanel" };
            _gridContainer_Input = new Panel { Dock = DockStyle.Fill, Name = "_gridContainer_Input" };
            _gridContainer_Output = new Panel { Dock = DockStyle.Fill, Name = "_gridContainer_Output" };
            m_sigGrid_Input = new ConnectorSignalGrid { Dock = DockStyle.Fill, Name = "m_sigGrid_Input" };
            m_sigGrid_Output = new ConnectorSignalGrid { Dock = DockStyle.Fill, Name = "m_sigGrid_Output" };
            _gridContainer_Input.Controls.Add(m_sigGrid_Input);
            _gridContainer_Output.Controls.Add(m_sigGrid_Output);
            _splitContainer.Panel1.Controls.Add(_gridContainer_Input);
            _splitContainer.Panel2.Controls.Add(_gridContainer_Output);
            _MainContainer.Controls.Add(_splitContainer);
            _MainContainer.Controls.Add(_BottomPanel);
            _MainPanel.Controls.Add(_MainContainer);
            Controls.Add(_MainPanel);
        }

        /// <summary>Shows a module's diagnostics.</summary>
        public void SetModule(DataConnectorModuleRuntime module)
        {
            m_ModuleRuntime = module;
            m_btnApply_ChangeUICues();
        }

        public virtual void showDiagnostics(object sender, object ea)
        {
            Dig512ConnectorManager connectors = m_ModuleRuntime?.Connectors;
            if (connectors == null)
                return;
            m_sigGrid_Input.SetAdapter(connectors, false, false, GridStripType.None);
            m_sigGrid_Output.SetAdapter(connectors, false, false, GridStripType.None);
        }

        public virtual void ModuleChanged(IDiagnoseProvider diagnoseProvider)
        {
        }

        protected virtual void m_btnApply_ChangeUICues()
        {
            bool editable = m_ModuleRuntime != null && !m_ModuleRuntime.IsReadOnly;
            m_sigGrid_Input.Enabled = m_sigGrid_Output.Enabled = editable;
        }

        /// <summary>The module's connectors made anew from the signal list the device reported (one connector a signal).</summary>
        protected void updateModuleRuntimeCfgConnectors()
        {
            EtherCATDiagModuleRuntime runtime = m_ModuleRuntime as EtherCATDiagModuleRuntime;
            if (runtime == null)
                return;
            var connectors = runtime.Protocol.Select((element, i) => new EtherCATConnector
            {
                ConnectorIndex = i,
                Name = element.Name,
                LogicalAddress = element.LogicalAddress,
                Output = element.Direction == Direction.Out,
                Active = 1,
            });
            runtime.Connectors = new EtherCATManager(connectors, runtime.IsReadOnly);
            m_sigGrid_Input.SetAdapter(runtime.Connectors, false, false, GridStripType.None);
            m_sigGrid_Output.SetAdapter(runtime.Connectors, false, false, GridStripType.None);
        }
    }
}

/// <summary>The main window as the diagnostics tabs ask it for the server's diagnose provider (true: stop a running acquisition first).</summary>
public partial class iomjp
{
    public qualelia.IDiagnoseProvider getDiagnoseProvider(bool stopIfRunning) => iomhb(stopIfRunning);
}
