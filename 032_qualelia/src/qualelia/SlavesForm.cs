using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Controls;
using qualelia.Data;
using qualelia.IoConfiguration;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Controls
{
    /// <summary>The rows of a slaves page's grid changed; Count: how many it lists now.</summary>
    public class RowsChangedEventArgs : EventArgs
    {
        public RowsChangedEventArgs(int count)
        {
            Count = count;
        }

        public int Count { get; }
    }

    /// <summary>The signal grid of a Profibus slaves page: its rows (SetRows) in the grid's view; RowsChanged tells when they change.</summary>
    public class SlaveSignalGrid : GridControl
    {
        public SlaveSignalGrid()
        {
            View.CellValueChanged += (s, e) =>
                CellValueChanged?.Invoke(this, new RepositoryCellValueChangedEventArgs(View.GetRow(e.RowHandle) as SlaveSignal, e.Column?.FieldName, false));
        }

        public GridView View => (GridView)MainView;

        /// <summary>The grid's editors (this grid holds them itself).</summary>
        public SlaveSignalGrid CRepository => this;

        public event EventHandler<RowsChangedEventArgs> RowsChanged;

        /// <summary>A cell of a row was edited.</summary>
        public event RepositoryCellValueChangedEventHandler CellValueChanged;

        /// <summary>Shows the rows' values again.</summary>
        public void UpdateRows()
        {
            RefreshDataSource();
        }

        public void SetRows(IList rows)
        {
            DataSource = rows;
            RowsChanged?.Invoke(this, new RowsChangedEventArgs(rows == null ? 0 : rows.Count));
        }
    }

    public delegate void RepositoryCellValueChangedEventHandler(object sender, RepositoryCellValueChangedEventArgs e);

    /// <summary>A cell of a slaves grid was edited (or its row deleted): the row's signal and the column's field.</summary>
    public class RepositoryCellValueChangedEventArgs : EventArgs
    {
        public RepositoryCellValueChangedEventArgs(SlaveSignal rowModel, string column, bool isDeleting)
        {
            RowModel = rowModel;
            Column = column;
            IsDeleting = isDeleting;
        }

        public SlaveSignal RowModel { get; }
        public string Column { get; }
        public bool IsDeleting { get; }
    }

    /// <summary>A panel with a border of its own colour (the slaves page's link panel).</summary>
    public class StatusLabel : Panel
    {
        Color borderColor = SystemColors.ControlDark;

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, borderColor, ButtonBorderStyle.Solid);
        }
    }

    /// <summary>The grid of a slaves page that lists the data exchanged with the slaves (the other version of the page shows it in place of the analog grid).</summary>
    public class DataExchangeGrid : SlaveSignalGrid
    {
    }
}

namespace qualelia.Data
{
    /// <summary>The slaves page the browse forms hand signals to: it asks the name of a signal to add.</summary>
    public interface IDataExchange
    {
        string AddSignalName(string name);
    }

    /// <summary>The link of a slaves configuration a page shows: inputs (link 0) or outputs (link 1).</summary>
    public enum ConfigLink
    {
        Input,
        Output,
    }

    /// <summary>The direction of a Profibus slave's data row; the error and diagnostic rows are the slave's status.</summary>
    public enum DPDirection
    {
        Input,
        Output,
        InputError,
        OutputError,
        ExtConfigError,
        ParamError,
        ModuleDiag,
        SlaveStatus23,
        SlaveStatus23_Text,
    }

    /// <summary>The grid names of the directions (Names[(int)direction]).</summary>
    public static class DPDirections
    {
        public static readonly string[] Names = Enum.GetNames(typeof(DPDirection));

        /// <summary>The direction of a grid name (Input for an unknown one).</summary>
        public static DPDirection FromString(string name)
        {
            int index = Array.IndexOf(Names, name);
            return index < 0 ? DPDirection.Input : (DPDirection)index;
        }
    }

    /// <summary>The warning a slaves page shows: its kind and the key of its text.</summary>
    public class ModuleWarningInfoEventArgs : EventArgs
    {
        public int warningType;
        public string warningText;
    }

    /// <summary>A signal row of a slaves grid: where the slave's data is (bus, slave, direction, byte address), its name and comment, and whether it is used.</summary>
    public class SlaveSignal
    {
        public string NameWithoutPrefix { get; set; } = "";
        public string Comment1 { get; set; } = "";
        public bool Active { get; set; }
        public int BusNr { get; set; }
        public int SlaveNr { get; set; }
        public DPDirection DPDirection { get; set; }
        public int Address { get; set; }

        public string DPDirAsString
        {
            get { return DPDirections.Names[(int)DPDirection]; }
            set { DPDirection = DPDirections.FromString(value); }
        }
    }

