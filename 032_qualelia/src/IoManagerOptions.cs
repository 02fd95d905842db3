/// <summary>Options of the I/O manager set by its pages: whether the diagnostics of the shown module may be started.</summary>
public static class IoManagerOptions
{
    public static bool AllowDiagnostics { get; set; }
}
