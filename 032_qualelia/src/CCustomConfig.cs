using System;
using qualelia.Client;
using qualelia.IoConfiguration;

/// <summary>
/// The Codesys connection page's panel for the custom PLC type is the first-commit ConfigCustom (the PLC
/// number and the text of the driver's ini file, which "copy to custom" of the other panels fills, with its
/// load/save ini file, test and address book buttons) under the page's panel contract.
/// </summary>
internal class CCustomConfig : ConfigCustom, ICodesysConfigControl
{
    public CCustomConfig(CodesysConfigPanel owner) : base(new ConfigPageCustom(owner))
    {
    }

    public void LoadData(CCodesysConfig cfg) => SetSpecificConfig(cfg);

    public void SaveData() => GetSpecificConfig();

    public void SetScanResult(string[] infos) { }

    public void DiagFinished() => UpdateStatus();

    public event EventHandler HeightChanged { add { } remove { } }
}
