using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using qualelia.Inspectra;
using qualelia.IoConfiguration;
using qualelia.Server.Host;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The Inspectra fan diagnosis, order transformation and licensed profile modules get their panels from the main
// window's tree; each panel does its own part on top of the Inspectra module page.
public class InspectraPanelsTests
{
    static TPage ShowOnPage<TPage>(iomjp window, iocalv module) where TPage : iomjl
    {
        iocals link = module.Links[0];
        var page = Assert.IsType<TPage>(window.iomao(link).iopc());
        page.iomax(module.ioce(link), module);
        return page;
    }

    static iomjp Window() => new iomjp(new ServerManager(new ServerState(), null, null), "127.0.0.1", null, null);

    // A grid item of the page's property grid for a property of the module.
    class Item : GridItem
    {
        readonly PropertyDescriptor descriptor;
        readonly object value;
        public Item(PropertyDescriptor descriptor, object value) { this.descriptor = descriptor; this.value = value; }
        public override GridItemCollection GridItems => null;
        public override GridItemType GridItemType => GridItemType.Property;
        public override string Label => descriptor.Name;
        public override GridItem Parent => null;
        public override PropertyDescriptor PropertyDescriptor => descriptor;
        public override object Value => value;
        public override bool Select() => false;
    }

    // Renaming an order transformation module on its page fills its profile again: a profile the configuration
    // no longer holds is replaced by the configuration's profile of that name.
    [Fact]
    public void RenamingAnOrderTransformationModuleFillsItsProfileAgain()
    {
        iocagx config = new iocagx();
        var module = Assert.IsType<COrderTransformationProfile>(config.iocab(ModuleType.InspectraOrderTransformation));
        config.iocz(module);
        var kept = new InspectraOrbitProfile { ProfileName = "P" };
        config.iocdh.AddProfile(kept);
        module.FilledProfile.Profile = new InspectraOrbitProfile { ProfileName = "P" };
        using (iomjp window = Window())
        {
            window.Show();
            var page = ShowOnPage<qualelia.Client.OrderTransformationControl>(window, module);
            PropertyDescriptor name = TypeDescriptor.GetProperties(module)["Name"];
            string old = module.Name;
            name.SetValue(module, "order 2");
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Find<PropertyGrid>(page), new object[] { new PropertyValueChangedEventArgs(new Item(name, "order 2"), old) });
        }
        Assert.Same(kept, module.FilledProfile.Profile);
    }

    // The licensed profile panel takes the module in its extended mode only while Shift is held.
    [Fact]
    public void TheLicensedProfilePanelShowsTheModuleInItsExtendedModeOnlyWithShift()
    {
        iocagx config = new iocagx();
        var module = Assert.IsType<InspectraProfileBaseLicensed>(config.iocab(ModuleType.InspectraLicensedProfile));
        config.iocz(module);
        module.iocdh = true;
        using (iomjp window = Window())
        {
            window.Show();
            ShowOnPage<qualelia.Client.InspectraLicensedProfileControl>(window, module);
        }
        Assert.False(module.iocdh);
    }

    // "Configure profiles" on the fan diagnosis panel opens the profile editor on the configuration's profiles.
    [Fact]
    public void ConfigureProfilesOnTheFanDiagnosisPanelOpensTheProfileEditor()
    {
        iocagx config = new iocagx();
        var module = Assert.IsType<InspectraFanDiagProfile>(config.iocab(ModuleType.InspectraFanDiag));
        config.iocz(module);
        InspectraEditOrbitProfilesForm opened = null;
        using (iomjp window = Window())
        using (var timer = new Timer { Interval = 200 })
        {
            window.Show();
            var page = ShowOnPage<qualelia.Client.InspectraFanDiagControl>(window, module);
            timer.Tick += (s, e) =>
            {
                opened = Application.OpenForms.OfType<InspectraEditOrbitProfilesForm>().FirstOrDefault();
                opened?.Close();
            };
            timer.Start();
            LinkLabel link = All(page).OfType<LinkLabel>().First(l => l.Text == iomf.ioma("ConfigureProfiles"));
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            timer.Stop();
        }
        Assert.NotNull(opened);
    }
}
