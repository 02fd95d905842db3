/*
 * Writes a double, float or long into a NumericUpDown, clamping it to the control's Minimum and
 * Maximum instead of letting an out-of-range value fail.
 */
using System;
using System.Windows.Forms;

namespace qualelia.Views.Gauges
{
    static class Utils
    {
        public static void SetValue(NumericUpDown ud, Double d)
        {
            try
            {
                // With Minimum 0 and Maximum 100, 250 becomes 100 and -5 becomes 0.
                ud.Value = Math.Max(ud.Minimum, Math.Min(ud.Maximum, (decimal)d));
            }
            catch { }
        }
        public static void SetValue(NumericUpDown ud, Single f)
        {
            try
            {
                // NaN, infinity or a float too large for decimal makes the cast throw, so the
                // control keeps its previous value.
                ud.Value = Math.Max(ud.Minimum, Math.Min(ud.Maximum, (decimal)f));
            }
            catch { }
        }
        public static void SetValue(NumericUpDown ud, Int64 l)
        {
            try
            {
                ud.Value = Math.Max(ud.Minimum, Math.Min(ud.Maximum, (decimal)l));
            }
            catch { }
        }
    }
}
