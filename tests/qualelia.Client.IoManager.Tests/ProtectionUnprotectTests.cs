/*
 * Builds a protected profile through the protection page, as the new-scheme test does, then
 * unprotects it through the unprotect form. Modal dialogs are answered by Answer, which must be
 * armed before the click that opens them, because that click blocks until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.Protection;
using qualelia.Client.IoManager.Protection.Dialogs;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

public class ProtectionUnprotectTests
{
    // Unprotecting a protected profile on the protection page asks for its scheme's password in the unprotect
    // form (one grid row per scheme); with the right password the profile is unprotected in the configuration.
    [Fact]
    public void UnprotectAsksTheSchemePasswordInItsForm()
    {
        ProtectionEncoding.Install();
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            Application.DoEvents();
            var tree = Find<TreeControl>(window);
            Node node = tree.Nodes.Cast<Node>().Single(n => n.Key == "Protection");
            var config = (iocagx)((iomls)node.Tag).iopa();
            var profile = new MapsProfile { ProfileName = "map" };
            // The profile is added before the node is selected, so the page's element grid has a
            // row for it; the Single below throws otherwise.
            config.iocdh.AddProfile(profile);
            tree.SelectedNode = node;
            Application.DoEvents();
            var page = Find<ProtectionConfigurationControl>(window);
            dynamic grid = page.Controls.Find("gridControlElements", true).Single();
            ((BindingList<ProtectableElement>)grid.DataSource).Single(r => r.Element == profile).Selected = true;
            // Both dialogs are given the same password, so the Protect step below passes the
            // scheme's check.
            Answer<ProtectionManagerForm>(form => { Passwords(form, "password1"); ((Button)form.AcceptButton).PerformClick(); });
            Find<Button>(page, "btnNew").PerformClick();
            Answer<EnterPasswordForm>(form => { Passwords(form, "password1"); ((Button)form.AcceptButton).PerformClick(); });
            Find<Button>(page, "btnProtect").PerformClick();
            Assert.True(config.IsProtected(profile));

            // Filled inside the dialog callback and read after the modal click returns.
            List<SchemeWithPassword> rows = null;
            Answer<ProtectionUnprotectForm>(form =>
            {
                dynamic schemes = form.Controls.Find("gridControlElements", true).Single();
                rows = (List<SchemeWithPassword>)schemes.DataSource;
                // One scheme exists, so the form shows a single row, and its password is set on
                // the bound row rather than in a text box.
                rows.Single().Password = "password1";
                Find<Button>(form, "btnOk").PerformClick();
            });
            Find<Button>(page, "btnUnprotect").PerformClick();
            // The row keeps the password after OK closes the form.
            Assert.Equal("password1", rows.Single().Password);
            Assert.False(config.IsProtected(profile));
        }
    }

    static void Passwords(Form form, string password)
    {
        // Only masked boxes get the password, so other text fields keep their values.
        foreach (TextBox box in form.Controls.OfType<TextBox>().Where(b => b.UseSystemPasswordChar))
            box.Text = password;
    }

    // Fills the modal dialog of type T once it shows.
    static void Answer<T>(Action<T> fill) where T : Form
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // Dialogs that are open but not yet visible are skipped until a later tick.
            T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (form == null)
                return;
            // The timer is disposed before fill, so the callback runs once even if fill starts
            // another modal loop that keeps ticking.
            timer.Dispose();
            fill(form);
        };
        timer.Start();
    }
}
