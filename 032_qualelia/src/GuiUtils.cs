using System.Windows.Forms;

/// <summary>Small helpers of the connection pages' editors.</summary>
internal static class GuiUtils
{
    /// <summary>Makes a number box read only (disable) or editable again, as qualeliaLogic.iomjm.ioma does.</summary>
    public static void EnableNumericEditor(NumericUpDown editor, bool disable, int increment)
    {
        qualeliaLogic.iomjm.ioma(editor, disable, increment);
    }
}
