// The S7 symbols dialog's message list is the status box of the connection and scan panels (iomaq).
global using S7SymbolDownloaderPanel = iomaq;

using System;
using qualelia;

namespace qualelia.Plugins
{
    /// <summary>
    /// The callback the server gets with the S7 symbols command (S7AnaArgs): it hands the server's
    /// reports, found objects and the end of the download on to the dialog (which marshals them to
    /// its UI thread).
    /// </summary>
    public class S7DownloadFinishCallback : MarshalByRefObject, IQualeliaCallback2
    {
        readonly IQualeliaCallback2 dialog;

        public S7DownloadFinishCallback(IQualeliaCallback2 dialog)
        {
            this.dialog = dialog;
        }

        public void Report(qualeliaMessageType type, string msg, bool bOverwrite)
        {
            dialog.Report(type, msg, bOverwrite);
        }

        public void Finished()
        {
            dialog.Finished();
        }

        public void ObjectFound(string key, object foundObject)
        {
            dialog.ObjectFound(key, foundObject);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}

// The status box under the name the S7 symbols dialog uses.
public partial class iomaq
{
    public void AddMessage(qualeliaMessageType type, string message, bool overwrite)
    {
        this.ioma(type, message, overwrite);
    }
}
