/// <summary>Images of the module pages' tab image list (iomjl.iomcv.ImageList) that pages name instead of giving the index.</summary>
public enum AppIcons
{
    Diagnostics = 56,
    Connection = 89
}
