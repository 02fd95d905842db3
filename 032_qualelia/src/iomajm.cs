/// <summary>
/// The DTBox address book manager under its obfuscated name: its instance iomajm.ioma is DTBoxBrand's
/// (the DTBox brand's address books, kept in the client's DTBox cache folder and synchronised with the
/// server); ioca(book), ioma(table) and iodx(force) are DTBoxBrand's own. The obfuscated class named its
/// instance and its method ioma(table) alike, which one C# class can't hold, so this one holds the instance.
/// </summary>
internal static class iomajm
{
    public static qualelia.ADM.DTBoxBrand ioma
    {
        get { return qualelia.ADM.DTBoxBrand.Instance; }
    }
}
