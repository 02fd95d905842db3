using System;
using System.Windows.Forms;

/// <summary>
/// Spinner helper of the buffer settings page (FileBufferConfigControl) and of the client's (033) archiver level
/// pages (ArchiverLevelModeCtrl): shows a stored value in a NumericUpDown, clamped into Minimum..Maximum first,
/// because assigning an out-of-range Value throws (a value stored by another client can lie outside the range).
/// </summary>
public static class iomao
{
    public static void ioma(NumericUpDown spinner, double value)
    {
        if (double.IsNaN(value))
            value = (double)spinner.Minimum;
        value = Math.Max((double)spinner.Minimum, Math.Min((double)spinner.Maximum, value));
        spinner.Value = Math.Max(spinner.Minimum, Math.Min(spinner.Maximum, (decimal)value));
    }
}
