using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    /// <summary>The top-level window the PQU settings' dialogs open over: the I/O manager's window.</summary>
    internal static class GuiContainer
    {
        public static IWin32Window theTopLevelPanel => iomjp.ape;
    }
}
