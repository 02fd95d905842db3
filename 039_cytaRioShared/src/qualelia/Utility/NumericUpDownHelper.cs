/*
 * Extension helpers for WinForms NumericUpDown that lock or unlock a spinner, read its value as an
 * int, and write values clamped to Minimum..Maximum.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Utility
{
    public static class NumericUpDownHelper
    {
        /// <summary>Locks the spinner (no typing, no arrow steps) or unlocks it with the given step.</summary>
        public static void SetReadOnly(NumericUpDown spinner, bool readOnly, int step)
        {
            spinner.ReadOnly = readOnly;
            spinner.Increment = readOnly ? 0 : step;
        }

        public static int GetIntValue(this NumericUpDown spinner)
        {
            // Convert.ToInt32 rounds a fractional decimal to the nearest integer, halves to even.
            return Convert.ToInt32(spinner.Value);
        }

        public static void SetIntValue(this NumericUpDown spinner, int value)
        {
            // Clamping avoids the exception Value throws outside its range; with Minimum 0 and
            // Maximum 10, 15 becomes 10.
            spinner.Value = Math.Max(spinner.Minimum, Math.Min(spinner.Maximum, value));
        }

        public static void SetDecimalValue(this NumericUpDown spinner, decimal value)
        {
            spinner.Value = Math.Max(spinner.Minimum, Math.Min(spinner.Maximum, value));
        }
    }
}
