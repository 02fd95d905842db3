using System.Collections.Generic;
using System.Windows.Forms;

public partial class iomjp
{
    /// <summary>Deletes the address books of a physical id on the server (all of them when names is null), asking first (iomhl).</summary>
    public void DeleteDevice(int physId, List<string> names, IWin32Window owner)
    {
        iomhl(physId, names, owner);
    }
}
