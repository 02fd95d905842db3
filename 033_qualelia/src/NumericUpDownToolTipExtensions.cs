using DevExpress.Utils;
using System.Windows.Forms;


/// <summary>
/// add tooltip to a numeric updown and all its child controls
/// </summary>
public static class NumericUpDownToolTipExtensions {
    /// <summary>
    /// The tooltip is also set on each child control, so it shows while the mouse is over the edit
    /// part or the arrow buttons.
    /// </summary>
    public static void SetNumericToolTip(this ToolTipController controller, NumericUpDown numericUpDown, string toolTipText) {
        controller.SetToolTip(numericUpDown, toolTipText);
        foreach(Control childControl in numericUpDown.Controls) {
            controller.SetToolTip(childControl, toolTipText);
        }
    }
}
