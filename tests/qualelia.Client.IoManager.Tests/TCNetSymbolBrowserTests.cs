/*
 * Builds one TCnet telegram in the shared adapter parameters, with a REAL and a BOOL signal under
 * one structure item, then points the browser at it through an address of the same name. A fake
 * TCnet page stands in for the page the browser reports to. Each test then drives the form by
 * assigning the typed symbol, and reads either the tree, the OK button's state or what the page
 * received.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The TCnet scan block browser (nothing opens it yet): in Select mode for an analog grid it hides the BOOL signal, a
// symbol typed in finds its node, and Add hands that signal to the TCnet page.
public class TCNetSymbolBrowserTests
{
    /// <summary>
    /// Fake TCnet page: a scan finishes at once, mapping always reports false, and created signals
    /// are only recorded for the assertions.
    /// </summary>
    class Page : NewMDKInterface
    {
        public List<TCNETSignalObject> Created = new List<TCNETSignalObject>();
        public void ScanServer(IQualeliaCallback callback) { callback.Finished(); }
        public void CreateSignalsFromObjectList(List<TCNETSignalObject> signals, PrefixMode prefix) { Created.AddRange(signals); }
        public bool MapTCNETSignals(List<TCNETReceiveScanblockObject> scanblocks, PrefixMode prefix, string updateTime) { return false; }
    }

    [Fact]
    public void ATypedAnalogSymbolIsAddedToThePage()
    {
        // Each test uses its own adapter name, so the two tests' telegrams stay apart in the
        // shared instance.
        TCNETAdapterParams file = InstanceTCNETAdapterWrapper.Instance.GetAdapterParams("a15Line");
        var telegram = new TCNETTransmitTelegramObject("ST1", 1);
        var scanblock = new TCNETTransmitScanblockObject(telegram, "TB1", 1);
        // The receive scanblock's name, not the telegram's or the transmit block's, is the first
        // part of the symbol path.
        var receive = new TCNETReceiveScanblockObject("ST1_SB1", 0) { Parent = scanblock };
        var item = new TCNETTransmitScanblockItemObject(receive, "Drive", "STRUCT");
        // REAL fits the analog grid, so this signal is the one the tree must show.
        var speed = new TCNETSignalObject { Parent = item, Name = "Speed", DataType = "REAL", Supported = true, StartAddress = 32 };
        // BOOL is not analog, so this signal must be left out of the tree.
        var on = new TCNETSignalObject { Parent = item, Name = "On", DataType = "BOOL", Supported = true };
        item.Signals.Add(speed);
        item.Signals.Add(on);
        receive.Items.Add(item);
        scanblock.Items.Add(receive);
        telegram.Scanblocks.Add(scanblock);
        file.Telegrams.Add(telegram);
        file.Changed = true;

        var page = new Page();
        // The form is disposed before the final assertion, so that assertion checks what was
        // handed over by the OK click.
        using (var form = new TCNetSymbolBrowser(page))
        {
            form.FormMode = Mode.Select;
            form.DataType = DataTypeMode.Analog;
            form.SetAdr(new InstanceTCNETAdapterAddress { FullAdress = "a15Line.adr" });
            form.Show();
            var tree = Find<TreeControlEx>(form, "treeSym");
            // Only signal nodes are compared; their key is receive name, item name and signal name
            // joined by dots.
            Assert.Equal(new[] { "ST1_SB1.Drive.Speed" }, Nodes(tree.Nodes).Where(n => n.Tag is TCNETSignalObject).Select(n => n.Key.ToString()));

            // Assigning the typed symbol selects the matching node, as typing it would.
            form.m_sSelectedSymbol = "ST1_SB1.Drive.Speed";
            Assert.Same(speed, tree.SelectedNode?.Tag);
            // OK hands the selected signal to the page's signal creation, so only the REAL signal
            // reaches the page.
            Find<Button>(form, "btOK").PerformClick();
        }
        Assert.Equal(new[] { speed }, page.Created);
    }

    // A symbol typed in that the file does not have, after one it has, leaves nothing chosen: OK is disabled.
    [Fact]
    public void AnUnknownSymbolTypedAfterAKnownOneDisablesOk()
    {
        TCNETAdapterParams file = InstanceTCNETAdapterWrapper.Instance.GetAdapterParams("a15Unknown");
        var telegram = new TCNETTransmitTelegramObject("ST1", 1);
        var scanblock = new TCNETTransmitScanblockObject(telegram, "TB1", 1);
        var receive = new TCNETReceiveScanblockObject("ST1_SB1", 0) { Parent = scanblock };
        var item = new TCNETTransmitScanblockItemObject(receive, "Drive", "STRUCT");
        var speed = new TCNETSignalObject { Parent = item, Name = "Speed", DataType = "REAL", Supported = true, StartAddress = 32 };
        item.Signals.Add(speed);
        receive.Items.Add(item);
        scanblock.Items.Add(receive);
        telegram.Scanblocks.Add(scanblock);
        file.Telegrams.Add(telegram);
        file.Changed = true;

        using (var form = new TCNetSymbolBrowser(new Page()))
        {
            form.FormMode = Mode.Select;
            form.DataType = DataTypeMode.Analog;
            form.SetAdr(new InstanceTCNETAdapterAddress { FullAdress = "a15Unknown.adr" });
            form.Show();
            // A known symbol selects a node first, so the later disabled state comes from the
            // unknown symbol and not from the form's start.
            form.m_sSelectedSymbol = "ST1_SB1.Drive.Speed";
            Assert.True(Find<Button>(form, "btOK").Enabled);

            form.m_sSelectedSymbol = "Pump";
            Assert.False(Find<Button>(form, "btOK").Enabled);
        }
    }
}
