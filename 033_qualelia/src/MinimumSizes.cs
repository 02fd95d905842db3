using System.Drawing;
using System.Windows.Forms;

/// <summary>The minimum sizes of the client's form and control, taken before a display style changes
/// the window and put back when the default style returns (ClientInstanceControl.UpdateDisplayStyle).</summary>
internal static class MinimumSizes
{
    /// <summary>Snapshot of the minimum sizes of form and control.</summary>
    public static object Take(Form form, Control control)
    {
        return new Size[] { form.MinimumSize, control.MinimumSize };
    }

    /// <summary>Puts back the minimum sizes of a snapshot taken by Take(form, control).</summary>
    public static void Restore(Form form, object snapshot, Control control)
    {
        Size[] sizes = (Size[])snapshot;
        form.MinimumSize = sizes[0];
        control.MinimumSize = sizes[1];
    }
}
