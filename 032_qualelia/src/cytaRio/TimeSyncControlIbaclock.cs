/*
 * Shows which clock module the configuration places for the qualelia clock and that clock's
 * synchronisation state. The constructor builds a two-column table of labels and read-only boxes.
 * OnSetObject fills in the module name. AddDiagRequests appends one TimeSyncInfo request and
 * stores its position, and OnReceiveDiagnose takes the answer at that position from the results,
 * so answers must come back in request order. OnSetConfig and OnSaveObject do nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace cytaRio
{
    /// <summary>
    /// The qualelia clock page of the time sync panel: the clock module the panel places on the FOB-D
    /// card (its name, or none) and the clock's synchronisation state from the time sync diagnosis.
    /// It keeps no settings of its own.
    /// </summary>
    internal class TimeSyncControlIbaclock : UserControl, ITimeSyncControl
    {
        private readonly TextBox tbModule = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
        private readonly TextBox tbStatus = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
        private readonly TextBox tbTimeOffset = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
        private readonly TextBox tbTimeAdj = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
        private int m_diag_request;

        public TimeSyncControlIbaclock()
        {
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true };
            // The label column is a fixed 160 pixels and the box column takes the remaining width.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            string[] labels = { "ClockModule", "Status", "TimeOffset", "TimeAdjustment" };
            TextBox[] boxes = { tbModule, tbStatus, tbTimeOffset, tbTimeAdj };
            for (int i = 0; i < boxes.Length; i++)
            {
                // Label i and box i share row i, so labels and boxes must stay in the same order.
                table.Controls.Add(new Label { Text = iomf.ioma(labels[i]), AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                table.Controls.Add(boxes[i], 1, i);
            }
            Controls.Add(table);
            Dock = DockStyle.Fill;
        }

        public TimeSyncMode TimeSyncMode => TimeSyncMode.qualelia;

        public void OnSetConfig(CIoConfig config) { }

        public void OnSetObject(iocagx cfgw)
        {
            ClockModule clock = null;
            // If more than one module has type QualeliaClock, the last one decides; if it is not a
            // ClockModule, the page shows none.
            foreach (IoModule module in cfgw.Modules)
                if (module.Type == ModuleType.QualeliaClock)
                    clock = module as ClockModule;
            tbModule.Text = clock == null ? Res.TimeSyncNone : clock.Name;
        }

        public void OnSaveObject(iocagx cfgw) { }

        public void AddDiagRequests(List<DiagnoseRequest> diag_requests)
        {
            diag_requests.Add(new DiagnoseRequest(DiagnoseRequestType.TimeSyncInfo));
            // This is the request's position in the shared list. With two requests already queued,
            // it is 2.
            m_diag_request = diag_requests.Count - 1;
        }

        public void OnReceiveDiagnose(object[] diag_values)
        {
            // A missing answer, a results array that is null or too short, or an answer of another
            // type all give null.
            CTimeSyncInfo tsi = diag_values != null && m_diag_request < diag_values.Length ? diag_values[m_diag_request] as CTimeSyncInfo : null;
            // An answer that reports a mode other than qualelia also clears the boxes and resets
            // the status colour.
            if (tsi == null || tsi.Mode != TimeSyncMode.qualelia)
            {
                TBHelper.Update(tbStatus, "");
                TBHelper.UpdateBackColor(tbStatus, SystemColors.Control);
                TBHelper.Update(tbTimeOffset, "");
                TBHelper.Update(tbTimeAdj, "");
                return;
            }
            TBHelper.Update(tbStatus, tsi.GetStatus());
            // An inactive sync keeps the normal control colour; an active sync is lime when valid
            // and red when not.
            TBHelper.UpdateBackColor(tbStatus, !tsi.Active ? SystemColors.Control : tsi.Valid ? Color.Lime : Color.Red);
            // Offset and drift are shown only while the sync is both active and valid, as on the DCF77 page.
            TBHelper.Update(tbTimeOffset, tsi.Active && tsi.Valid ? tsi.OffsetFromSource.ToString("f3") + " ms" : "");
            // An offset of 1.23456 shows as "1.235 ms", and the adjustment is rounded to whole
            // ppm.
            TBHelper.Update(tbTimeAdj, tsi.Active && tsi.Valid ? tsi.SysClockAdjustment.ToString("f0") + " ppm" : "");
        }
    }
}
