/// <summary>The host of the I/O manager's pages: the open main window (the owner of their dialogs and messages).</summary>
internal static class IIOManagerPage
{
    public static iomjp ParentForm => iomjp.ape;
}
