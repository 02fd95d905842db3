using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.IO.ControlDescription;
using qualelia.IO.Pdo;
using qualelia.Client;

namespace qualelia.IO.ControlDescription
{
    /// <summary>The control description of a link's data: the data item the main window's enablers follow.</summary>
    public class ControlDataItem
    {
        public string Name { get; set; }
    }

    /// <summary>What the help of a page's control is looked up under: its prefix (the page adds its mode to it).</summary>
    public class ControlDataItemContext
    {
        public string Prefix { get; set; }
    }

    /// <summary>The help topic of a page's control.</summary>
    public class HelpItem
    {
        public string Topic { get; set; }
    }
}

namespace qualelia.IO.Pdo
{
    /// <summary>A link of a process data module: its address (Address2 for 24 bit data), raw data type, bit and whether it is assigned.</summary>
    public class PdoLink
    {
        public string Name { get; set; }
        public int Address { get; set; }
        public int Address2 { get; set; }
        public string RawDataTypeString { get; set; }
        public int BitNr { get; set; }
        [Browsable(false)]
        public bool Digital { get; set; }
        [Browsable(false)]
        public bool Linked { get; set; }
        [Browsable(false)]
        public ControlDataItem DataItem { get; set; } = new ControlDataItem();
    }

    /// <summary>A process data module on a bus device (Owner), with its links.</summary>
    public class PdoModule
    {
        [Browsable(false)]
        public Bus.BusDevice Owner { get; set; }

        [Browsable(false)]
        public PdoLink[] Links { get; set; } = new PdoLink[0];

        public string Name { get; set; }
    }
}

namespace Bus
{
    /// <summary>A bus device that holds process data modules and lays out their links.</summary>
    public class BusDevice
    {
        public List<PdoModule> Modules { get; } = new List<PdoModule>();

        /// <summary>Lays the modules' links out again (after a module's link mode changed); keepAddresses: the links keep their addresses.</summary>
        public void UpdateLinks(bool keepAddresses)
        {
            int address = 0;
            foreach (PdoModule module in Modules)
            {
                if (module is qualelia.Client.FobFastModule fast)
                    fast.BuildLinks();
                foreach (PdoLink link in module.Links)
                {
                    if (!keepAddresses)
                        link.Address = address;
                    address += link.Digital ? 0 : 2;
                }
            }
        }
    }
}

namespace qualelia.Client
{
    /// <summary>How a FOB fast module transfers its analog values: integers or reals, or raw data of 16 or 24 bits (the raw modes only in advanced mode).</summary>
    public enum FastLinkMode
    {
        Integer16bit,
        Real32bit,
        RawData16bit,
        RawData24bit,
    }

    public static class FastLinkModeInfo
    {
        /// <summary>The mode transfers real values.</summary>
        public static bool IsReal(FastLinkMode mode)
        {
            return mode == FastLinkMode.Real32bit;
        }

        /// <summary>The mode transfers raw data (advanced mode only).</summary>
        public static bool IsRaw(FastLinkMode mode)
        {
            return mode == FastLinkMode.RawData16bit || mode == FastLinkMode.RawData24bit;
        }
    }

    /// <summary>
    /// A FOB fast link module: its link mode and whether it is configured in advanced mode. Leaving advanced mode with a
    /// mode simple mode cannot hold (raw data) sets the default mode. Its links: the analog values of the mode (raw
    /// 24 bit data takes a second address) and the digital access.
    /// </summary>
    public class FobFastModule : PdoModule
    {
        bool advanced;

        public FobFastModule()
        {
            BuildLinks();
        }

        [Browsable(false)]
        public bool IsAdvanced
        {
            get { return advanced; }
            set
            {
                advanced = value;
                if (!advanced && !FastModeIsValid())
                    FastLinkMode = FastLinkMode.Integer16bit;
            }
        }

        public FastLinkMode FastLinkMode { get; set; }

        public bool DigitalAccess { get; set; }

        public int AnalogCount { get; set; } = 1;

        /// <summary>The link mode is one simple mode can hold.</summary>
        public bool FastModeIsValid()
        {
            return !FastLinkModeInfo.IsRaw(FastLinkMode);
        }

