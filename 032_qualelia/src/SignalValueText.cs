using System;
using System.Globalization;
using qualelia;

/// <summary>
/// The current value of a signal as a value column shows it (the CP1616 controller's variables page):
/// empty while no value was read, else the value in the client's number format.
/// </summary>
public static class SignalValueText
{
    /// <summary>The signal's current value as text; the server manager is the one the value was read from.</summary>
    public static string ioof(this iocbao signal, IPdaServerManager server)
    {
        object value = signal.CurrentValue;
        return value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
    }
}
