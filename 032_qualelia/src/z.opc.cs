using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.IoConfiguration;

// The signal grid under the names the OPC module page (OPCModuleControl) uses: its row type
// (SetModuleTemplate), the module's signals it shows (Init), new rows the page makes in the module
// (CreateItem, the Insert key), changed cells, the right-click menu and the cell tool tips.
public partial class z
{
    /// <summary>The page makes a new signal (item) in the module for a new row; null: none made.</summary>
    public delegate void CreateItemHandler(iocalv module, bool analog, out object newItem);

    CreateItemHandler createItem;
    EventHandler<GridCellChangedEventArgs> cellChanged;
    EventHandler<CellToolTipEventArgs> cellToolTip;
    ToolTip toolTips;
    bool hooked;

    public GridView View => this.iomb;

    public void SetModuleTemplate(Type rowType) => this.SetRowType(rowType);

    public void Init(iocalv module, bool analog, bool readOnly) => this.Init(module, analog, readOnly, ConfigurationType.Working);

    /// <summary>
    /// Shows the module's analog or binary signals: in the working configuration all of them, in
    /// diagnostics only the active ones (those acquired); read only modules can't be edited.
    /// </summary>
    public void Init(iocalv module, bool analog, bool readOnly, ConfigurationType type)
    {
        this.iombv(module, analog, type == ConfigurationType.Working, analog ? iocahb.All : iocahb.Digital);
        this.AllowEdit = !readOnly;
    }

    public bool AllowEdit
    {
        get { return this.iomb.OptionsBehavior.Editable; }
        set { this.iomb.OptionsBehavior.Editable = value; }
    }

    /// <summary>Reads the module's signals again (after items were added or removed).</summary>
    public void RefreshData() => this.iombw();

    public event CreateItemHandler CreateItem
    {
        add { this.Hook(); this.createItem += value; }
        remove { this.createItem -= value; }
    }

    public event EventHandler<GridCellChangedEventArgs> CellChanged
    {
        add { this.Hook(); this.cellChanged += value; }
        remove { this.cellChanged -= value; }
    }

    public event EventHandler<GridContextMenuEventArgs> ContextMenuShowing
    {
        add { this.iomj += value; }
        remove { this.iomj -= value; }
    }

    /// <summary>Asks for the tool tip of the cell under the mouse (sender: the grid view).</summary>
    public event EventHandler<CellToolTipEventArgs> CellToolTip
    {
        add { this.Hook(); this.cellToolTip += value; }
        remove { this.cellToolTip -= value; }
    }

    /// <summary>Adds a row: the page makes the new signal in the module, the grid shows and focuses it.</summary>
    public void AddItem()
    {
        if (this.createItem == null || !this.AllowEdit)
            return;
        object item;
        this.createItem(this.Module, this.ioma.Analog, out item);
        if (item == null)
            return;
        this.iombw();
        this.iombn(item as iocbao);
    }

    void Hook()
    {
        if (this.hooked)
            return;
        this.hooked = true;
        this.iomh += (sender, e) => this.cellChanged?.Invoke(this, new GridCellChangedEventArgs(e.iomb, e.iome, e.iomc));
        this.grid.KeyDown += (sender, e) =>
        {
            if (e.KeyCode == Keys.Insert)
                this.AddItem();
        };
        this.grid.MouseMove += this.OnGridMouseMove;
    }

    void OnGridMouseMove(object sender, MouseEventArgs e)
    {
        if (this.cellToolTip == null)
            return;
        GridHitInfo hit = this.iomb.CalcHitInfo(e.Location);
        string text = "";
        if (hit.Column != null && hit.RowHandle >= 0)
        {
            CellToolTipEventArgs args = new CellToolTipEventArgs(hit.Column, hit.RowHandle);
            this.cellToolTip(this.iomb, args);
            text = args.TipText ?? "";
        }
        if (this.toolTips == null)
            this.toolTips = new ToolTip();
        if (this.toolTips.GetToolTip(this.grid) != text)
            this.toolTips.SetToolTip(this.grid, text);
    }
}
