/// <summary>A settings page of the I/O manager (the S7 Xplorer and Sinumerik pages): shows a configuration object and its context (SetConfig) and stores the edits back (SaveConfig).</summary>
public interface IConfigUserControl
{
    void SaveConfig();
    void SetConfig(object config, object context);
}

/// <summary>A page that asks a diagnose provider for its data (SendDiagnoseRequests) and shows the answers (UpdateDisplayValues: host, request tag, data).</summary>
public interface IDiagnoseDisplay
{
    void SendDiagnoseRequests(qualelia.IDiagnoseProvider provider);
    void UpdateDisplayValues(string host, int requestTag, object[] data);
}
