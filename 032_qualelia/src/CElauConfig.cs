using System;
using qualelia.IoConfiguration;

/// <summary>
/// The Codesys connection page's panel for the ELAU (V2) PLC type: the panel ConfigElauV2 under the panel
/// contract the page holds its panels by (ICodesysConfigControl).
/// </summary>
internal class CElauConfig : ConfigElauV2, ICodesysConfigControl
{
    public CElauConfig(CodesysConfigPanel owner) : base(owner) { }

    void ICodesysConfigControl.LoadData(CCodesysConfig cfg) => ioqq(cfg);

    void ICodesysConfigControl.SaveData() => ioqr();

    void ICodesysConfigControl.SetReadOnly(bool bstatus) => ioqs(bstatus);

    void ICodesysConfigControl.SetScanResult(string[] infos) => ioqt(infos);

    void ICodesysConfigControl.DiagFinished() => ioqu();

    event EventHandler ICodesysConfigControl.HeightChanged { add => iomae += value; remove => iomae -= value; }
}
