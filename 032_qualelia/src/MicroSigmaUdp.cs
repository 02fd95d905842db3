// What the MicroSigma UDP interface page (qualeliaManagedMicroSigmaUDP/MicroSigmaUdpInterfaceControl.cs)
// names under other names: its interface's settings are the MicroSigma UDP interface iocdu, its status
// box the status box iomaq, its telegram form the memory area form iomahw; the Ethernet systems of the
// interface are its resource modules (iocdr).
global using MicroSigmaUdpConfigurationInfo = iocdu;
global using DiagnosticLinkErrorWindow = iomaq;
global using MicroSigmaTelegramForm = iomahw;
global using IOConfigurationData = iocalv;
global using EthernetSystem = iocdr;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;

/// <summary>The host of the MicroSigma telegram form (iomahw): the MicroSigma UDP interface (ioma) whose resource modules it sets up.</summary>
internal interface iomahx
{
    iocdu ioma { get; }
}

internal static class iomahwCalls
{
    /// <summary>The telegram form shows the areas of the address book <paramref name="name"/> (UseSymbol).</summary>
    public static void UpdateMicroSigmaAddressBook(this iomahw form, string name) => form.UseSymbol(name);
}

namespace velviDor
{
    internal partial class MicroSigmaAddressbookAccess
    {
        /// <summary>The address books read from the cache folder, by name.</summary>
        internal IEnumerable<KeyValuePair<string, iocdy>> Books => iocf;
    }
}

namespace qualelia.Client.IoManager
{
    /// <summary>A page that edits one configuration object: Initialize shows it, UpdateConfiguration writes the controls back.</summary>
    public interface IModuleEditor
    {
        void Initialize(object configuration, object system);
        void UpdateConfiguration();
    }

    /// <summary>A page that asks the server for diagnose data and shows its answers.</summary>
    public interface IModuleEditorQualelia2
    {
        void SetDiagnoseProvider(IDiagnoseProvider iProvider);
        void SetDiagnoseResults(string sSenderName, int iDiagReqNr, object[] diagResults);
    }

    /// <summary>Texts of the I/O manager by key, the formatted ones filled with the arguments.</summary>
    internal static class StringTable
    {
        public static string GetString(string key, params object[] args) => args.Length == 0 ? iomf.ioma(key) : iomf.ioma(key, args);
    }

    /// <summary>Splits and writes port lists (numbers and ranges), as the firewall handler does.</summary>
    internal static class PortListConverter
    {
        public static List<Tuple<int, int>> ParsePortList(string text, bool sorted) => FirewallsHandler.ParsePorts(text, sorted);

        public static string ToPortListString(IEnumerable<Tuple<int, int>> ranges) => FirewallsHandler.ParsePorts(ranges);
    }

    /// <summary>The columns of the MicroSigma UDP connections grid, by what they show.</summary>
    internal enum MicroSigmaUdpGridColumnTag
    {
        Name,
        LocalPort,
        Endpoint,
        RcvOk,
        ActTime,
        AvgTime,
        MinTime,
        MaxTime
    }

    /// <summary>
    /// The server's messages of a MicroSigma job (connection test, address change, address book) handed
    /// to the page that started it; Finished ends the job there.
    /// </summary>
    internal class MicroSigmaCallback : MarshalByRefObject, IQualeliaCallback3
    {
        readonly IQualeliaCallback target;

        public MicroSigmaCallback(IQualeliaCallback target)
        {
            this.target = target;
        }

        public override object InitializeLifetimeService() => null;

        public void Report(qualeliaMessageType type, string msg, bool bOverwrite) => target.Report(type, msg, bOverwrite);

        public void Report(StatusMessage msg) => target.Report(msg.Type, iocbq.ioca(msg), msg.Overwrite);

        public void Finished() => target.Finished();

        public void ObjectFound(string key, object foundObject)
        {
        }
    }

    /// <summary>The target address dialog under the names the MicroSigma UDP page reads its new addresses by.</summary>
    internal class ChangeTargetIP : velviDor.MicroSigmaChangeTargetIps
    {
        public ChangeTargetIP(iocdl settings, List<string> localIps) : base(settings, localIps) { }

        public string NewIP_X1 => IpX1;
        public string NewNetmask_X1 => NetmaskX1;
        public string NewIP_F1 => IpF1;
        public string NewNetmask_F1 => NetmaskF1;
        public string DeviceType => EthernetAdapter;
        public string NetworkIP => MicroSigmaAddress;
        public string LocalIp => MatchingLocalIp;
    }

    /// <summary>A MicroSigma address book: its name and what it was made from (directory, directory file folder, structure header).</summary>
    public class MicroSigmaSymbolObject
    {
        internal MicroSigmaSymbolObject(string name, iocdy table)
        {
            Name = name;
            List<iocee> read = table.iocb; // reads the file when it changed
            MicroSigmaDir = new NetworkFile(table.MicroSigmaDir, "", "", false);
            DirFileFolder = new NetworkFile(table.DirFileFolder, "", "", false);
            Structure = new MicroSigmaStructure { HeaderName = table.Structure };
        }

