using System;

/// <summary>
/// The latest value of one signal of an SQL query module, as the server answers a
/// DiagnoseRequestType.GetSignalData request for the module: analog or digital, its number and value.
/// </summary>
[Serializable]
public class SqlSignalInfo
{
    public bool Digital;
    public int SignalNr;
    public object Value;
}
