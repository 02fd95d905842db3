/// <summary>The OPC page shown (null when none is), which the OPC browser adds its items to.</summary>
internal static class OpcBrowserHost
{
    public static IOpcBrowserHost Current { get; set; }
}
