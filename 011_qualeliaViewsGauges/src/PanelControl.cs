/*
 * Lets a user edit a gauge container's background color, style preset and update interval, plus a
 * print background color stored on the GaugeStyle. The GaugeContainer setter must be assigned
 * before the color button or interval spinner are used, because their handlers write straight to
 * gc.
 */
using System;
namespace qualelia.Views.Gauges
{
    internal partial class PanelControl : System.Windows.Forms.UserControl
    {
        private GaugeStyle style;
        private Dundas.Gauges.WinControl.GaugeContainer gc;
        public PanelControl(GaugeStyle style)
        {
            InitializeComponent();
            
            this.style = style;
            btnPrintColor.SelectedColor = style.PrintBack;
        }

        public Dundas.Gauges.WinControl.GaugeContainer GaugeContainer
        {
            set
            {
                gc = value;
                // Index 0 is skipped by comboStyle_SelectedIndexChanged, so this resets the list
                // without applying a preset.
                comboStyle.SelectedIndex = 0;
                btnColor.SelectedColor = value.BackFrame.BackColor;
                // Turns the refresh rate into milliseconds and clamps it to 50–10000, so a rate of
                // 4 gives 250.
                udUpdateTime.Value = Decimal.ToInt32(Math.Max(udUpdateTime.Minimum, Math.Min(udUpdateTime.Maximum, (decimal)(1000d / value.RefreshRate))));
            }
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            gc.BackFrame.BackColor = btnColor.SelectedColor;
        }

        private void btnPrintColor_Click(object sender, EventArgs e)
        {
            style.PrintBack = btnPrintColor.SelectedColor;
        }

        private void comboStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (gc != null && comboStyle.SelectedIndex > 0)
            {
                style.Index = comboStyle.SelectedIndex;
                style.ApplyTo(gc);
                // Reapplies the panel's chosen background color after the preset has been applied.
                gc.BackFrame.BackColor = btnColor.SelectedColor;
            }
        }

        private void udUpdateTime_ValueChanged(object sender, EventArgs e)
        {
            // Converts milliseconds back into a rate, so 250 ms gives 4.
            gc.RefreshRate = 1000d / Decimal.ToDouble(udUpdateTime.Value);
        }
    }
}
