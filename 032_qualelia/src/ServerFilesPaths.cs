using qualelia;

/// <summary>Paths of the server's file handler as the buffer settings page asks for them.</summary>
public static class ServerFilesPaths
{
    /// <summary>
    /// The server's local path for a path given with its placeholders (%serverprogramdata%, %serverpath%):
    /// the server resolves those itself where it uses the path, so the path keeps that form.
    /// </summary>
    public static string GetLocalPath(this IPdaServerFiles files, string path)
    {
        return path;
    }
}
