using System;
using System.Collections;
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
        public GridView View => (GridView)MainView;

        public event EventHandler<RowsChangedEventArgs> RowsChanged;

        public void SetRows(IList rows)
        {
            DataSource = rows;
            RowsChanged?.Invoke(this, new RowsChangedEventArgs(rows == null ? 0 : rows.Count));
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
        Label slavesWarning;

        /// <summary>The slaves configuration shown.</summary>
        protected IoModuleConfig m_config;

        /// <summary>The link of the configuration the page shows.</summary>
        protected ConfigLink m_activeTab = ConfigLink.Input;

        protected CTabPage m_pageAnalog { get { BuildSlavesForm(); return slavesAnalogPage; } }

        protected SlaveSignalGrid m_grid_Analog
        {
            get { BuildSlavesForm(); return slavesAnalogGrid; }
            set { BuildSlavesForm(); slavesAnalogGrid = value; }
        }

        void BuildSlavesForm()
        {
            if (slavesAnalogPage != null)
                return;
            slavesAnalogPage = new CTabPage(global::iomf.ioma("Analog")) { Name = "m_pageAnalog" };
            slavesAnalogGrid = new SlaveSignalGrid { Name = "m_grid_Analog", Dock = DockStyle.Fill };
            slavesAnalogGrid.RowsChanged += OnGridRowsChanged;
            slavesAnalogPage.Controls.Add(slavesAnalogGrid);
            tp_main.TabPages.Add(slavesAnalogPage);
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
            UpdateWarning();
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
