using System.Windows.Forms;

namespace qualelia.HD.Client
{
    /// <summary>The nodes of HD signal trees.</summary>
    public partial class HdTreeNodes
    {
        static ImageList moduleImages;

        /// <summary>The module images the host program shows for module nodes, shared by all trees.</summary>
        public static ImageList ModuleImages { get { return moduleImages; } }

        public static void SetModuleImages(ImageList list)
        {
            moduleImages = list;
        }
    }
}
