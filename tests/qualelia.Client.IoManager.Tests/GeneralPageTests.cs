using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Driver;
using qualelia.Server.Host;
using Xunit;

public class GeneralPageTests
{
    // The general page (iomjj) shows the slow interval in steps of the configuration's step (ioccq) and sets a new one
    // that every module's time base still fits (iomep).
    [Fact]
    public void SlowIntervalSetOnThePageReachesTheConfiguration()
    {
        var config = new iocagx { ioccn = 20000, ioccr = 10000, ioccq = 10000, iocdb = 20 };
        config.iocbl("S7ResponseTimeout").ioce = 5;
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var page = new iomjj())
        {
            window.Show();
            page.iomax(config, null);
            var slow = (NumericUpDown)page.Controls.Find("spSlow", true)[0];
            Assert.Equal("2", slow.Text);
            Assert.Equal(1m, slow.Minimum);
            slow.Value = 4;
            typeof(iomjj).GetMethod("spSlow_Validated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { slow, null });
            Assert.Equal(40000, config.ioccn);
            window.Close();
        }
    }

    // The general page asks for the interrupt count, the CPU usage (the interrupt statistics), the watchdog state
    // and the async mode; each answer is read from the slot of its request, so the watchdog answer is shown.
    [Fact]
    public void EachDiagnoseAnswerIsReadFromItsRequestSlot()
    {
        var provider = new qualelia.Client.IoManager.Tests.LinkDiagnoseProvider();
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var page = new iomjj())
        {
            window.Show();
            page.iomax(new iocagx(), null);
            page.ionl(provider);
            object[] answers = provider.Requests.Select(r => Answer(r.RequestType)).ToArray();
            page.iomac("", provider.RequestId, answers);
            Assert.Equal("7", page.Controls.Find("tbIntCount", true)[0].Text);
            Assert.Equal("connected", page.Controls.Find("tbWDStatus", true)[0].Text);
            window.Close();
        }
    }

    static object Answer(DiagnoseRequestType type)
    {
        if (type == DiagnoseRequestType.DRT_Interrupts)
            return 7u;
        if (type == DiagnoseRequestType.DRT_WatchdogInfo)
            return "connected";
        if (type == DiagnoseRequestType.DRT_ASyncMode)
            return new CAsyncModeDiag();
        return new DiagInterruptInfo();
    }
}
