/// <summary>The signal grids of the module pages under the names the module panels use.</summary>
public partial class ModuleControl
{
    protected z analogGrid => iomdd;
    protected z digitalGrid => iomde;
}
