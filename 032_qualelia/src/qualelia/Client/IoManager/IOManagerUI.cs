using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The shared context menu items of the presenters' tree (MainForm.IOUI): rename and delete are the main window's
    /// items (iomkz iomal, iomaf); properties, update and add designer are this tree's own, and as with the window's
    /// unwired items the tree's owner handles their Click (UpdateItem's Tag names the computer, null for the node's).
    /// </summary>
    public class IOManagerUI
    {
        readonly iomkz m_items;

        public IOManagerUI(iomkz items)
        {
            m_items = items;
            PropertiesItem = new ToolStripMenuItem(iomf.ioma("Properties"));
            UpdateItem = new ToolStripMenuItem(iomf.ioma("Update"));
            AddDesigner = new ToolStripMenuItem(iomf.ioma("AddDesigner"));
        }

        public ToolStripMenuItem RenameItem => m_items.iomal;

        public ToolStripMenuItem DeleteItem => m_items.iomaf;

        public ToolStripMenuItem PropertiesItem { get; }

        public ToolStripMenuItem UpdateItem { get; }

        public ToolStripMenuItem AddDesigner { get; }
    }
}
