using System.Windows.Forms;
using qualelia.Client.View.Plr.Designer.Toolbox.Library.Tree;

namespace qualelia.Client.View.Plr.Designer.Toolbox
{
    /// <summary>
    /// The toolbox window: the built-in view objects by category (DefaultControlsProvider), shown
    /// read-only in a library tree from which tools are dragged onto the surface.
    /// </summary>
    public class DockableToolbox : UserControl
    {
        public DockableToolbox(IViewHost3 host)
        {
            var tree = new LibraryTreeView
            {
                ControlLibraryStore = new DefaultControlsProvider().GetDefaultControls(host),
                Dock = DockStyle.Fill
            };
            tree.Init(host);
            tree.EditEnabled = false;
            Controls.Add(tree);
        }
    }
}
