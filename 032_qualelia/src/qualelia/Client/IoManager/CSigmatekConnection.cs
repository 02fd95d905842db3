using System.Collections;
using System.Collections.Generic;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Logging;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Stand-in for the live connection to a Sigmatek controller that the Sigmatek symbol browser
    /// (SigmatekSymbolBrowser) reads its symbols from. The controller's protocol is in no file of the
    /// tree and no served package speaks it, so this stand-in connects to no controller: Connect reports
    /// (in LastError and the log) that no controller was reached, and its symbol lists stay empty.
    /// </summary>
    public class CSigmatekConnection
    {
        public CSigmatekConnection(string connectionName)
        {
            ConnectionName = connectionName;
        }

        /// <summary>The connection's name (address and port, as CSigmatekConnectionConfig.ConnectionName).</summary>
        public string ConnectionName { get; }

        public List<OItemSymbol> Objects { get; } = new List<OItemSymbol>();
        public List<OItemSymbol> EmbeddedObjects { get; } = new List<OItemSymbol>();
        public List<OItemSymbol> GlobalVariables { get; } = new List<OItemSymbol>();

        /// <summary>False: the stand-in reaches no controller.</summary>
        public bool IsConnected { get; private set; }

        /// <summary>Why the last connect failed.</summary>
        public string LastError { get; private set; } = "";

        /// <summary>Reads the controller's symbols; the stand-in reaches no controller, reports it and lists none.</summary>
        public bool Connect()
        {
            Objects.Clear();
            EmbeddedObjects.Clear();
            GlobalVariables.Clear();
            IsConnected = false;
            LastError = "No Sigmatek controller reached at " + ConnectionName + ": this build holds no Sigmatek controller protocol (stand-in connection).";
            qualeliaLogger.DebugFormat("{0}", LastError);
            return false;
        }
    }
}

public partial class iomjp
{
    /// <summary>The window's Sigmatek controller connections, by connection name.</summary>
    private readonly Dictionary<string, CSigmatekConnection> sigmatekConnections = new Dictionary<string, CSigmatekConnection>();

    /// <summary>The connection of the given name, made on first use.</summary>
    public CSigmatekConnection GetSigmatek(string connectionName)
    {
        CSigmatekConnection connection;
        if (!sigmatekConnections.TryGetValue(connectionName, out connection))
        {
            connection = new CSigmatekConnection(connectionName);
            sigmatekConnections[connectionName] = connection;
        }
        return connection;
    }

    /// <summary>Reads the global variables of the named controller again.</summary>
    public void SigReadGlobals(string connectionName)
    {
        GetSigmatek(connectionName).Connect();
    }

    /// <summary>
    /// A symbol picked in the Sigmatek symbol browser goes to the shown Sigmatek module page (into the next free
    /// row of the grid of its kind); false when no Sigmatek module page is shown or it has no free row.
    /// </summary>
    public bool AddSymbol(OItemSymbol item, string name)
    {
        foreach (DictionaryEntry entry in iomt)
        {
            iomxt page = entry.Value as iomxt;
            if (page != null && page.Visible)
                return page.AddSymbol(new iocazy { iocf = item.IsBool, iocb = item.Type, iocj = item.Type }, name);
        }
        return false;
    }
}
