/*
 * Wraps the library toolbox panel in a UserControl so it can be docked, with the panel filling the
 * whole area. The only other state is the components container, which Dispose releases.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Designer.Toolbox.Library.UI;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Designer.Toolbox
{
    public class DockableLibrary : UserControl
    {
        readonly LibraryToolboxPanel panel;
        private IContainer components;

        public DockableLibrary(IViewHost3 host)
        {
            InitializeComponent();
            panel = new LibraryToolboxPanel(host);
            this.Controls.Add(panel);
            panel.Dock = DockStyle.Fill;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
