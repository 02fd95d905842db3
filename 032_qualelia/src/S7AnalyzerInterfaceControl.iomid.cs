// The S7 Xplorer interface's page as a page of the main window's panel (iomid): it is handed the
// interface (SetConfig) and stores its options back (SaveConfig); it asks for and shows the
// connections' diagnose answers (iomih). ColType: what each grid column shows.
partial class S7AnalyzerInterfaceControl : iomid, iomih
{
    void iomid.iomax(object data, object context) => SetConfig(data, context);

    void iomid.iomay() => SaveConfig();

    void iomih.ionl(qualelia.IDiagnoseProvider provider) => SendDiagnoseRequests(provider);

    void iomih.iomac(string name, int id, object[] results) => UpdateDisplayValues(name, id, results);

    /// <summary>What a column of the connections grid shows (its Tag).</summary>
    enum ColType
    {
        Name,
        Errors,
        Read,
        Write,
        WriteLost,
        UpdateTime,
        ActUpdateTime,
        ActCycleTime,
        AvgUpdateTime,
        MinCycleTime,
        MaxCycleTime,
    }
}
