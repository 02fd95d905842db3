/*
 * Subclasses the DotNetMagic tab control without adding behavior; only its designer docking
 * differs.
 */
using Crownwood.DotNetMagic.Controls;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.TabbedLayout
{
    /// <summary>
    /// Stops the Windows Forms designer from automatically docking this control when placed.
    /// </summary>
    [Docking(DockingBehavior.Never)]
    internal class CustomTabControl : Crownwood.DotNetMagic.Controls.TabControl
    {
        public CustomTabControl()
        {

        }
    }
}
