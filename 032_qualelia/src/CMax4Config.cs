using System;
using qualelia.IoConfiguration;

/// <summary>
/// The Codesys connection page's panel for the ELAU PacDrive MAX-4 PLC type: the panel ConfigElauMax4V2 under the panel
/// contract the page holds its panels by (ICodesysConfigControl).
/// </summary>
internal class CMax4Config : ConfigElauMax4V2, ICodesysConfigControl
{
    public CMax4Config(CodesysConfigPanel owner) : base(owner) { }

    void ICodesysConfigControl.LoadData(CCodesysConfig cfg) => ioqq(cfg);

    void ICodesysConfigControl.SaveData() => ioqr();

    void ICodesysConfigControl.SetReadOnly(bool bstatus) => ioqs(bstatus);

    void ICodesysConfigControl.SetScanResult(string[] infos) => ioqt(infos);

    void ICodesysConfigControl.DiagFinished() => ioqu();

    event EventHandler ICodesysConfigControl.HeightChanged { add => iomae += value; remove => iomae -= value; }
}
