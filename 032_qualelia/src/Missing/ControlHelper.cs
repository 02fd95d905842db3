using System.Windows.Forms;

/// <summary>Read-only state of a page's number boxes: a read-only box neither takes typing nor steps (its increment is 0).</summary>
internal static class ControlHelper
{
    public static void SetReadOnly(NumericUpDown box, bool readOnly, decimal increment)
    {
        box.ReadOnly = readOnly;
        box.Increment = readOnly ? 0 : increment;
    }
}
