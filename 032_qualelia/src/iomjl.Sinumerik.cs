/// <summary>The configuration of the module a page shows (the Sinumerik module page builds its source editors from it).</summary>
public partial class iomjl
{
    protected iocagx iomda => this.iomcz?.iocc;
}
