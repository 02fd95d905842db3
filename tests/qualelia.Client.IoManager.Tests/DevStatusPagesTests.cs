using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager.qualeliaCaptureCAM;
using qualelia.Driver;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

// Status pages of the I/O manager's main window as its tree hands them out.
public class DevStatusPagesTests
{
    // a provider that takes requests and has no commands
    internal class Requests : IDiagnoseProvider
    {
        public string GetLastDriverError() { return ""; }
        public int UpdateTime { get; set; }
        public void ClearRequests() { }
        public int SetRequests(DiagnoseRequest[] requests, int updateTime) { return 7; }
        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }
        public byte[] ReadMemory(int id, int offset, int size) { return null; }
        public void WriteMemory(int id, int offset, byte[] data) { }
        public void ResetProcessor(int id) { }
    }

    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    // A CaptureCAM server interface gets the camera status page: the refused licence grants 0 cameras, the
    // 64 camera rows stay unknown until the server's diagnostics answer, and an answer names the module.
    [Fact]
    public void TheCameraInterfaceShowsTheCameraStatus()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            iocarg itf = config.iocad(new PhysId(PcInterfaceType.Cam, 0));
            iocalv module = config.iocab(ModuleType.ModuleTypeCaptureLite);
            config.iocz(module);
            iomagn page = Assert.IsType<iomagn>(window.iomao(itf).iopc());
            page.iomax(itf, null);
            Assert.Equal("0", Field<TextBox>(page, "tbLicenses").Text);
            CaptureCAMConnectionInfo[] rows = (CaptureCAMConnectionInfo[])Field<DevExpress.XtraGrid.GridControl>(page, "gridControl1").DataSource;
            Assert.Equal(64, rows.Length);
            Assert.Equal("?", rows[0].Mode);

            page.ionl(new Requests());
            CCaptureCAMDiag diag = new CCaptureCAMDiag();
            diag.Connections.Add(new CCaptureCAMDiag.CCaptureCAMConnection { ModuleNr = module.ModuleNr, Connected = 1, IsTcp = true });
            page.iomac("stale", 6, new object[] { diag });
            Assert.Equal("", rows[0].Name);
            page.iomac("camera", 7, new object[] { diag });
            Assert.Equal(module.DisplayName, rows[0].Name);
            Assert.Equal("TCP", rows[0].Mode);

            // The edited port is kept by the configuration's file (the server writes the applied configuration).
            Field<NumericUpDown>(page, "spPortNr").Value = 9130;
            page.iomay();
            string file = System.IO.Path.GetTempFileName();
            config.iocbo(file, true);
            Assert.Equal(9130, Assert.IsType<iocabx>(iocagx.iocbu(file).iocd.Find(i => i.iocb.InterfaceType == PcInterfaceType.Cam)).ioca);
            System.IO.File.Delete(file);
        }
    }

    // The CaptureCAM module page's video server page searches the network for camera servers through the
    // server the window is connected to; choosing "search outside the subnet" from the search button's menu
    // keeps that choice and searches. The stand-in server finds no camera server: the list stays empty. The
    // server edited there is the module's.
    [Fact]
    public void TheVideoServerSearchListsWhatTheServerFinds()
    {
        using (iomjp window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            iocagx config = new iocagx();
            config.iocad(new PhysId(PcInterfaceType.Cam, 0));
            iocalv module = config.iocab(ModuleType.ModuleTypeCaptureLite);
            config.iocz(module);
            qualelia.ib50.IPanel node = window.iomao(module.Links[0]);
            Control page = node.GetControl();
            ((iomid)page).iomax(node.HeaderPanelData, node.SelectionEvent);
            qualelia.iomagm server = Field<qualelia.iomagm>(page, "_control");
            DataGridView found = Field<DataGridView>(server, "serversGrid");
            found.Rows.Add("old", "10.0.0.1", 3000, "3.1");
            NetworkSearchButton search = Field<NetworkSearchButton>(server, "btSearch");
            try
            {
                Field<ToolStripMenuItem>(search, "searchOutsideMenuItem").PerformClick();
                Assert.True(qualelia.Utility.Profiler.ReadProfileBool("", "NetworkSearchOutside", false));
                Assert.Empty(found.Rows);
            }
            finally
            {
                search.SearchOutside = false;
            }
            // The server typed into the page is the module's when the page is left, and the configuration's file keeps it.
            Field<NumericUpDown>(server, "spPortNr").Value = 14809;
            ((iomid)page).iomay();
            string file = System.IO.Path.GetTempFileName();
            config.iocbo(file, true);
            Assert.Equal(14809, Assert.IsType<qualeliaCaptureCAMModule>(iocagx.iocbu(file).ioca(module.ModuleNr)).PortNr);
            System.IO.File.Delete(file);
            window.Close();
        }
    }

    // The device licence code form takes two 8-digit hex numbers joined by a dash (blanks are dropped):
    // OK is enabled only for such a code.
    [Fact]
    public void TheDeviceLicenceCodeNeedsItsDash()
    {
        using (var form = new qualelia.Client.DeviceLicenseCodeForm("127.0.0.1"))
        {
            TextBox code = Field<TextBox>(form, "tbLicCode");
            Button ok = Field<Button>(form, "btOk");
            Assert.False(ok.Enabled);
            code.Text = "1234ABCD 00000001";
            Assert.False(ok.Enabled);
            code.Text = " 1234abcd-0000 0001 ";
            Assert.True(ok.Enabled);
        }
    }

    // A page's header shows its node's licence state: the configuration's licence (the server's, which
    // refuses every licence) covers no module type, so a module is "Unlicensed"; one that needs no licence is not.
    [Fact]
    public void AModulesHeaderShowsItIsUnlicensed()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            iocalv module = config.iocab(ModuleType.Analog);
            config.iocz(module);
            qualelia.ib50.IPanel node = window.iomao(module.Links[0]);
            Assert.Equal(qualelia.Controls.HeaderExtraTextDisplayInfo.Unlicensed, node.HeaderExtraTextInfo());
            module.ioce = false;
            Assert.Equal(qualelia.Controls.HeaderExtraTextDisplayInfo.None, node.HeaderExtraTextInfo());
        }
    }
}
