using System.Windows.Forms;

/// <summary>Read-only state of input controls that have no full read-only mode of their own.</summary>
internal static class ControlReadOnlyHelper
{
    /// <summary>A read-only spinner takes no typed text and its arrows don't step (qualeliaLogic.iomjm.ioma).</summary>
    public static void SetReadOnly(this NumericUpDown spinner, bool readOnly, decimal increment = 1)
    {
        qualeliaLogic.iomjm.ioma(spinner, readOnly, (int)increment);
    }
}
