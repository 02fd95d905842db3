/*
 * Wraps a TimeTableControl for the time view: the constructor builds it from the TimeManager with
 * the wrapper passed in and docks it to fill, and PrintTo draws the base content before the inner
 * table prints into the same rectangle.
 */
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class TimeTableControlWrapper : CustomPrintControlChild, ITableControl
    {
        private TimeTableControl control;
        private TimeManager timeManager;

        public TimeTableControlWrapper(CustomPrintControlChild parent, TimeManager slaveManager)
            : base(parent)
        {
            timeManager = slaveManager;

            control = new TimeTableControl(slaveManager, this);
            this.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        public TimeTableControl TimeTableControl => control;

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
