using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using Xunit;

public class CommandLineTests
{
    static bool Run(string option, params string[] args)
    {
        return (bool)typeof(ibabz).GetMethod(option, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
    }

    // /lang: sets the user interface language before any form is made; only the first /lang: counts, its
    // case is kept ("/LANG:fr-FR" gives "fr-FR"), and a name that is no culture leaves the language as it is.
    [Fact]
    public void FirstLangOptionSetsTheLanguage()
    {
        CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
        string saved = ibabz.ys;
        try
        {
            typeof(ibabz).GetMethod("SetLanguage", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new[] { "/config:a.cfg", "/LANG:fr-FR", "/lang:de-DE" } });
            Assert.Equal("fr-FR", ibabz.ys);
            Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
            typeof(ibabz).GetMethod("SetLanguage", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new[] { "/lang:no-such-language-x" } });
            Assert.Equal("fr-FR", ibabz.ys);
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = ui;
            CultureInfo.DefaultThreadCurrentUICulture = null;
            ibabz.ys = saved;
        }
    }

    // /restart:<pid> (the client restarting itself, e.g. after a language switch) waits until the old process
    // has ended and then lets the start go on; a process id that no longer runs lets it go on at once.
    [Fact]
    public void RestartWaitsForTheOldClient()
    {
        using (Process old = Process.Start(new ProcessStartInfo("sleep", "1") { UseShellExecute = false }))
        {
            var watch = Stopwatch.StartNew();
            Assert.False(Run("WaitForRestart", "/restart:" + old.Id));
            Assert.True(old.HasExited);
            Assert.True(watch.ElapsedMilliseconds < 10000);
            Assert.False(Run("WaitForRestart", "/restart:" + old.Id));
        }
        Assert.False(Run("WaitForRestart", "/restart:x"));
    }

    // /? shows the list of options and ends the start; /inactivity (the client closed itself for inactivity and
    // started again) says why in a box and ends too; without them the start goes on.
    [Fact]
    public void HelpAndInactivityEndTheStart()
    {
        var texts = new System.Collections.Generic.List<string>();
        using (var closer = new System.Windows.Forms.Timer { Interval = 200 })
        {
            closer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                {
                    texts.Add(box.Text + ": " + string.Join(" ", box.Controls.Cast<Control>().Select(c => c.Text)));
                    box.Close();
                }
            };
            closer.Start();
            Assert.False(Run("ShowCommandLineHelp", "/lang:de"));
            Assert.True(Run("ShowCommandLineHelp", "/?"));
            Assert.False(Run("ShowInactivityMessage", "/reuse"));
            Assert.True(Run("ShowInactivityMessage", "/inactivity"));
        }
        Assert.Equal(2, texts.Count);
        Assert.Contains("/lang:<culture>", texts[0]);
        Assert.Contains("/restart:<pid>", texts[0]);
        Assert.Contains("inactivity", texts[1]);
    }
}
