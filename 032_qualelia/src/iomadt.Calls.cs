/// <summary>
/// The symbol picker's image strip and icons as the address book pages and combo boxes name them:
/// ioma() makes the strip (CreateImageList); ccn and cco are the icons of a STEP 7 and of a TIA
/// project's address book, ccp of a book that is no longer in the list, ccq of the entry that creates
/// a book, ccr of the entry "no address book", ccs of a SIMOTION book. The strip has no address book
/// icons of its own: the books show the S7 icon, a missing book the S7 icon without PLC, "create" the
/// folder and "none" the not-allowed icon.
/// </summary>
internal partial class iomadt
{
    public static System.Windows.Forms.ImageList ioma()
    {
        return CreateImageList();
    }

    public static int ccn
    {
        get { return IconS7; }
    }

    public static int cco
    {
        get { return IconS7; }
    }

    public static int ccp
    {
        get { return IconS7NoPlc; }
    }

    public static int ccq
    {
        get { return IconFolder; }
    }

    public static int ccr
    {
        get { return IconNotAllowed; }
    }

    public static int ccs
    {
        get { return IconS7; }
    }
}
