using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;

// The signal grids of the module page: the analog channels (iomdd, on the analog page iomdb) and
// the binary channels (iomde, on the digital page iomdc), each built by the factory ionf, which
// module pages override to give a special grid (e.g. the Dig512 connector grid for binary channels).
public partial class iomjl
{
    z analogChannelGrid;
    z binaryChannelGrid;

    /// <summary>Grid of the analog channels (built on first use; a page may put another grid in its place).</summary>
    public z iomdd
    {
        get { this.ionh(); return this.analogChannelGrid; }
        set { this.analogChannelGrid = this.Attach(value, false); }
    }

    /// <summary>Grid of the binary channels (built on first use; a page may put another grid in its place).</summary>
    public z iomde
    {
        get { this.ionh(); return this.binaryChannelGrid; }
        set { this.binaryChannelGrid = this.Attach(value, true); }
    }

    /// <summary>The binary page and its grid under the names the TCP/IP pages use (a page may put another grid in its place).</summary>
    protected Crownwood.DotNetMagic.Controls.TabPage digitalTab => this.iomdc;
    protected z digitalGrid
    {
        get { return this.iomde; }
        set { this.iomde = value; }
    }

    /// <summary>A signal cell of the binary grid was changed: the property grid shows the module anew.</summary>
    protected void digitalGrid_CellValueChanged(object sender, iomcd e)
    {
        this.iomr();
    }

    /// <summary>Builds the grid of the binary (true) or analog (false) channels.</summary>
    protected virtual z ionf(bool digital)
    {
        return new z();
    }

    /// <summary>Builds both grids and puts them on their pages, once.</summary>
    void ionh()
    {
        if (this.analogChannelGrid != null && this.binaryChannelGrid != null)
            return;
        if (this.analogChannelGrid == null)
        {
            this.analogChannelGrid = this.Attach(this.ionf(false), false);
            this.analogChannelGrid.Dock = DockStyle.Fill;
            this.iomdb.Controls.Add(this.analogChannelGrid);
        }
        if (this.binaryChannelGrid == null)
        {
            this.binaryChannelGrid = this.Attach(this.ionf(true), true);
            this.binaryChannelGrid.iomh += this.digitalGrid_CellValueChanged;
            this.binaryChannelGrid.Dock = DockStyle.Fill;
            this.iomdc.Controls.Add(this.binaryChannelGrid);
        }
    }

    z Attach(z grid, bool digital)
    {
        if (grid == null)
            return null;
        grid.LayoutNeeded = (layout, direction, analog) => this.iomaz(layout, direction, !digital);
        grid.iomf -= this.iombh;
        grid.iomf += this.iombh;
        grid.TableUpdated += () => this.AttachSymbolEditor(grid);
        return grid;
    }

    /// <summary>The page shows its grids once it is loaded, even when no page code touched them before.</summary>
    protected override void OnLoad(EventArgs e)
    {
        this.ionh();
        base.OnLoad(e);
    }

    /// <summary>
    /// Column layout of a grid of the module (analog or binary, in the given direction): names the
    /// layout after the module type and the kind of channel; pages add to it (e.g. ".MinMax").
    /// </summary>
    protected virtual void iomaz(iomcm layout, iocahb direction, bool analog)
    {
        string type = this.iomcz != null ? this.iomcz.iojn.ToString() : "Module";
        layout.wt = type + (analog ? ".Analog" : ".Digital") + (direction == iocahb.Output ? ".Output" : "");
    }

    /// <summary>
    /// Settings that place the signals changed (address, data type, slave number, symbol): the grids
    /// read the signals again (reload) or just show them anew, and the property grid follows.
    /// </summary>
    protected void iomm(bool reload)
    {
        foreach (z grid in new[] { this.analogChannelGrid, this.binaryChannelGrid })
        {
            if (grid == null)
                continue;
            if (reload)
                grid.iombw();
            else
                grid.iomby();
        }
        this.iomr();
    }

    /// <summary>The grid of the page shown (null on the general page).</summary>
    z ShownGrid
    {
        get
        {
            if (this.iomcv.SelectedTab == this.iomdb) return this.iomdd;
            if (this.iomcv.SelectedTab == this.iomdc) return this.iomde;
            return null;
        }
    }

    /// <summary>Copies the selected signals of the grid shown.</summary>
    public virtual void Copy()
    {
        z grid = this.ShownGrid;
        if (grid != null)
            grid.Copy(true);
    }

    /// <summary>Pastes into the grid shown, from its focused signal on.</summary>
    public virtual void Paste()
    {
        z grid = this.ShownGrid;
        if (grid != null && (this.iomcz == null || !this.iomcz.IsReadOnly))
            grid.Paste();
    }

    /// <summary>The status columns of a grid are built: the live value of the signals is one of them.</summary>
    protected virtual void iombh(object sender, iomcl e)
    {
        z grid = sender as z;
        if (grid == null || grid.iomc)
            e.ioma.ioma("CurrentValue");
    }
}
