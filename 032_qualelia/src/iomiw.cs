using System.Collections;
using System.Windows.Forms;

/// <summary>
/// Link information panel of a FOB link whose interface is IDR 32 bits with user shadow registers
/// (iomja): the standard link information (iomjb) and the shadow register word iomja reads from the
/// link (ioma).
/// </summary>
internal class iomiw : UserControl, iomiz
{
    private readonly iomjb linkInfo = new iomjb();

    private readonly TextBox shadowRegisters = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };

    private ushort shadowWord;

    public iomiw()
    {
        Panel row = new Panel { Dock = DockStyle.Top, Height = 24 };
        row.Controls.Add(shadowRegisters);
        row.Controls.Add(new Label { Text = "User shadow registers", Dock = DockStyle.Left, Width = 140 });
        linkInfo.Dock = DockStyle.Fill;
        Controls.Add(linkInfo);
        Controls.Add(row);
        ioma = 0;
    }

    /// <summary>The user shadow register word of the link, shown as hex.</summary>
    public ushort ioma
    {
        get { return shadowWord; }
        set
        {
            shadowWord = value;
            shadowRegisters.Text = "0x" + value.ToString("X4");
        }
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