        public string Name { get; private set; }
        public NetworkFile MicroSigmaDir { get; private set; }
        public NetworkFile DirFileFolder { get; private set; }
        public MicroSigmaStructure Structure { get; private set; }
    }

    /// <summary>
    /// The MicroSigma UDP address books of the server (through the MicroSigma address book cache):
    /// listing and refreshing them, creating or reloading one on the server from a MicroSigma directory,
    /// its directory file folder and structure header.
    /// </summary>
    internal class IoConfigurationTool
    {
        public static IoConfigurationTool Instance { get; } = new IoConfigurationTool();

        static velviDor.MicroSigmaAddressbookAccess Books => velviDor.MicroSigmaAddressbookAccess.Instance;

        public void RefreshMicroSigmaAddressBooks(bool force) => Books.ioeq(force);

        public List<MicroSigmaSymbolObject> MicroSigmaAddressBooks
        {
            get
            {
                List<MicroSigmaSymbolObject> books = new List<MicroSigmaSymbolObject>();
                foreach (KeyValuePair<string, iocdy> book in Books.Books)
                    books.Add(new MicroSigmaSymbolObject(book.Key, book.Value));
                return books;
            }
        }

        /// <summary>A new address book made on the server; its name, or null when none was made.</summary>
        public string CreateNewMicroSigmaAddressBook(string name, NetworkFile microSigmaDir, MicroSigmaStructure structure, NetworkFile dirFileFolder, bool forceLoad, IQualeliaCallback3 callback)
        {
            return CreateOnServer(name, microSigmaDir, dirFileFolder, structure, forceLoad, callback);
        }

        /// <summary>The address book made again on the server; the name it has then (the old one when it failed).</summary>
        public string ReloadMicroSigmaAddressBook(string name, NetworkFile microSigmaDir, NetworkFile dirFileFolder, MicroSigmaStructure structure, bool forceLoad, IQualeliaCallback3 callback)
        {
            return CreateOnServer(name, microSigmaDir, dirFileFolder, structure, forceLoad, callback) ?? name;
        }

        string CreateOnServer(string name, NetworkFile microSigmaDir, NetworkFile dirFileFolder, MicroSigmaStructure structure, bool forceLoad, IQualeliaCallback3 callback)
        {
            string error;
            try
            {
                IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
                if (provider == null || microSigmaDir == null || string.IsNullOrEmpty(microSigmaDir.Path))
                {
                    error = iomf.ioma("MicroSigmaNoDirectory");
                }
                else
                {
                    MicroSigmaUdpCreateAdbArgs args = new MicroSigmaUdpCreateAdbArgs
                    {
                        Name = name,
                        MicroSigmaDir = microSigmaDir,
                        DirFileFolder = dirFileFolder,
                        Structure = structure,
                        forceLoad = forceLoad,
                        Cb = callback
                    };
                    MicroSigmaCreateAdbResult result = provider.DoCommandEx(DiagCommandType.MicroSigmaCreateAddressBook, args) as MicroSigmaCreateAdbResult;
                    if (result != null && result.Success)
                    {
                        Books.ioca(result.AdbName);
                        Books.ioeq(true);
                        End(callback, qualeliaMessageType.Info, iomf.ioma("MicroSigmaAddressBookCreated", result.AdbName));
                        return result.AdbName;
                    }
                    error = result == null ? iomf.ioma("strUnknown") : iocbq.ioca(result.ErrorMsg);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            string text = iomf.ioma("AdbCreateFailed", error);
            if (callback == null)
                MessageBox.Show(text, iomf.ioma("MicroSigmaAddressBookCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            End(callback, qualeliaMessageType.Error, text);
            return null;
        }

        static void End(IQualeliaCallback3 callback, qualeliaMessageType type, string text)
        {
            if (callback == null)
                return;
            callback.Report(type, text, false);
            callback.Finished();
        }
    }
}

namespace qualelia.Client.IoManager.qualeliaManagedMicroSigmaUDP
{
    // The MicroSigma UDP interface page as a page of the main window's panel (iomid): it is handed the
    // interface (Initialize) and writes its controls back (UpdateConfiguration); it asks for and shows
    // the connections' diagnose answers (iomih); it hosts the telegram form (iomahx).
    public partial class MicroSigmaUdpInterfaceControl : iomid, iomih, iomahx
    {
        void iomid.iomax(object data, object context) => Initialize(data, context);

        void iomid.iomay() => UpdateConfiguration();

        void iomih.ionl(IDiagnoseProvider provider) => SetDiagnoseProvider(provider);

        void iomih.iomac(string name, int id, object[] results) => SetDiagnoseResults(name, id, results);

        iocdu iomahx.ioma => con;
    }
}
