// The S7 symbols dialog's message list is the status box of the connection and scan panels (iomaq).
global using S7SymbolDownloaderPanel = iomaq;

// The callback the server gets with the S7 symbols command (S7AnaArgs) is the connection pages' remoting
// callback iomaej: it hands the server's reports, found objects and the end of the download on to the dialog
// (on its UI thread).
global using S7DownloadFinishCallback = iomaej;

using qualelia;

// The status box under the name the S7 symbols dialog uses.
public partial class iomaq
{
    public void AddMessage(qualeliaMessageType type, string message, bool overwrite)
    {
        this.ioma(type, message, overwrite);
    }
}
