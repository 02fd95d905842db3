using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Controls
{
    /// <summary>
    /// Diagnostics tab of the PLC-5 / SLC 500 module page: the module's digital signals (name, address) with the
    /// values read back from the controller. StartDiagnose asks the provider for the module's connection
    /// diagnosis (AbEthConnDiag of the module's number), each answer (RefreshData) carries the digital values in
    /// the order of the list.
    /// </summary>
    internal class DiagnosePanel : UserControl
    {
        /// <summary>The module diagnosed.</summary>
        public CAbPlcModule module;

        readonly ListView list = new ListView();

        public DiagnosePanel()
        {
            list.Dock = DockStyle.Fill;
            list.View = System.Windows.Forms.View.Details;
            list.FullRowSelect = true;
            list.Name = "digitalValues";
            list.Columns.Add(iomf.ioma("Name"), 160);
            list.Columns.Add(iomf.ioma("Address"), 100);
            list.Columns.Add(iomf.ioma("Value"), 80);
            Controls.Add(list);
            Name = "DiagnosePanel";
        }

        /// <summary>Lists the module's digital signals and asks the provider for their values.</summary>
        public void StartDiagnose(IDiagnoseProvider diagnose)
        {
            list.Items.Clear();
            AdvAIProviderBase[] digitals = module.DigitalProviders(ProviderFilter.Active, false);
            foreach (AdvAIProviderBase signal in digitals)
                list.Items.Add(new ListViewItem(new[] { signal.Name ?? "", signal.Address, "" }));
            diagnose.ClearRequests();
            if (digitals.Length > 0)
                diagnose.SetRequests(new[] { new DiagnoseRequest(DiagnoseRequestType.AbEthConnDiag, module.ModuleNr, 0, digitals.Length) }, 1000);
        }

        /// <summary>Shows the values of an answer, one a listed signal.</summary>
        public void RefreshData(string name, int rec, object[] digitals)
        {
            if (digitals == null)
                return;
            for (int i = 0; i < digitals.Length && i < list.Items.Count; i++)
                list.Items[i].SubItems[2].Text = digitals[i] == null ? "" : digitals[i].ToString();
        }
    }
}
