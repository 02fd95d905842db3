using System;
using System.Windows.Forms;
using qualelia.Utility;

namespace qualelia.Configuration.IO
{
    /// <summary>
    /// Control to display and select a timespan
    /// </summary>
    public partial class CTimespanSpinControl : UserControl
    {
        /// <summary>
        /// update the controls and display the timespan
        /// </summary>
        /// <param name="value"></param>
        private void UpdateControls(TimeSpan value)
        {
            // Seconds and smaller are not shown, so 1.02:03:45 reads back as 1.02:03:00.
            numericUpDownDays.SetIntValue(value.Days);
            numericUpDownHours.SetIntValue(value.Hours);
            numericUpDownMinutes.SetIntValue(value.Minutes);
        }

        /// <summary>
        /// init
        /// </summary>
        public CTimespanSpinControl()
        {
            InitializeComponent();

            // These ranges match TimeSpan's hour and minute components, so any value shown here
            // round-trips through Value.
            this.numericUpDownMinutes.Minimum = 0;
            this.numericUpDownMinutes.Maximum = 59;
            this.numericUpDownHours.Minimum = 0;
            this.numericUpDownHours.Maximum = 23;
            this.numericUpDownDays.Minimum = 0;
            // days is deliberatly left unlimited

            this.numericUpDownMinutes.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.numericUpDownHours.Anchor =   AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.numericUpDownDays.Anchor =    AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
        }

        /// <summary>
        /// Value of the control
        /// </summary>
        public TimeSpan Value
        {
            get
            {
                // Seconds are always 0.
                return new TimeSpan(numericUpDownDays.GetIntValue(),
                    numericUpDownHours.GetIntValue(),
                    numericUpDownMinutes.GetIntValue(), 0);
            }
            set
            {
                UpdateControls(value);
            }
        }

        /// <summary>
        /// clean up all resources being used
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            } 
            base.Dispose(disposing);
        }
    }
}
