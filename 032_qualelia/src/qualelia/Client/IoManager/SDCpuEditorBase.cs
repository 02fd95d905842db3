using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The window the SIMADYN D/TDC validation dialog (SDCpuDiagForm) reports to: Okay gets the chosen
    /// continue mode (Abort with no provider). The validation window iomdf is this window.
    /// </summary>
    public abstract class SDCpuEditorBase : Form
    {
        public abstract void Okay(ContinueModeEnum mode, ISDCRequestInfoProvider provider);
    }
}
