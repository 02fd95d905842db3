using qualelia;

namespace qualelia.Client
{
    /// <summary>
    /// The server path browser (ServerPathBrowser) under the names the DTBox import dialog uses: AllowFile asks for
    /// a file instead of a folder, InitPath is the start path and PathName the choice.
    /// </summary>
    public class ServerBrowseForm : ServerPathBrowser
    {
        public ServerBrowseForm(IPdaServerManager2 manager)
            : base(manager)
        {
        }

        /// <summary>Whether address books may be picked; ServerPathBrowser lists only files and folders, so only false is asked.</summary>
        public bool AllowAdb { get; set; }

        public bool AllowFile { set { ioma = value; } }

        public string InitPath { set { ioma = value; } }

        public string PathName => ioma;
    }
}