        /// <summary>Makes the links of the mode: one per analog value, then the digital access's.</summary>
        public void BuildLinks()
        {
            string type = FastLinkMode.ToString();
            var links = new List<PdoLink>();
            for (int i = 0; i < AnalogCount; i++)
                links.Add(new PdoLink { Name = "Analog " + i, RawDataTypeString = type, Address2 = FastLinkMode == FastLinkMode.RawData24bit ? i * 2 + 1 : 0, Linked = true });
            if (DigitalAccess)
                links.Add(new PdoLink { Name = "Digital", RawDataTypeString = "BIT", Digital = true, Linked = true });
            Links = links.ToArray();
        }
    }

    public delegate void RowPropertyChangedHandler(object sender, RowPropertyChangedArgs e);

    /// <summary>A property of a grid row was edited.</summary>
    public class RowPropertyChangedArgs : EventArgs
    {
        public RowPropertyChangedArgs(string propertyName, object row)
        {
            PropertyName = propertyName;
            Row = row;
        }

        public string PropertyName { get; }
        public object Row { get; }
    }

    /// <summary>The grid of a module's analog or digital links (address, raw type, bit); an edit raises RowPropertyChanged.</summary>
    public class ModuleEditGrid : DataGridView
    {
        readonly bool digital;
        PdoModule module;

        public ModuleEditGrid(bool digital)
        {
            this.digital = digital;
            AutoGenerateColumns = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            CellValueChanged += (s, e) =>
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
                    RowPropertyChanged?.Invoke(this, new RowPropertyChangedArgs(Columns[e.ColumnIndex].DataPropertyName, Rows[e.RowIndex].DataBoundItem));
            };
        }

        public event RowPropertyChangedHandler RowPropertyChanged;

        /// <summary>Shows the links of the module.</summary>
        public void SetModule(PdoModule module)
        {
            this.module = module;
            RenewGrid();
        }

        /// <summary>Lists the module's links of the grid's kind again.</summary>
        public void RenewGrid()
        {
            DataSource = module == null ? new List<PdoLink>() : module.Links.Where(l => l.Digital == digital).ToList();
        }
    }
}

namespace qualelia.Utility
{
    /// <summary>The I/O manager's texts (iomf) as the readable pages look them up.</summary>
    public static class RM
    {
        public static string GetString(string key)
        {
            return global::iomf.ioma(key);
        }
    }
}

public partial class iomjp
{
    /// <summary>The data item of the shown link whose settings the window's data item commands follow.</summary>
    public ControlDataItem DataItemEnablers { get; private set; }

    public void InitDataItemEnablers(ControlDataItem item)
    {
        DataItemEnablers = item;
    }
}

namespace qualelia
{
    /// <summary>
    /// The control description form of the generic module page (the FOB fast module page): panelMain holds the module
    /// group (its picture, its settings in moduleProperties, the converter box with the raw data type of its links) and
    /// the link panel with the analog and digital link grids. It is made the first time a page names one of its parts,
    /// over the General tab; OnModuleSelected shows a process data module.
    /// </summary>
    internal partial class GenericModuleControl
    {
        Panel cdMain;
        GroupBox cdGroup;
        PictureBox cdPicture;
        PropertyGrid cdProperties;
        ComboBox cdConverter;
        Panel cdLinks;
        Panel cdSignals;
        ModuleEditGrid cdAnalog;
        ModuleEditGrid cdDigital;

        /// <summary>The process data module shown.</summary>
        protected PdoModule module;

        protected Panel panelMain { get { BuildControlDescription(); return cdMain; } }
        protected GroupBox groupModule { get { BuildControlDescription(); return cdGroup; } }
        protected PictureBox pictureModule { get { BuildControlDescription(); return cdPicture; } }
        protected PropertyGrid moduleProperties { get { BuildControlDescription(); return cdProperties; } }
        protected Panel panelLinks { get { BuildControlDescription(); return cdLinks; } }
        protected Panel panelSignals { get { BuildControlDescription(); return cdSignals; } }
        protected ModuleEditGrid moduleEditAnalog { get { BuildControlDescription(); return cdAnalog; } }
        protected ModuleEditGrid moduleEditDigital { get { BuildControlDescription(); return cdDigital; } }

