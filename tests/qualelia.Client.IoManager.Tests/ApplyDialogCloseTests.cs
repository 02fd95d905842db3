using System;
using System.IO;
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
}