    /// <summary>An analog signal row: the raw data type of its value.</summary>
    public class SlaveAnalogSignal : SlaveSignal
    {
        public DataType RawDataType { get; set; } = DataType.dtInt16;

        public string RawDataTypeString
        {
            get { return RawDataType.ToString(); }
            set { RawDataType = (DataType)Enum.Parse(typeof(DataType), value); }
        }
    }

    /// <summary>A bit signal row: its bit of the byte.</summary>
    public class SlaveDigitalSignal : SlaveSignal
    {
        public int BitNr { get; set; }
    }

    /// <summary>The hex editor of the address of diagnostic and status rows: a button edit that may show its text and a drop-down.</summary>
    public class SimpleButtonHexEditor : DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit
    {
        public bool ShowText { get; set; }
        public bool ShowDropDown { get; set; }
    }

    /// <summary>A data point of a PLC block imported into a slaves page: its slave, direction (output), bit offset, data type, name and symbol.</summary>
    public class DHPlcBlockInfoEntry
    {
        public int slavenr;
        public bool direction;
        public int offset;
        public DataType datatype;
        public string name;
        public string symbol;
    }

    /// <summary>A Profibus device as the OPC browse form sees it.</summary>
    public static class OpcProfibusDevice
    {
        /// <summary>A data point chosen in the browse form.</summary>
        public struct sOpcProfibusBrowseData
        {
            public int busnr;
            public int slavenr;
            public DPDirection direction;
            public int address;
            public int bitnr;
            public DataType datatype;
        }
    }

    /// <summary>Asks the name of a signal to add (the given name proposed); FormsName: the name entered, the given one when cancelled.</summary>
    public class AddSignal : Form
    {
        readonly TextBox nameBox;

        public AddSignal(string name)
        {
            FormsName = name;
            Text = global::iomf.ioma("Name");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(300, 70);
            nameBox = new TextBox { Text = name ?? "", Location = new Point(8, 8), Width = 284 };
            Button ok = new Button { Text = global::iomf.ioma("OK"), DialogResult = DialogResult.OK, Location = new Point(136, 38) };
            Button cancel = new Button { Text = global::iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(217, 38) };
            Controls.AddRange(new Control[] { nameBox, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosed += (s, e) =>
            {
                if (DialogResult == DialogResult.OK)
                    FormsName = nameBox.Text;
            };
        }

        public string FormsName { get; private set; }
    }
}

namespace qualelia.ControlApplet
{
    /// <summary>
    /// The Profibus browse form of a slaves page (IDataExchange): the bus and slave it browses, fixed by the page's
    /// configuration or chosen. It asks the server nothing of its own (Diagnose adds no request).
    /// </summary>
    public class ProfibusPlcForm : Form
    {
        readonly IDataExchange page;
        readonly NumericUpDown bus = new NumericUpDown { Location = new Point(80, 8), Maximum = 1, Width = 60 };
        readonly NumericUpDown slave = new NumericUpDown { Location = new Point(80, 36), Maximum = 126, Width = 60 };

        public ProfibusPlcForm(IDataExchange page)
        {
            this.page = page;
            Text = global::iomf.ioma("BrowseProfibus");
            ClientSize = new Size(240, 70);
            Controls.Add(new Label { Text = global::iomf.ioma("Bus"), Location = new Point(8, 10), AutoSize = true });
            Controls.Add(new Label { Text = global::iomf.ioma("Slave"), Location = new Point(8, 38), AutoSize = true });
            Controls.Add(bus);
            Controls.Add(slave);
        }

        /// <summary>Presets the bus (fixed: the page's configuration decides it) and the slave (-1: any slave can be chosen).</summary>
        public void SetBusNr(bool fixedBus, int busNr, int slaveNr)
        {
            bus.Value = Math.Max(bus.Minimum, Math.Min(bus.Maximum, busNr));
            bus.Enabled = !fixedBus;
            slave.Value = slaveNr < 0 ? 0 : Math.Min(slave.Maximum, slaveNr);
            slave.Enabled = !fixedBus || slaveNr < 0;
        }

        public void Diagnose(IDiagnoseProvider dp, List<DiagnoseRequest> requests, ref int storeInterval)
        {
        }

        public void OnDiagnoseResult(object[] results)
        {
        }
    }

    /// <summary>The slaves' state form of a slaves page: the bus and signal counts of the page's configuration. It asks the server nothing of its own.</summary>
    public class MessageForm : Form
    {
        readonly IDataExchange page;
        readonly Label state = new Label { Dock = DockStyle.Fill };

        public MessageForm(IDataExchange page)
        {
            this.page = page;
            Text = global::iomf.ioma("BrowseProfibusSymbols");
            ClientSize = new Size(300, 60);
            Controls.Add(state);
        }

