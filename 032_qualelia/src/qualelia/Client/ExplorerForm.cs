using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>A window that shows an I/O configuration document (Document) in a tree.</summary>
    public class ExplorerForm : Form
    {
        public object Document { get; set; }
    }
}
