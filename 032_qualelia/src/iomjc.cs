using System.Collections;
using System.Windows.Forms;

/// <summary>
/// Link information panel of a FOB link whose interface is IDR 32 bits (iomja): an IDR link keeps the
/// link variables and port flags of the standard link, so it shows them with the standard panel (iomjb).
/// </summary>
internal class iomjc : UserControl, iomiz
{
    private readonly iomjb linkInfo = new iomjb();

    public iomjc()
    {
        linkInfo.Dock = DockStyle.Fill;
        Controls.Add(linkInfo);
    }

    public void iooq(iocxh module, ArrayList requests)
    {
        linkInfo.OnShowing(module, requests);
    }

    public void ioor(object[] results)
    {
        linkInfo.OnUpdate(results);
    }
}
