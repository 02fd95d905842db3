/// <summary>
/// The symbol picker's image strip and icons as the address book pages and combo boxes name them:
/// ioma() makes the strip (CreateImageList); ccn and cco are the icons of a STEP 7 and of a TIA
/// project's address book. The strip has no address book icons of its own: both show the S7 icon.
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
}