        public void ShowStateMessage(SlavesConfig config)
        {
            state.Text = config == null ? "" : string.Format("{0} {1}: {2} {3}, {4} {5}", global::iomf.ioma("Bus"), config.BusNr,
                config.NrDigitalSignals, global::iomf.ioma("Digital"), config.NrAnalogSignals, global::iomf.ioma("Analog"));
        }

        public void Diagnose(IDiagnoseProvider dp, List<DiagnoseRequest> requests, ref int storeInterval)
        {
        }

        public void OnDiagnoseResult(object[] results)
        {
        }
    }
}

namespace qualelia
{
    /// <summary>
    /// The Profibus slaves form of the generic module page (SlavesGenericModuleControl2): an analog page (m_pageAnalog)
    /// with its grid (m_grid_Analog), the slaves configuration shown (m_config, the link m_activeTab) in the property
    /// grid, and a warning line whose text key ComposeModuleWarningInfo composes. It is made the first time a page
    /// names one of its parts; OnModelChanged shows a configuration, OnClosed leaves it.
    /// </summary>
    internal partial class GenericModuleControl
    {
        CTabPage slavesAnalogPage;
        SlaveSignalGrid slavesAnalogGrid;
        CTabPage slavesDigitalPage;
        SlaveSignalGrid slavesDigitalGrid;
        Panel slavesPanel;
        PictureBox slavesPicture;
        Label slavesWarning;

        /// <summary>The slaves configuration shown.</summary>
        protected IoModuleConfig m_config;

        /// <summary>The id the diagnose provider gave the page's requests (answers under another id are not the page's).</summary>
        protected int m_diagnoseToken = -1;

        /// <summary>The link of the configuration the page shows.</summary>
        protected ConfigLink m_activeTab = ConfigLink.Input;

        protected CTabPage m_pageAnalog { get { BuildSlavesForm(); return slavesAnalogPage; } }
        protected CTabPage m_pageDigital { get { BuildSlavesForm(); return slavesDigitalPage; } }
        protected SlaveSignalGrid m_grid { get { BuildSlavesForm(); return slavesDigitalGrid; } }
        protected Crownwood.DotNetMagic.Controls.TabControl m_tabs => tp_main;
        /// <summary>The General tab, which holds the slaves panel, the module picture and the page's own panel.</summary>
        protected CTabPage m_panelMain { get { BuildSlavesForm(); return tpdg_general; } }
        protected Panel m_panelSlaves { get { BuildSlavesForm(); return slavesPanel; } }
        protected PictureBox m_ProRot { get { BuildSlavesForm(); return slavesPicture; } }

        protected SlaveSignalGrid m_grid_Analog
        {
            get { BuildSlavesForm(); return slavesAnalogGrid; }
            set { BuildSlavesForm(); slavesAnalogGrid = value; }
        }

