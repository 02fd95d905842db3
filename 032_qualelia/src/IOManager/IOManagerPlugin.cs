using System.Linq;
using System.Windows.Forms;

namespace IOManager
{
    /// <summary>
    /// The I/O manager as its PQU pages reach it: the open I/O manager window (Instance: iomjp.ape, null while none
    /// is open, made or disposed), whose tree shows an item's node anew (UpdateNode) or selects it (SelectNode); imageList
    /// holds the tree's images.
    /// </summary>
    class IOManagerPlugin
    {
        readonly iomjp window;

        IOManagerPlugin(iomjp window)
        {
            this.window = window;
        }

        public static IOManagerPlugin Instance
        {
            get
            {
                iomjp open = iomjp.ape;
                return open == null ? null : new IOManagerPlugin(open);
            }
        }

        public void UpdateNode(object item) => window.UpdateNodeOf(item);

        public void SelectNode(object item) => window.SelectNodeOf(item);

        public ImageList imageList => window.TreeImages ?? new ImageList();
    }

    /// <summary>The I/O manager's texts by key (IOManagerResources' texts).</summary>
    static class LanguageResources
    {
        public static string GetString(string key) => qualelia.Client.IOManagerResources.ResourceManager.GetString(key) ?? key;
    }
}
