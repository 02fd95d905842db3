using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Settings of a PQU unit (iocavw: its power calculation mode and modules), edited in place in a property
/// grid; the caller updates the tree after the dialog either way.
/// </summary>
public class iomfg : PropertyGridForm
{
    public iomfg(iocavw unit)
        : base(unit.Name, new Size(420, 480), unit, false)
    {
    }
}
