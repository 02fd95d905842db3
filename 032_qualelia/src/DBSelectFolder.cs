using qualelia;

/// <summary>
/// The server folder picker of the buffer settings page: the server path browser (ServerPathBrowser) asking for a
/// folder; Path is the start folder and the choice. UseClientSide, ClientPath and
/// AllowServerApplicationPath are the page's wishes (a server path, the server's application folders
/// allowed), which the server browser always meets.
/// </summary>
public class DBSelectFolder : ServerPathBrowser
{
    public DBSelectFolder(IPdaServerManager2 manager)
        : base(manager)
    {
        ioma = false;
    }

    public bool UseClientSide { get; set; }

    public bool ClientPath { get; set; }

    public bool AllowServerApplicationPath { get; set; }

    public string Path
    {
        get { return ioma; }
        set { ioma = value; }
    }
}