        void BuildSlavesForm()
        {
            if (slavesAnalogPage != null)
                return;
            // the slaves pages put bit signals in m_grid_Analog (page m_pageAnalog) and the other signals in m_grid (page m_pageDigital)
            slavesAnalogPage = new CTabPage(global::iomf.ioma("Digital")) { Name = "m_pageAnalog" };
            slavesAnalogGrid = new SlaveSignalGrid { Name = "m_grid_Analog", Dock = DockStyle.Fill };
            slavesAnalogGrid.RowsChanged += OnGridRowsChanged;
            slavesAnalogPage.Controls.Add(slavesAnalogGrid);
            tp_main.TabPages.Add(slavesAnalogPage);
            slavesDigitalPage = new CTabPage(global::iomf.ioma("Analog")) { Name = "m_pageDigital" };
            slavesDigitalGrid = new SlaveSignalGrid { Name = "m_grid", Dock = DockStyle.Fill };
            slavesDigitalGrid.RowsChanged += OnGridRowsChanged;
            slavesDigitalPage.Controls.Add(slavesDigitalGrid);
            tp_main.TabPages.Add(slavesDigitalPage);
            // the General tab's slaves form: the module picture and the slaves' settings (the property grid in the slaves panel) above the page's own panel
            slavesPicture = new PictureBox { Name = "m_ProRot", Location = new Point(8, 8), Size = new Size(48, 48) };
            slavesPanel = new Panel { Name = "m_panelSlaves", Location = new Point(16, 60), Size = new Size(338, 400), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
            tpdg_general.Controls.Add(slavesPicture);
            tpdg_general.Controls.Add(slavesPanel);
            slavesPanel.BringToFront();
            propertyGrid.Parent = slavesPanel;
            propertyGrid.Dock = DockStyle.Fill;
            slavesWarning = new Label { Name = "warningLabel", Dock = DockStyle.Bottom, Height = 20, ForeColor = Color.DarkRed };
            tpdg_general.Controls.Add(slavesWarning);
            propertyGrid.PropertyValueChanged += (s, e) => UpdatePropertyGridControls(s, e);
        }

        /// <summary>A slaves configuration (type) was selected: the property grid shows it and the warning follows.</summary>
        public virtual void OnModelChanged(object sender, object type)
        {
            BuildSlavesForm();
            m_config = type as IoModuleConfig;
            propertyGrid.SelectedObject = m_config;
            UpdateData();
            UpdateInterface();
            UpdateWarning();
        }

        /// <summary>The controls follow the configuration's read-only state.</summary>
        protected virtual void UpdateInterface()
        {
            if (slavesAnalogGrid != null)
                slavesAnalogGrid.View.OptionsBehavior.Editable = m_config == null || !m_config.IsReadOnly;
            if (slavesDigitalGrid != null)
                slavesDigitalGrid.View.OptionsBehavior.Editable = m_config == null || !m_config.IsReadOnly;
        }

        /// <summary>The page's diagnose requests go to the provider (the base page asks none).</summary>
        public virtual void Diagnose(IDiagnoseProvider dp)
        {
        }

        /// <summary>An answer to the page's requests (token: the id the provider gave them).</summary>
        public virtual void OnDiagnoseResult(string what, int token, object[] results)
        {
        }

        /// <summary>The window hands the page its diagnose provider.</summary>
        public void ionl(IDiagnoseProvider provider)
        {
            if (provider != null)
                Diagnose(provider);
        }

        public void iomac(string name, int id, object[] results)
        {
            OnDiagnoseResult(name, id, results);
        }

        /// <summary>Shows the configuration's settings: the General tab.</summary>
        protected void ShowModuleProperties()
        {
            tp_main.SelectedTab = tpdg_general;
        }

        /// <summary>The configuration's signal counts went from none to some: the grids are made anew.</summary>
        protected void OnModelTemplateChanged()
        {
            UpdateData();
        }

        /// <summary>The grids list the configuration's signals: as many analog and bit rows as it counts (existing rows stay).</summary>
        protected void UpdateData()
        {
            BuildSlavesForm();
            SlavesConfig config = m_config as SlavesConfig;
            if (config == null)
                return;
            slavesDigitalGrid.SetRows(Resize<SlaveAnalogSignal>(slavesDigitalGrid.DataSource as List<SlaveAnalogSignal>, config.NrAnalogSignals));
            slavesAnalogGrid.SetRows(Resize<SlaveDigitalSignal>(slavesAnalogGrid.DataSource as List<SlaveDigitalSignal>, config.NrDigitalSignals));
            UpdateInterface();
        }

        static List<T> Resize<T>(List<T> rows, int count) where T : SlaveSignal, new()
        {
            rows = rows ?? new List<T>();
            while (rows.Count < count)
                rows.Add(new T { BusNr = 0 });
            if (rows.Count > count)
                rows.RemoveRange(count, rows.Count - count);
            return rows;
        }

        /// <summary>The page is left: it shows no configuration any more.</summary>
        public virtual void OnClosed()
        {
            m_config = null;
            if (slavesAnalogPage != null)
                propertyGrid.SelectedObject = null;
        }

        /// <summary>A setting of the configuration changed: the grid shows its rows again.</summary>
        protected virtual void UpdatePropertyGridControls(object sender, PropertyValueChangedEventArgs e)
        {
            slavesAnalogGrid?.RefreshDataSource();
            UpdateWarning();
        }

        /// <summary>The rows of a grid changed: the warning follows.</summary>
        protected void OnGridRowsChanged(object sender, RowsChangedEventArgs e)
        {
            UpdateWarning();
        }

        /// <summary>The warning of the configuration's link: a read-only configuration warns that it can't be edited, else its slaves' warning.</summary>
        protected virtual void ComposeModuleWarningInfo(ModuleWarningInfoEventArgs info, ConfigLink configLink, bool isReadOnly)
        {
            info.warningType = isReadOnly ? 2 : 1;
            info.warningText = isReadOnly ? "SlavesWarning.ReadOnly" : "SlavesWarning." + configLink;
        }

        void UpdateWarning()
        {
            if (slavesWarning == null)
                return;
            if (m_config == null)
            {
                slavesWarning.Text = "";
                return;
            }
            ModuleWarningInfoEventArgs info = new ModuleWarningInfoEventArgs();
            ComposeModuleWarningInfo(info, m_activeTab, m_config.IsReadOnly);
            slavesWarning.Text = global::iomf.ioma(info.warningText);
        }
    }
}
