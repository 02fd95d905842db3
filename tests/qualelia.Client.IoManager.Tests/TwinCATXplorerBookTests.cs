using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    // The symbol picker of the TwinCAT Xplorer module page ("Select symbols") lists the address book of the module's
    // connection, which is the server's (%serverpath%TwinCAT): opening the picker fetches it into the client's TwinCAT
    // folder first, so a variable of a book only the server holds can be picked.
    public class TwinCATXplorerBookTests
    {
        [Fact]
        public void ThePickerFetchesTheServersBook()
        {
            const string book = "10.1.1.1.1.1_851.adr";
            string serverFolder = ServerFiles.Resolve(@"%serverpath%TwinCAT", true);
            File.WriteAllText(Path.Combine(serverFolder, book),
                "# kiln controller\nSYMBOL\tKILN.fZoneTemp\tREAL\t0x4020\t0\tZone temperature\nSYMBOL\tKILN.bDoorOpen\tBOOL\t0x4020\t4\n");
            // a manager that has fetched nothing yet, as in a client just started
            typeof(TwinCATSymbolFileManager).GetField("theManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            string local = Path.Combine(TwinCATSymbolFileManager.Instance.ClientDir, book);
            if (File.Exists(local))
                File.Delete(local);
            TwinCATSymbolProvider.Instance.Folder = TwinCATSymbolFileManager.Instance.ClientDir;
            // tables other tests made (on their folders) are dropped: a table keeps the folder it was made on
            ((System.Collections.IDictionary)typeof(TwinCATSymbolProvider).GetField("tables", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TwinCATSymbolProvider.Instance)).Clear();
            try
            {
                iocagx saved = ApplyOnPage<TwinCATXplorerModuleControl>(PcInterfaceType.TwinCATXplorer, ModuleType.itfTwincat, "Kiln", page =>
                {
                    Find<ComboBox>(page, "cbAddress").Text = "10.1.1.1.1.1";
                    Find<ComboBox>(page, "cbPort").SelectedIndex = 4;
                    typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<LinkLabel>(page, "linkEditSymbols"), new object[] { System.EventArgs.Empty });
                    TwinCATSymbolPicker picker = page.FindForm().OwnedForms.OfType<TwinCATSymbolPicker>().Single();
                    picker.SelectedSignal = "KILN.fZoneTemp";
                    Find<Button>(picker, "btOK").PerformClick();
                    page.CloseSigPicker();
                }, (itf, module) => module.Links[0].iocag = new[] { new iocbap { SignalNr = 0 } });

                Assert.True(File.Exists(local));
                iocbih kiln = Assert.IsType<iocbih>(saved.ioccm.Single(m => m.Name == "Kiln"));
                Assert.Equal("KILN.fZoneTemp", kiln.Links[0].iocag[0].Source);
            }
            finally
            {
                File.Delete(Path.Combine(serverFolder, book));
                if (!Directory.EnumerateFileSystemEntries(serverFolder).Any())
                    Directory.Delete(serverFolder);
                if (File.Exists(local))
                    File.Delete(local);
            }
        }
    }
}
