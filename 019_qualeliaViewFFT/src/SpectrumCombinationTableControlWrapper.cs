/*
 * Hosts a SpectrumCombinationTableControl, built from the spectrum manager with the wrapper as its
 * second argument and docked to fill this printable child; PrintTo draws the base content first
 * and then the inner control into the same rectangle.
 */
using System.Drawing;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.View.Utility;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.View.FFT
{
    public class SpectrumCombinationTableControlWrapper : CustomPrintControlChild, ITableControl
    {
        private SpectrumCombinationTableControl control;
        private SpectrumManager spectrumManager;

        public SpectrumCombinationTableControlWrapper(CustomPrintControlChild printControl, SpectrumManager slaveManager)
            : base(printControl)
        {
            spectrumManager = slaveManager;

            // The wrapper passes itself, so the table control receives a reference to its host.
            control = new SpectrumCombinationTableControl(slaveManager, this);
            this.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        public SpectrumCombinationTableControl TableControl => control;

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);

            if (control != null)
            {
                control.Print(printGfx, printRect);
            }
        }
    }
}
