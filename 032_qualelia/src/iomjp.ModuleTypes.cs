using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

// The module-type filter of the main window's add menus (iocalf's table says which types are offered).
public partial class iomjp : Form
{
    /// <summary>The module types of <paramref name="types"/> that the add menus offer (null stays null).</summary>
    public static ModuleType[] iomby(ModuleType[] types)
    {
        return types?.Where(t => (bool)iocalf.ioca(t)).ToArray();
    }
}
