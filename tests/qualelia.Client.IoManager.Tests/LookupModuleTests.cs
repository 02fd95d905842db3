using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using qualelia.Module.Common.UserControls;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a lookup table module (ModuleType.LOOKUP_TABLE, made as ModuleLookup) the lookup module
// page. A key signal chosen in its analog grid activates the signal and names it after the key. The page's table link
// opens the lookup table editor on the module's table, and a row added there is in the table after OK and Apply.
public class LookupModuleTests
{
    [Fact]
    public void TheKeySignalAndTheTableEditedOnTheLookupPageAreInTheConfiguration()
    {
        SignalId key = new SignalId(1, 0, false);
        iocagx config = ApplyOnPage<LookupModuleControl>(PcInterfaceType.Virtual, ModuleType.LOOKUP_TABLE, "Speeds", page =>
        {
            var grid = Find<ListGridBase>(page);
            grid.iomb.SetRowCellValue(0, grid.iomb.Columns["KeySelector"], key);

            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var editor = Application.OpenForms.OfType<LookupTableProfileEditorForm>().FirstOrDefault();
                if (editor == null)
                    return;
                timer.Stop();
                var rows = (IBindingList)Find<DevExpress.XtraGrid.GridControl>(editor, "grid").DataSource;
                object row = rows.AddNew();
                TypeDescriptor.GetProperties(row)["NumericKey"].SetValue(row, 3.0);
                TypeDescriptor.GetProperties(row)["Value"].SetValue(row, "fast");
                Find<TextBox>(editor, "tbDefaultValue").Text = "slow";
                Find<Button>(editor, "buttonOk").PerformClick();
            };
            timer.Start();
            typeof(LookupModuleControl).GetMethod("OnLinkTablesClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(page, new object[] { null, null });
            timer.Dispose();
        }, (virtualItf, module) =>
        {
            ((ModuleLookup)module).NrAnalogSignals = 1;
            ((ModuleLookup)module).LookupTableProfileName = "Speed table";
            var table = new LookupTableProfile();
            table.ProfileName = "Speed table";
            module.iocc.iocdh.AddProfile(table);
        });
        var saved = Assert.IsType<ModuleLookup>(config.ioccm.Single(m => m.Name == "Speeds"));
        var signal = Assert.IsType<ProjectSignal>(saved.iocj(iocahb.All, true).Single());
        Assert.Equal(key, signal.KeySelector);
        Assert.True(signal.Active);
        Assert.Equal(key.ToString(), signal.Name);
        var stored = Assert.IsType<LookupTableProfile>(saved.GetProfile());
        Assert.Equal("slow", stored.DefaultValue);
        Assert.Equal("fast", stored.LookupValues.Single().TextValue);
        Assert.Equal(3.0, stored.LookupValues.Single().NumericKey);
    }
}
