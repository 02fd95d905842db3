using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using jallaNex;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The main window's tree gives a Simadyn request module (ModuleType.SDRequest) the Simadyn request module page; its
// "Select symbols" link opens the symbol dialog at the first free signal, and the symbols added there go to the free
// signals of their kind, which the configuration the window applies keeps.
public class SDRequestModuleTests
{
    [Fact]
    public void SymbolsAddedThroughTheLinkGoToTheFreeSignalsOfTheirKind()
    {
        iocagx config = ApplyOnPage<SDRequestModuleControl>(PcInterfaceType.SimadynRequest, ModuleType.SDRequest, "Mill", page =>
        {
            LinkLabel link = Find<LinkLabel>(page, "linkEditSymbols");
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { EventArgs.Empty });
            EditSymbolForm form = page.GetSymbolForm();
            Assert.Equal("MA.Speed", form.CurrentSymbol);

            form.CurrentSymbol = "MA.Torque";
            Find<Button>(form, "btAdd").PerformClick();
            form.CurrentSymbol = "MB.Ready";
            Find<CheckBox>(form, "binary").Checked = true;
            Find<Button>(form, "btAdd").PerformClick();
            page.CloseSymbolForm();
        }, (itf, module) =>
        {
            iocals link = module.Links[0];
            link.iocag = new[] { new CSDReqSignal { Symbol = "MA.Speed", Active = true }, new CSDReqSignal { SignalNr = 1, Active = true } };
            link.iocah = new[] { new CSDReqSignal { Digital = true, Active = true } };
        });
        var saved = config.ioccm.OfType<CSDRequestModule>().Single();
        Assert.Equal(new[] { "MA.Speed", "MA.Torque" }, saved.Links[0].iocag.Cast<CSDReqSignal>().Select(s => s.Symbol));
        Assert.Equal(qualelia.DataType.CanAttribute, ((CSDReqSignal)saved.Links[0].iocag[1]).DataType);
        Assert.Equal("MB.Ready", ((CSDReqSignal)saved.Links[0].iocah.Single()).Symbol);
    }
}
