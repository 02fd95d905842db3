using System.Windows.Forms;

/// <summary>Read-only state of a page's number boxes: a read-only box neither takes typing nor steps (qualeliaLogic.iomjm.ioma).</summary>
internal static class ControlHelper
{
    public static void SetReadOnly(NumericUpDown box, bool readOnly, decimal increment)
    {
        qualeliaLogic.iomjm.ioma(box, readOnly, (int)increment);
    }
}
