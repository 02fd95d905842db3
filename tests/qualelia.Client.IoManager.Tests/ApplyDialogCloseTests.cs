using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;

// The apply dialog closes by itself once the server has applied the configuration, also when the server answers while
// Mono still makes the dialog's window (it calls OnLoad, which started the apply, before the window knows its thread):
// that answer was handled on the worker's thread, and the close timer started there after the window was shown never
// ticked. The window below is made slowly and handles an answer off its own thread slowly, as on a busy machine.
public class ApplyDialogCloseTests
{
    class SlowWindow : iomdf
    {
        readonly Thread own = Thread.CurrentThread;

        public SlowWindow(IPdaServerManager manager) : base(manager)
        {
            btOK.EnabledChanged += (s, e) => { if (Thread.CurrentThread != own) Thread.Sleep(2000); };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Thread.Sleep(500);
        }
    }

    [Fact]
    public void TheDialogClosesByItselfWhenTheServerAnswersWhileItsWindowIsMade()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.ReadAllBytes(serverFile);
        bool closedByTest = false;
        try
        {
            using (var dialog = new SlowWindow(new ServerManager(new ServerState(), null, null)))
            using (var watchdog = new System.Windows.Forms.Timer { Interval = 10000 })
            {
                watchdog.Tick += (s, e) => { watchdog.Stop(); closedByTest = true; dialog.Close(); };
                watchdog.Start();
                IAcqIoConfig config = iocagx.iocbu(serverFile);
                Assert.True(dialog.SetNewIoConfiguration(ref config));
            }
        }
        finally
        {
            File.WriteAllBytes(serverFile, serverFileBefore);
        }
        Assert.False(closedByTest);
    }

    // Apply on a module without a name: the server refuses it and the dialog is closed by hand; the edit, never
    // applied, still counts as a change, so closing the window asks to apply it.
    [Fact]
    public void AnEditTheServerRefusedStillCountsAsModified()
    {
        string serverFile = ServerState.IoConfigPath;
        byte[] serverFileBefore = File.ReadAllBytes(serverFile);
        try
        {
            var state = new ServerState();
            using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
            using (var closer = new System.Windows.Forms.Timer { Interval = 500 })
            {
                window.Show();
                Application.DoEvents();
                window.IoConfig.ioccm[0].Name = "";
                closer.Tick += (s, e) => { foreach (iomdf dialog in Application.OpenForms.OfType<iomdf>().ToList()) dialog.Close(); };
                closer.Start();
                qualelia.Client.IoManager.Tests.WindowPages.All(window).OfType<Button>().First(b => b.Name == "btApply" && b.Parent.Parent == window).PerformClick();
                Assert.NotEqual("", state.IoDocument.ioccm[0].Name);
                Assert.True((bool)typeof(iomjp).GetMethod("IsModified", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null));
            }
        }
        finally
        {
            File.WriteAllBytes(serverFile, serverFileBefore);
        }
    }
}
