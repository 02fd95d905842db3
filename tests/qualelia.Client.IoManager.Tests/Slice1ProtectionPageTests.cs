using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Client.IoManager;
using qualelia.Client.IoManager.Protection;
using qualelia.Client.IoManager.Protection.Dialogs;
using qualelia.Server.Host;
using Xunit;

public class Slice1ProtectionPageTests
{
    // The protection page of a configuration (its node handler's page in the configuration host): a
    // scheme made with "new" and its password, then assigned to a ticked profile with that password,
    // protects the profile in the configuration.
    [Fact]
    public void NewSchemeProtectsTheTickedProfile()
    {
        ProtectionEncoding.Install();
        var config = new iocagx();
        var profile = new MapsProfile { ProfileName = "map" };
        config.iocdh.AddProfile(profile);
        using (var window = new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null))
        using (var host = new IoConfigurationConfigurationControl(config))
        {
            window.Show();
            host.ShowPage(new ProtectionNodeHandler(window, config));
            var page = (ProtectionConfigurationControl)host.Controls[0];
            // The element grid's rows, as its check box column ticks them.
            dynamic grid = page.Controls.Find("gridControlElements", true).Single();
            var rows = (BindingList<ProtectableElement>)grid.DataSource;
            rows.Single(r => r.Element == profile).Selected = true;

            Answer<ProtectionManagerForm>(form => { Passwords(form, "password1"); Ok(form); });
            Click(page, "btnNew");
            CProtectionScheme scheme = Assert.Single(config.GetProtectionSchemes());
            Assert.Equal(qualelia.Client.IOManagerResources.newScheme, scheme.Name);

            Answer<EnterPasswordForm>(form => { Passwords(form, "password1"); Ok(form); });
            Click(page, "btnProtect");
            Assert.True(config.IsProtected(profile));
            Assert.Same(scheme, config.GetProtectionScheme(profile));
        }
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
