/*
 * Lists a module's signals with their symbols, asks the server for one SimotionModDiag value per
 * listed row, and writes the answer into the value column by position. SetModule must run first,
 * since the request and the answer both depend on the rows it builds.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.IoManager.Forms
{
    /// <summary>
    /// Diagnostics tab of a module whose signals read symbols: each signal's symbol with the value and state the
    /// server reports for it (SimotionModDiag of the module's number, one value a listed signal).
    /// </summary>
    public class IoModuleSymbolicDiagCtrlContainer : UserControl
    {
        readonly ListView list = new ListView();
        iocalv module;

        public IoModuleSymbolicDiagCtrlContainer(Control owner, bool showValues)
        {
            list.Dock = DockStyle.Fill;
            list.View = System.Windows.Forms.View.Details;
            list.FullRowSelect = true;
            list.Name = "symbolValues";
            list.Columns.Add(iomf.ioma("Name"), 160);
            list.Columns.Add(iomf.ioma("Symbol"), 200);
            // Without this column OnDiagnoseResponse ignores every answer, because it needs three
            // columns.
            if (showValues)
                list.Columns.Add(iomf.ioma("Value"), 100);
            Controls.Add(list);
            Name = "IoModuleSymbolicDiagCtrlContainer";
        }

        /// <summary>Lists the module's addressed signals.</summary>
        public void SetModule(iocalv module, iocagx config)
        {
            this.module = module;
            list.Items.Clear();
            if (module == null)
                return;
            // Every row gets an empty third cell, so an answer can write SubItems[2] even before
            // any value has arrived.
            foreach (iocbah signal in module.ioco<iocbah>(iocahb.All, true, true, true))
                list.Items.Add(new ListViewItem(new[] { signal.Name ?? "", signal.Symbol, "" }));
        }

        public void CollectDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count)
        {
            // The request asks for as many values as there are rows, so value i belongs to row i.
            if (module != null && list.Items.Count > 0)
                requests.Add(new DiagnoseRequest(DiagnoseRequestType.SimotionModDiag, module.ModuleNr, 0, list.Items.Count));
        }

        public void OnDiagnoseResponse(object[] data)
        {
            if (data == null || list.Columns.Count < 3)
                return;
            // Stops at the shorter of the two: for example, 5 values and 3 rows writes only rows 0
            // to 2.
            for (int i = 0; i < data.Length && i < list.Items.Count; i++)
                list.Items[i].SubItems[2].Text = System.Convert.ToString(data[i]);
        }
    }
}
