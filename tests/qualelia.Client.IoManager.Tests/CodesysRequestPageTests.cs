using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using qualelia.Utility;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The Codesys request module page (CodesysRequestModuleControl), made as the I/O explorer's Codesys request node makes
// it (nothing in the running window opens it: no module kind is a Codesys request module and no module class
// implements the request contract iocps, so the tests give it a Codesys module that does). Its connection page is the
// instance manager iomyo: it asks the server for the controller's request instances while shown, shows one tile per
// instance and the selected instance's diagnostics, and takes a chosen instance into the module.
public class CodesysRequestPageTests
{
    // A Codesys module with the settings of a Codesys request (ReqInstance, ReqAddress, ...).
    class RequestModule : CCodesysModuleConfig, iocps
    {
        public string ReqInstance { get; set; } = "";
        public string ReqAddress { get; set; } = "";
        public int ReqPortNr { get; set; } = 1200;
        public bool UseAddress { get; set; }
        public bool AutoEnableDisable { get; set; }
        public bool AllowInvalidSymbols;
        bool iocps.ioca { get => AllowInvalidSymbols; set => AllowInvalidSymbols = value; }
        public bool AddressAllowed = true;
        bool iocps.iogj { get => AddressAllowed; set => AddressAllowed = value; }
        string iocps.iogi => Name;
        CCodesysConfig iocps.ioce => CodesysConfig;
        public int TakenOver;
        void iocps.ioha() => TakenOver++;
    }

