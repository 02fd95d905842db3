using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class TrayExitTests
{
    // The monitor started with /max (its status window shown): tray → Exit, the quit another program asks for
    // (StatusCloseWindow → Quit, as the uninstaller does), or the relaunch a language change makes, ends it (its
    // message loop returns and the window is gone), instead of the closing rule keeping it as a hidden window.
    // (Relaunched here is the test runner, which ends at once on the monitor's switches.)
    [Theory]
    [InlineData("exit")]
    [InlineData("quit")]
    [InlineData("relaunch")]
    public void ExitEndsTheMonitorStartedWithMax(string how)
    {
        staau.Settings = staaq.fx();
        staau.Settings.Port = 1; // no server: the monitor keeps trying, as it does until one runs
        var form = new staau(true);
        var exit = (ToolStripMenuItem)typeof(staau).GetField("miExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        int ticks = 0;
        var timer = new Timer { Interval = 500 };
        timer.Tick += (s, e) =>
        {
            if (++ticks == 2 && how == "quit")
                form.Quit();
            else if (ticks == 2 && how == "relaunch")
                form.miStartService_Click(staar.stac, false, "");
            else if (ticks == 2)
                exit.PerformClick();
            else if (ticks == 10)
                Application.ExitThread();
        };
        timer.Start();
        Application.Run(form);
        timer.Dispose();
        Assert.True(ticks < 10, "Exit did not end the monitor");
        Assert.True(form.IsDisposed);
    }
}
