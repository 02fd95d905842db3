/*
 * Hosts a ConfigDisplayTableControl that fills this wrapper and receives both the manager and the
 * wrapper. Print requests run the base printing first and then draw the table into the same
 * rectangle.
 */
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class ConfigDisplayControlWrapper : CustomPrintControlChild, ITableControl
    {
        ConfigDisplayManager configDisplayManager;
        ConfigDisplayTableControl control;

        /// <summary>
        /// constructor (must be created on gui thread!!)
        /// </summary>
        public ConfigDisplayControlWrapper(CustomPrintControlChild parent, ConfigDisplayManager configDisplayManager) 
            : base(parent)
        {
            this.configDisplayManager = configDisplayManager;

            // With Fill docking, the table follows whatever bounds the manager's layout gives this
            // wrapper.
            control = new ConfigDisplayTableControl(configDisplayManager, this);
            this.Controls.Add(control);
            control.Dock = DockStyle.Fill;         
        }

        public ConfigDisplayTableControl ConfigDisplayTableControl
        {
            get { return this.control; }
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);

            // The base output is drawn first, so the table is painted over it in the same print
            // rectangle.
            if (control != null)
                control.Print(printGfx, printRect);
        }

    }
}
