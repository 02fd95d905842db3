using System.Windows.Forms;

namespace qualelia.Module.Common
{
    /// <summary>The page of an MCOM module: the owner its diagnostics view (MCOMDiagControl) is made for.</summary>
    public class MCOMModuleControl : UserControl
    {
    }
}