    class Provider : IDiagnoseProvider
    {
        public List<DiagnoseRequest> Requests = new List<DiagnoseRequest>();
        public byte[] ReadMemory(int id, int offset, int size) { return null; }
        public void WriteMemory(int id, int offset, byte[] data) { }
        public string GetLastDriverError() { return ""; }
        public void ResetProcessor(int id) { }
        public int UpdateTime { get; set; }
        public void ClearRequests() { Requests.Clear(); }
        public int SetRequests(DiagnoseRequest[] requests, int updateTime) { Requests.AddRange(requests); return 7; }
        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }
    }

    static readonly CCodReqInstanceInfo press = new CCodReqInstanceInfo
    {
        Name = "Press", IpAddress = "10.0.0.5", PortNr = 1202, IsConfigured = true, IsConnected = true, IsBroadcastOk = true,
        dwVersion = 0x03050100, byDataPathType = 4, dwDataPathSize = 64, byStateB = 4, iNrVars = 3, iMaxVars = 100,
    };
    static readonly CCodReqInstanceInfo oven = new CCodReqInstanceInfo
    {
        Name = "Oven", IpAddress = "10.0.0.6", PortNr = 1200, IsConfigured = false, IsBroadcastOk = true, dwVersion = 0x00020301, byStateB = 9,
    };

    // Shows the page in a form with the module, its connection page selected and the provider set; gives the page and
    // its instance manager to `run`.
    static void OnConnectionPage(RequestModule module, Action<CodesysRequestModuleControl, iomyo, Provider> run)
    {
        var provider = new Provider();
        using (var form = new Form { Width = 800, Height = 640 })
        using (var page = new CodesysRequestModuleControl { Dock = DockStyle.Fill })
        {
            form.Controls.Add(page);
            form.Show();
            page.iomax(module, module);
            var tabs = Find<TabControl>(page);
            TabPage connection = tabs.TabPages.Cast<TabPage>().Single(p => p.Control is iomyo);
            tabs.SelectedTab = connection;
            Application.DoEvents();
            page.ionl(provider);
            run(page, (iomyo)connection.Control, provider);
        }
    }

    static lorderel.iomaa Tiles(iomyo manager) => Find<lorderel.iomaa>(manager);

    // An instance chosen on the connection page ("Use selected instance") is the module's request: its name, address
    // and port; a Codesys v3 instance can only be requested by name, and a module without signals takes its name.
    [Fact]
    public void AChosenInstanceBecomesTheModulesRequest()
    {
        var module = new RequestModule { Name = "Request 1" };
        OnConnectionPage(module, (page, manager, provider) =>
        {
            DiagnoseRequest request = provider.Requests.Single();
            Assert.Equal(DiagnoseRequestType.CodReqInstances, request.RequestType);
            page.iomac("codreq", 7, new object[] { new List<CCodReqInstanceInfo> { press, oven } });

            Find<ComboBox>(manager, "cbRequestMode").SelectedIndex = 1;
            Find<Button>(manager, "btUseInstance").PerformClick();
        });
        Assert.Equal("Press", module.ReqInstance);
        Assert.Equal("10.0.0.5", module.ReqAddress);
        Assert.Equal(1202, module.ReqPortNr);
        Assert.False(module.UseAddress);
        Assert.False(module.AddressAllowed);
        Assert.Equal("Press", module.Name);
    }

    // The tiles show the answer's instances (configured and connected with a data path: active; not configured: no
    // state); the selection goes to the module's requested instance, whose diagnostics the page shows; an empty answer hides
    // the tiles and blanks the diagnostics; the edits are the module's when it is left.
    [Fact]
    public void TilesShowTheInstancesAndTheRequestedOneIsSelected()
    {
        var module = new RequestModule { Name = "Line", ReqInstance = "Oven" };
        OnConnectionPage(module, (page, manager, provider) =>
        {
            page.iomac("codreq", 7, new object[] { new List<CCodReqInstanceInfo> { press, oven } });
            lorderel.iomaa tiles = Tiles(manager);
            Assert.Equal(new[] { "Press", "Oven" }, tiles.info.Where(t => t.present).Select(t => t.name));
            Assert.Equal(2, tiles.info[0].mode);
            Assert.Equal(0, tiles.info[1].mode);
            Assert.Equal("10.0.0.6", Find<TextBox>(manager, "tbDiagAddress").Text);
            Assert.Equal("131841 (Codesys v2)", Find<TextBox>(manager, "tbDiagVer").Text);
            Assert.Equal(System.Drawing.Color.Red, Find<TextBox>(manager, "tbDiagStatus").BackColor);

            page.iomac("codreq", 7, new object[] { new List<CCodReqInstanceInfo>() });
            Assert.DoesNotContain(tiles.info, t => t.present);
            Assert.Equal("", Find<TextBox>(manager, "tbDiagAddress").Text);
            Assert.False(Find<Button>(manager, "btUseInstance").Enabled);

            Find<NumericUpDown>(manager, "spPort").Value = 1210;
            Find<CheckBox>(manager, "ckAllowInvalidSymbols").Checked = true;
            page.iomay();
        });
        Assert.Equal(1210, module.ReqPortNr);
        Assert.True(module.AllowInvalidSymbols);
        Assert.Equal("Oven", module.ReqInstance);
    }
    // "Create address book" runs the request's setup command on the server; when it ends without an error the
    // client's Codesys address books (the symbol window's) are brought up to date with the server's.
    [Fact]
    public void AfterCreatingTheAddressBookTheClientHasTheServersBooks()
    {
        string serverFolder = ServerFiles.Resolve(@"%serverpath%Codesys\Addressbooks", true);
        string clientBook = Path.Combine(ClientPath.GetAbsolutePath("Codesys"), "10.0.0.5_1202.adr");
        try
        {
            var state = new ServerState();
            state.ApplyIoConfig(iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml")), "test");
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            {
                window.Show();
                Application.DoEvents();
                var module = new RequestModule { Name = "Press", ReqInstance = "Press" };
                OnConnectionPage(module, (page, manager, provider) =>
                {
                    Assert.False(File.Exists(clientBook));
                    File.WriteAllText(Path.Combine(serverFolder, "10.0.0.5_1202.adr"), "PLC_PRG.rTemp\tREAL\n");
                    Find<Button>(manager, "btCreateAdb").PerformClick();
                    Application.DoEvents();
                    Assert.True(File.Exists(clientBook));
                    Assert.True(Find<Button>(manager, "btCreateAdb").Enabled);
                });
                window.Close();
            }
        }
        finally
        {
            Directory.Delete(serverFolder, true);
            File.Delete(clientBook);
        }
    }

    // A read-only module's page offers no way to take an instance over: a poll that shows the selected instance's
    // diagnostics leaves "Use selected instance" disabled.
    [Fact]
    public void AReadOnlyModuleKeepsUseInstanceDisabledAfterAPoll()
    {
        var module = new RequestModule { Name = "Line", ReqInstance = "Press", IsReadOnly = true };
        OnConnectionPage(module, (page, manager, provider) =>
        {
            page.iomac("codreq", 7, new object[] { new List<CCodReqInstanceInfo> { press, oven } });
            Assert.Equal("10.0.0.5", Find<TextBox>(manager, "tbDiagAddress").Text);
            Assert.False(Find<Button>(manager, "btUseInstance").Enabled);
        });
    }
}
