using System;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;

/// <summary>
/// The Codesys connection page's panel for the custom PLC type: the PLC number and the text of the
/// driver's ini file (which "copy to custom" of the other panels fills with their settings).
/// </summary>
internal class CCustomConfig : UserControl, ICodesysConfigControl
{
    private readonly NumericUpDown spPlcNr = new NumericUpDown { Left = 100, Top = 4, Width = 60, Maximum = 255 };
    private readonly TextBox tbConfig = new TextBox { Left = 3, Top = 30, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false,
        Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom };
    private CCodesysConfig config;

    public CCustomConfig(iomyn owner)
    {
        Height = 230;
        tbConfig.Size = new System.Drawing.Size(Width - 6, Height - 33);
        Controls.Add(new Label { Text = iomf.ioma("CodesysPlcNr"), Left = 3, Top = 7, Width = 95 });
        Controls.Add(spPlcNr);
        Controls.Add(tbConfig);
    }

    public void LoadData(CCodesysConfig cfg)
    {
        config = cfg;
        NumericUpDownHelper.SetIntValue(spPlcNr, cfg.PlcNr);
        tbConfig.Text = cfg.IniFileContent;
    }

    public void SaveData()
    {
        if (config == null)
            return;
        config.PlcNr = NumericUpDownHelper.GetIntValue(spPlcNr);
        config.IniFileContent = tbConfig.Text;
    }

    public void SetReadOnly(bool bstatus)
    {
        spPlcNr.Enabled = !bstatus;
        tbConfig.ReadOnly = bstatus;
    }

    public void SetScanResult(string[] infos) { }

    public void DiagFinished() { }

    public event EventHandler HeightChanged { add { } remove { } }
}