        void BuildControlDescription()
        {
            if (cdMain != null)
                return;
            cdMain = new Panel { Name = "panelMain", Dock = DockStyle.Fill };
            cdGroup = new GroupBox { Name = "groupModule", Dock = DockStyle.Top, Height = 230, Text = global::iomf.ioma("Module") };
            cdPicture = new PictureBox { Name = "pictureModule", Location = new Point(8, 18), Size = new Size(48, 48) };
            cdProperties = new PropertyGrid { Name = "moduleProperties", Location = new Point(64, 18), Size = new Size(290, 170), ToolbarVisible = false, HelpVisible = false, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            cdConverter = new ComboBox { Name = "converterBox", Location = new Point(64, 194), Size = new Size(180, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            cdGroup.Controls.Add(cdPicture);
            cdGroup.Controls.Add(cdProperties);
            cdGroup.Controls.Add(cdConverter);
            cdLinks = new Panel { Name = "panelLinks", Dock = DockStyle.Fill };
            cdSignals = new Panel { Name = "panelSignals", Dock = DockStyle.Fill };
            cdAnalog = new ModuleEditGrid(false) { Name = "moduleEditAnalog", Dock = DockStyle.Fill };
            cdDigital = new ModuleEditGrid(true) { Name = "moduleEditDigital", Dock = DockStyle.Bottom, Height = 100 };
            cdSignals.Controls.Add(cdAnalog);
            cdSignals.Controls.Add(cdDigital);
            cdLinks.Controls.Add(cdSignals);
            cdMain.Controls.Add(cdLinks);
            cdMain.Controls.Add(cdGroup);
            cdProperties.PropertyValueChanged += (s, e) => tb_ValueChanged(s, e);
            tpdg_general.Controls.Add(cdMain);
            cdMain.BringToFront();
        }

        /// <summary>A process data module (e) was selected: its settings, links and converter box show.</summary>
        public virtual void OnModuleSelected(object sender, object e)
        {
            BuildControlDescription();
            module = e as PdoModule;
            cdProperties.SelectedObject = module;
            cdAnalog.SetModule(module);
            cdDigital.SetModule(module);
            refreshConverterBox(false);
            EnableGridEditingIfLinked();
            setTextInComboBoxes();
            setDisableConverterBox();
        }

        /// <summary>A setting of the module changed: the link grids follow.</summary>
        protected virtual void tb_ValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            cdAnalog.RenewGrid();
            cdDigital.RenewGrid();
            refreshConverterBox(true);
        }

        /// <summary>The help of the page's controls is looked up under the module's kind.</summary>
        protected virtual void PrepareControlContext(ControlDataItemContext context, HelpItem helpItem, bool isLinked)
        {
            context.Prefix = module == null ? "Module" : module.GetType().Name;
            if (helpItem != null)
                helpItem.Topic = context.Prefix;
        }

        /// <summary>Only the rows of assigned links can be edited.</summary>
        protected void EnableGridEditingIfLinked()
        {
            foreach (ModuleEditGrid grid in new[] { cdAnalog, cdDigital })
                foreach (DataGridViewRow row in grid.Rows)
                    row.ReadOnly = !(row.DataBoundItem is PdoLink link && link.Linked);
        }

        /// <summary>The converter box shows the raw data type of the module's first link.</summary>
        protected void setTextInComboBoxes()
        {
            PdoLink first = module?.Links.FirstOrDefault();
            cdConverter.SelectedItem = first?.RawDataTypeString;
        }

        /// <summary>The converter box can be used only while the module has links.</summary>
        protected void setDisableConverterBox()
        {
            cdConverter.Enabled = module != null && module.Links.Length > 0;
        }

        /// <summary>Lists the raw data types of the module's links in the converter box (keepSelection: the selected one stays).</summary>
        protected void refreshConverterBox(bool keepSelection)
        {
            object selected = cdConverter.SelectedItem;
            cdConverter.Items.Clear();
            if (module != null)
                foreach (string type in module.Links.Select(l => l.RawDataTypeString).Where(t => t != null).Distinct())
                    cdConverter.Items.Add(type);
            if (keepSelection && selected != null && cdConverter.Items.Contains(selected))
                cdConverter.SelectedItem = selected;
        }
    }
}
