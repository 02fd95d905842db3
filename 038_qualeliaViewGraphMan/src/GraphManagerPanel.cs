/*
 * A Windows Forms panel that hosts graph controls and serves offline printing. It reports its
 * client area as its pixel size and prints by delegating to its first child that implements
 * IPrintable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Client.View;
using qualelia.Logging;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// DockingBehavior.Never keeps the designer from offering to dock this panel in its parent.
    /// </summary>
    [Docking(DockingBehavior.Never)]
    public class GraphManagerPanel : Panel, IPrintableOffline
    {
        #region IPrintableOffline Member

        public Size PixelSize
        {
            get { return ClientSize; }
        }

        #endregion

        #region IPrintable Members

        /// <summary>
        /// Children are visited in Controls order; if none is printable, nothing is drawn.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            foreach (Control child in Controls)
            {
                IPrintable ctrl = child as IPrintable;
                if (ctrl != null)
                {
                    ctrl.Print(printGfx, printRect);
                    break; // only print the first one
                }
            }
        }

        public System.Collections.Generic.List<PrintObject> GetPrintableObjects()
        {
            List<PrintObject> list = new List<PrintObject>();
            // Always one picture entry, with an empty Guid and the Recorder resource image,
            // whatever the panel holds.
            PrintObject child = new PrintObject(PrintCommand.Picture, Guid.Empty, Properties.Resources.Recorder);
            list.Add(child);
            return list;
        }

        /// <summary>
        /// The print command and its info are ignored.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect, PrintCommand printCommand, object[] printCommandInfo)
        {
            Print(printGfx, printRect);
        }

        #endregion
    }
}
