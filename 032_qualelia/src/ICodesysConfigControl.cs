using System;
using qualelia.IoConfiguration;

/// <summary>
/// A connection panel of a Codesys module (ConfigStandardV2/V3): shows a connection (LoadData), stores
/// the edits into it (SaveData), follows the read-only state, hears the scan result and the end of a
/// command its host ran; HeightChanged tells the host the panel grew or shrank.
/// </summary>
public interface ICodesysConfigControl
{
    void LoadData(CCodesysConfig cfg);

    void SaveData();

    void SetReadOnly(bool bstatus);

    void SetScanResult(string[] infos);

    void DiagFinished();

    event EventHandler HeightChanged;
}
