global using GridLayoutInfo = iomcm;
global using ModuleConfigGrid = z;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;

// What the base of the S7 symbol module pages (qualelia.FORMS.DRIVERMODULES.JALLANEX.BaseS7ModuleControl) is written
// against, joined to the generic module page: the module page base's hooks under its names, the signal grid with
// its menu and value-change events, the S7 symbol tables of the CPUs' address books and the two S7 windows that
// fill the grids (operand insert, symbol lookup).

/// <summary>The layout of a signal grid, under the name the S7 module pages use: LayoutName is the name it is kept under.</summary>
public partial class iomcm
{
    public string LayoutName { get; set; } = "";
}

/// <summary>
/// The signal grid of a module page with the S7 pages' events, under their name ModuleConfigGrid: its context menu
/// is shown (GridMenuShowing, from iomj) and a signal's value was changed (ConnectorValueChanged, from PropertyValueChanged).
/// </summary>
public partial class z
{
    GridMenuShowingHandler gridMenuShowing;
    ConnectorValueChangedHandler connectorValueChanged;
    bool menuJoined, valueJoined;

    public event GridMenuShowingHandler GridMenuShowing
    {
        add
        {
            if (!menuJoined)
            {
                menuJoined = true;
                iomj += (s, e) => gridMenuShowing?.Invoke(this, new GridMenuShowingEventArgs(new GridMenu(e.TopMenu, e.HitInfo?.Column)));
            }
            gridMenuShowing += value;
        }
        remove { gridMenuShowing -= value; }
    }

    public event ConnectorValueChangedHandler ConnectorValueChanged
    {
        add
        {
            if (!valueJoined)
            {
                valueJoined = true;
                PropertyValueChanged += (s, e) => connectorValueChanged?.Invoke(this, new ConnectorValueChangedEventArgs(e.ioma, e.iomb, e.iomd, e.iome));
            }
            connectorValueChanged += value;
        }
        remove { connectorValueChanged -= value; }
    }
}

/// <summary>The signal grid of an S7 module with data types: the symbol column is shown while the module is symbolic.</summary>
public class S7DataTypeModuleConfigGrid : ModuleConfigGrid
{
    bool symbolic;

    public bool Symbolic
    {
        get { return symbolic; }
        set
        {
            symbolic = value;
            GridColumn column = GridView.Columns["S7Symbol"];
            if (column != null)
                column.Visible = value;
        }
    }
}

/// <summary>The context menu of a signal grid: the column it was opened on and its entries.</summary>
public class GridMenu
{
    public GridMenu(ContextMenuStrip menu, GridColumn column)
    {
        Items = menu.Items;
        Column = column;
    }

    public GridColumn Column { get; }
    public ToolStripItemCollection Items { get; }
}

public class GridMenuShowingEventArgs : EventArgs
{
    public GridMenuShowingEventArgs(GridMenu menu) { Menu = menu; }
    public GridMenu Menu { get; }
}

public delegate void GridMenuShowingHandler(object sender, GridMenuShowingEventArgs e);

/// <summary>A signal's value was changed in a grid: the signal, the field, whether the change came from code, the row object.</summary>
public class ConnectorValueChangedEventArgs : EventArgs
{
    public ConnectorValueChangedEventArgs(iocbao connector, string fieldName, bool isInternal, object dataObject)
    {
        Connector = connector;
        FieldName = fieldName;
        IsInternal = isInternal;
        DataObject = dataObject;
    }

    public iocbao Connector { get; }
    public string FieldName { get; }
    public bool IsInternal { get; }
    public object DataObject { get; }
}

public delegate void ConnectorValueChangedHandler(object sender, ConnectorValueChangedEventArgs e);

namespace qualelia.Client.IoManager
{
    /// <summary>The settings the module pages share: English is set when the I/O manager shows English texts (operands are then written with English mnemonics).</summary>
    public class ModuleShared
    {
        public static readonly ModuleShared Instance = new ModuleShared();
        public bool English => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName != "de";
    }

    /// <summary>A module configuration as the S7 module pages read it: read-only state, the shared settings and its analog and digital signals.</summary>
    public interface IModuleConfiguration
    {
        bool IsReadOnly { get; }
        ModuleShared Shared { get; }
        Array GetAnalogConnectors(IoDirection direction, bool all);
        Array GetDigitalConnectors(IoDirection direction, bool all);
    }

    /// <summary>The module page base's hooks under the names the S7 module pages use, joined to the generic page's.</summary>
    public partial class ModuleControlBase
    {
        /// <summary>The module shown, as a module configuration (null for a module that is none).</summary>
        protected IModuleConfiguration _configuration => iomcz as IModuleConfiguration;
        protected ModuleShared _shared => ModuleShared.Instance;
        protected IoDirection _direction => iomdf;

        protected override z ionf(bool digital) => GetModuleConfigGrid(digital);

        /// <summary>Builds the grid of the digital (true) or analog signals.</summary>
        protected virtual ModuleConfigGrid GetModuleConfigGrid(bool digital) => new z();

        protected override void OnPropGridChanged(object s, PropertyValueChangedEventArgs e) => propGrid_PropertyValueChanged(s, e);
        protected virtual void propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) { }

        protected override void manageEnableState() => UpdateReadOnlyState();
        protected virtual void UpdateReadOnlyState() { }

        public override void DoDataBind(object cfg, object rootCfg) => InitConfiguration(cfg, rootCfg);
        /// <summary>The module (configuration) was shown.</summary>
        public virtual void InitConfiguration(object configuration, object caller) { }

        public override void ActivateView(object module, object context) => Activated();
        /// <summary>The page was shown again.</summary>
        public virtual void Activated() { }

        protected override void iomaz(iomcm layout, iocahb direction, bool analog)
        {
            base.iomaz(layout, direction, analog);
            InitGrid(layout, direction, !analog);
        }

        /// <summary>The layout of a signal grid is set up.</summary>
        protected virtual void InitGrid(GridLayoutInfo layout, IoDirection direction, bool digital) { }

        /// <summary>Lays out the link buttons of the general page's panels: each visible one follows the one before.</summary>
        protected void PositionButtons()
        {
            foreach (Control panel in iomcw.Controls)
            {
                if (!(panel is Panel))
                    continue;
                List<LinkLabel> links = new List<LinkLabel>();
                foreach (Control c in panel.Controls)
                    if (c is LinkLabel && c.Visible)
                        links.Add((LinkLabel)c);
                links.Sort((a, b) => a.Top != b.Top ? a.Top.CompareTo(b.Top) : a.Left.CompareTo(b.Left));
                int x = links.Count > 0 ? links[0].Left : 0;
                foreach (LinkLabel link in links)
                {
                    link.Left = x;
                    x += link.Width + 8;
                }
            }
        }

        /// <summary>Lays out the pages of the module anew (after the number of its signals changed).</summary>
        protected void Initialize() => iomag(false);

        /// <summary>Reads the signals of the grids again.</summary>
        protected void InitDataGrid()
        {
            iomdd.iombw();
            iomde.iombw();
        }
    }
}
