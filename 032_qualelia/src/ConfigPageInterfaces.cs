/// <summary>
/// A settings page of the I/O manager (the S7 Xplorer interface page, the Sinumerik connection page). No caller
/// calls a member through it, and the pages have none in common: the S7 Xplorer page has SaveConfig and
/// SetConfig(config, context), the Sinumerik page SetConfiguration, GetConfiguration and SetReadOnly.
/// </summary>
public interface IConfigUserControl
{
}

/// <summary>A page that asks a diagnose provider for its data (SendDiagnoseRequests) and shows the answers (UpdateDisplayValues: host, request tag, data).</summary>
public interface IDiagnoseDisplay
{
    void SendDiagnoseRequests(qualelia.IDiagnoseProvider provider);
    void UpdateDisplayValues(string host, int requestTag, object[] data);
}
