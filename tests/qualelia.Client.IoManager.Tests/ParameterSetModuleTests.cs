using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.Controls;
using qualelia.Data;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a parameter set module (ModuleType.ParameterSet, made as ParameterSetModuleControlData)
// the parameter set module page. Its link opens the parameter set dialog on the module's profile; a set added there is in
// the profile after OK and Apply, and the module's signals are the profile's parameters.
public class ParameterSetModuleTests
{
    [Fact]
    public void ASetAddedThroughTheModulePageIsInTheProfileAndTheSignalsFollowTheParameters()
    {
        iocagx config = ApplyOnPage<ParameterSetModuleControl>(PcInterfaceType.Virtual, ModuleType.ParameterSet, "Recipes", page =>
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<TastenForm>().FirstOrDefault();
                if (dialog == null)
                    return;
                timer.Stop();
                var rows = (IBindingList)Find<DevExpress.XtraGrid.GridControl>(dialog, "grid").DataSource;
                object row = rows.AddNew();
                TypeDescriptor.GetProperties(row)["Name"].SetValue(row, "Thick sheet");
                Find<Button>(dialog, "buttonOk").PerformClick();
            };
            timer.Start();
            typeof(ParameterSetModuleControl).GetMethod("linkEditTables_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(page, new object[] { null, null });
            timer.Dispose();
        }, (virtualItf, module) =>
        {
            var profile = new ParameterSetProfile();
            profile.ProfileName = "Sheets";
            profile.AnalogSignals.Add(new ParameterAnalogSignal { Name = "Thickness" });
            profile.DigitalSignals.Add(new ParameterSignal { Name = "Coated" });
            module.iocc.iocdh.AddProfile(profile);
            ((ParameterSetModuleControlData)module).ParameterSetProfileName = "Sheets";
        });
        var saved = Assert.IsType<ParameterSetModuleControlData>(config.ioccm.Single(m => m.Name == "Recipes"));
        Assert.Equal("Thick sheet", saved.GetProfile().Sets.Single().Name);
        Assert.Equal("Thickness", saved.iocj(iocahb.All, true).Single().Name);
        Assert.Equal("Coated", saved.iocl(iocahb.Digital, true).Single().Name);
    }
}
