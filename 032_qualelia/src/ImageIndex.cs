/// <summary>Images of the window's toolbar image list (iomjp.ToolbarImages) the profile editors show on their export entries.</summary>
public enum ImageIndex
{
    ExportCurrentProfile_Small = 3,
    ExportSomeProfiles_Small = 14
}
