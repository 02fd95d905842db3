using System.Windows.Forms;

/// <summary>Small helpers of the connection pages' editors.</summary>
internal static class GuiUtils
{
    /// <summary>Makes a number box read only (disable) or editable again with the given step of its arrows.</summary>
    public static void EnableNumericEditor(NumericUpDown editor, bool disable, int increment)
    {
        editor.ReadOnly = disable;
        editor.Increment = disable ? 0 : increment;
    }
}
