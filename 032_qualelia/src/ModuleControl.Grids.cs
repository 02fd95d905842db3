// The signal grids of the module pages under the names the PVI connection page uses.
public partial class ModuleControl
{
    protected z _analogGrid => iomdd;
    protected z _digitalGrid => iomde;

    /// <summary>The row numbers of the signal grids are drawn again (after the number of rows changed).</summary>
    protected void UpdateLineNumbering()
    {
        iomdd.iomb.LayoutChanged();
        iomde.iomb.LayoutChanged();
    }
}

public partial class z
{
    /// <summary>Shows the grid's record navigator under the rows.</summary>
    public bool UseEmbeddedNavigator
    {
        get { return this.grid.UseEmbeddedNavigator; }
        set { this.grid.UseEmbeddedNavigator = value; }
    }
}
