using System.Linq;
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

    // On the General tab, while the service runs, another language or port answered Cancel to the question to
    // restart the service changes nothing: the monitor goes on (no relaunch with the change) and keeps its setting.
    [Theory]
    [InlineData("language")]
    [InlineData("port")]
    public void CancelKeepsLanguageAndPort(string what)
    {
        staau.Settings = staaq.fx();
        staau.Settings.Port = 1;
        staau.Settings.Language = "de"; // the list here holds only the system language, then another one
        var form = new staau(true);
        var tab = (GeneralTab)((staas[])typeof(staau).GetField("m_pages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form))[0];
        object Field(string name) => typeof(GeneralTab).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tab);
        var answer = new Timer { Interval = 200 };
        answer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                if (f is PortNumberForm port) { port.Port = 2; port.DialogResult = DialogResult.OK; }
                else if (f.GetType().Name == "MessageBoxForm") f.Close(); // answers Cancel
        };
        int ticks = 0;
        var timer = new Timer { Interval = 500 };
        timer.Tick += (s, e) =>
        {
            if (++ticks == 2)
            {
                timer.Stop();
                ((Timer)Field("timerUpdate")).Enabled = false; // it reads the service (none here) as stopped
                typeof(GeneralTab).GetField("serverRunning", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tab, true);
                answer.Start();
                if (what == "language")
                    ((ComboBox)Field("cbLang")).SelectedIndex = 0;
                else
                    ((Button)Field("btChangePortNr")).PerformClick();
                timer.Start();
            }
            else if (ticks == 4)
                Application.ExitThread();
        };
        timer.Start();
        Application.Run(form);
        timer.Dispose();
        answer.Dispose();
        Assert.True(ticks == 4, "Cancel relaunched the monitor with the change");
        Assert.Equal(-1, ((ComboBox)Field("cbLang")).SelectedIndex); // "de" again, which is not in the list
        Assert.Equal("1", ((TextBox)Field("tbPortNr")).Text);
        form.Dispose();
    }
}
