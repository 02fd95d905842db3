using System.Diagnostics;
using qualelia.Logging;

/// <summary>
/// Log service handler of a program: from construction until ioca() the messages written to
/// System.Diagnostics.Trace go to the program's log (qualeliaLogger) at debug level.
/// </summary>
public class ioch : TraceListener
{
    public ioch()
    {
        Trace.Listeners.Add(this);
    }

    public override void Write(string message)
    {
        WriteLine(message);
    }

    public override void WriteLine(string message)
    {
        if (qualeliaLogger.Logger != null)
            qualeliaLogger.Log(Level.Debug, message);
    }

    /// <summary>Stops forwarding; called before the program closes its log.</summary>
    public void ioca()
    {
        Trace.Flush();
        Trace.Listeners.Remove(this);
    }
}
