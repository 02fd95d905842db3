using System.Collections.Generic;

/// <summary>
/// A sample a connection browser read (an MQTT topic's message): the signals found in it by their names
/// (driverSignals), each analog or digital, that the module page puts into its signal grids.
/// </summary>
public class BrowsedSampleDataModel
{
    public Dictionary<string, iocbao> driverSignals = new Dictionary<string, iocbao>();
}
