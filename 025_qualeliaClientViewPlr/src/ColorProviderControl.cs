using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr
{
    /// <summary>
    /// Preferences node of the colours, listed at the top level when the host is not an IViewHost3
    /// (such a host offers no colour service of its own). The node is its own page.
    /// </summary>
    public class ColorProviderControl : UserControl, IViewPreferencesNode
    {
        public ColorProviderControl()
        {
            Name = "ColorProviderControl";
        }

        public string NodeName => "Colors";

        public Image NodeImage => Resources.imgColors;

        public List<IViewPreferencesNode> Nodes { get; } = new List<IViewPreferencesNode>();

        public Control PreferencesControl => this;
    }
}
