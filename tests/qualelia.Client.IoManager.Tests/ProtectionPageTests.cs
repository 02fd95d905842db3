using System;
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

public class ProtectionPageTests
{
    // The I/O manager's Protection node opens the protection page on the configuration: a scheme made
    // with "new" and its password, then assigned to a ticked profile with that password, protects the
    // profile in the configuration, and the configuration's document keeps it.
    [Fact]
    public void NewSchemeProtectsTheTickedProfile()
    {
        ProtectionEncoding.Install();
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        {
            window.Show();
            Application.DoEvents();
            var tree = (TreeControl)Find(window, c => c is TreeControl);
            Node node = tree.Nodes.Cast<Node>().Single(n => n.Key == "Protection");
            var config = (iocagx)((iomls)node.Tag).iopa();
            var profile = new MapsProfile { ProfileName = "map" };
            config.iocdh.AddProfile(profile);
            tree.SelectedNode = node;
            Application.DoEvents();
            var page = (ProtectionConfigurationControl)Find(window, c => c is ProtectionConfigurationControl);

            // The element grid's rows, as its check box column ticks them.
            dynamic grid = page.Controls.Find("gridControlElements", true).Single();
            ((BindingList<ProtectableElement>)grid.DataSource).Single(r => r.Element == profile).Selected = true;

            Answer<ProtectionManagerForm>(form => { Passwords(form, "password1"); Ok(form); });
            Click(page, "btnNew");
            CProtectionScheme scheme = Assert.Single(config.GetProtectionSchemes());

            Answer<EnterPasswordForm>(form => { Passwords(form, "password1"); Ok(form); });
            Click(page, "btnProtect");
            Assert.True(config.IsProtected(profile));
            Assert.Same(scheme, config.GetProtectionScheme(profile));

            // The configuration's document keeps the scheme and what it protects.
            iocagx readBack = iocagx.iocbv(config.iocbp(false));
            Assert.Equal(scheme.Identifier.FullId, readBack.GetProtectionScheme(readBack.iocdh.Profiles.Single()).Identifier.FullId);
        }
    }

    static Control Find(Control parent, Func<Control, bool> match)
    {
        foreach (Control c in parent.Controls)
        {
            Control found = match(c) ? c : Find(c, match);
            if (found != null)
                return found;
        }
        return null;
    }

    static void Click(Control page, string name) => ((Button)page.Controls.Find(name, true).Single()).PerformClick();

    static void Passwords(Form form, string password)
    {
        foreach (TextBox box in form.Controls.OfType<TextBox>().Where(b => b.UseSystemPasswordChar))
            box.Text = password;
    }

    static void Ok(Form form) => ((Button)form.AcceptButton).PerformClick();

    // Fills the modal dialog of type T once it shows.
    static void Answer<T>(Action<T> fill) where T : Form
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (form == null)
                return;
            timer.Dispose();
            fill(form);
        };
        timer.Start();
    }
}
