/*
 * Hosts the spectrum band grid inside a printable child control. The constructor keeps the
 * spectrum manager, builds a SpectrumBandsTableControl with the wrapper itself as the second
 * argument, and docks it to fill the wrapper. PrintTo runs the base drawing first and then has the
 * inner control draw into the same rectangle, so the table is drawn over whatever the base drew.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Controls;
using qualelia.View.Utility;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    public class SpectrumBandTableControlWrapper : CustomPrintControlChild, ITableControl
    {
        private SpectrumBandsTableControl control;
        private SpectrumManager spectrumManager;

        public SpectrumBandTableControlWrapper(CustomPrintControlChild printControl, SpectrumManager slaveManager)
            : base(printControl)
        {
            spectrumManager = slaveManager;

            control = new SpectrumBandsTableControl(slaveManager, this);
            this.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        public SpectrumBandsTableControl TableControl => control;

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);

            if (control != null)
            {
                control.Print(printGfx, printRect);
            }
        }
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
        }
    }
}
