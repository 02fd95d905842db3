// The main window's read-only state (no rights, a read-only configuration or another version), for the link pages.
public partial class iomjp
{
    public bool IsReadOnly => isReadOnly;
}
