using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// The image strip of the address selectors and the indexes of their entries' images: the
    /// symbol picker's strip (iomadt), as the address book combo iomacy uses it: No for "no
    /// address book", New for the entry that creates one, Known for an address of the book,
    /// Unknown for an address the book does not hold.
    /// </summary>
    internal static class AutoCompleteImageList
    {
        public static ImageList Create()
        {
            return iomadt.ioma();
        }

        public static int No
        {
            get { return iomadt.ccr; }
        }

        public static int New
        {
            get { return iomadt.ccq; }
        }

        public static int Known
        {
            get { return iomadt.ccs; }
        }

        public static int Unknown
        {
            get { return iomadt.ccp; }
        }
    }
}
