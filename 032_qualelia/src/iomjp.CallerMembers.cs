using System.Linq;
using System.Windows.Forms;

// Members of the main window that its callers use and no piece of iomjp declares.
public partial class iomjp : Form
{
    /// <summary>
    /// The open main window of the I/O manager (the most recently opened one), else the one being made or disposed
    /// (Current, set by the window's constructor and cleared at the end of its Dispose), or null: the pages it
    /// disposes after it has closed reach it, as the PVI and Logix pages' Dispose do.
    /// </summary>
    public static iomjp ape => Application.OpenForms.OfType<iomjp>().LastOrDefault() ?? Current;

    public static iomjp Instance => ape;

    /// <summary>The window's title, the caption of its message boxes.</summary>
    public string GetCaption() => Text;

    /// <summary>The multi-station page changed the station's role: its node (the selected one) shows whether the role is on.</summary>
    public void UpdateTreeForMultiStationMode(bool active) => iombw(active);

    /// <summary>Takes a panel out of its parent and disposes it when <paramref name="dispose"/> is set; null is ignored.</summary>
    public static void iomi(Control control, bool dispose)
    {
        if (control == null)
            return;
        control.Parent?.Controls.Remove(control);
        if (dispose)
            control.Dispose();
    }
}
