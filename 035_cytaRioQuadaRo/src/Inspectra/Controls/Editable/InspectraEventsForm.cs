using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using cytaRio.QuadaRo.Properties;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>
    /// Dialog of an events cell: edits the events of a band (the events of its active event mode),
    /// of a combination (alert and alarm) or of one event signal (limit, time, dead band). OK
    /// compiles the new expressions and writes them back only when all of them compile.
    /// </summary>
    public class InspectraEventsForm : Form
    {
        private readonly InspectraEventsSubControl eventsControl;
        private readonly IEventSignal signal;
        private readonly CExpressionCompilerBase compiler;

        public InspectraEventsForm(InspectraSpectrumProfile profile, object source, IEventSignal signal, IConfig config, CExpressionCompilerBase compiler)
        {
            this.signal = signal;
            this.compiler = compiler;
            if (compiler != null)
            {
                if (config != null) compiler.UpdateIoConfiguration(config, false);
                compiler.Profile = profile;
            }

            Text = (source as CInspectraBand)?.BandName ?? (source as CInspectraCombination)?.Name ?? signal?.Name ?? string.Empty;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(620, 200);

            eventsControl = new InspectraEventsSubControl { Dock = DockStyle.Fill };
            if (source is CInspectraBand band)
                eventsControl.LoadEvents(band.GetBandEvents());
            else if (source is CInspectraCombination combination)
                eventsControl.LoadEvents(new List<CBandEvent> { combination.AlertBandEvent, combination.AlarmBandEvent });
            else if (signal != null)
                eventsControl.LoadSignal(signal);

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.None };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => OnOk();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(eventsControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private void OnOk()
        {
            string errors = eventsControl.CheckExpressions(compiler);
            if (errors.Length > 0)
            {
                MessageBox.Show(this, errors, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            eventsControl.Apply();
            if (signal != null && compiler != null)
                signal.GenerateAndCompileExpression(compiler);
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// The events grid of InspectraEventsForm (one row an event: used, event, limit, time, dead
    /// band), and the text form of a band's events in the band table's copy and paste: the events
    /// cell stands for GetNbFieldsToCopy() tab-separated fields, four per event slot (used, limit,
    /// time, dead band) in the slot order Peak alert/lower, Peak alarm/upper, RMS alert/lower, RMS
    /// alarm/upper. A slot the band does not use is copied as empty fields and skipped on paste.
    /// </summary>
    public class InspectraEventsSubControl : UserControl
    {
        private const int FieldsPerEvent = 4;
        private static readonly InspectraToMonitor[] SlotMonitors = { InspectraToMonitor.Peak, InspectraToMonitor.Peak, InspectraToMonitor.RMS, InspectraToMonitor.RMS };

        private readonly DataGridView grid;
        private readonly BindingList<EventRow> rows = new BindingList<EventRow>();

        public InspectraEventsSubControl()
        {
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "Used", HeaderText = Resources.Used, FillWeight = 40 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Event", HeaderText = "Event", ReadOnly = true });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Limit", HeaderText = "Limit" });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Time", HeaderText = "Time" });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "DeadBand", HeaderText = "Dead band" });
            grid.DataSource = rows;
            Controls.Add(grid);
        }

        internal void LoadEvents(IEnumerable<CBandEvent> events)
        {
            rows.Clear();
            foreach (CBandEvent e in events)
            {
                if (e != null)
                    rows.Add(new EventRow(e));
            }
        }

        internal void LoadSignal(IEventSignal signal)
        {
            rows.Clear();
            rows.Add(new EventRow(signal));
            grid.Columns[0].Visible = false;
        }

        /// <summary>Compiles the edited expressions on copies; returns their errors, empty when all compile.</summary>
        internal string CheckExpressions(CExpressionCompilerBase compiler)
        {
            grid.EndEdit();
            StringBuilder errors = new StringBuilder();
            if (compiler == null)
                return string.Empty;
            foreach (EventRow row in rows)
            {
                foreach (string expression in new[] { row.Limit, row.Time, row.DeadBand })
                {
                    ExpressionInfo info = new ExpressionInfo(null, expression ?? string.Empty);
                    compiler.CompileExpression(info, false, true);
                    if (info.Errorpos >= 0 || !string.IsNullOrEmpty(info.CompileError))
                        errors.AppendLine(row.Event + ": " + info.Expression + " - " + info.CompileError);
                }
            }
            return errors.ToString();
        }

        internal void Apply()
        {
            grid.EndEdit();
            foreach (EventRow row in rows)
                row.Apply();
        }

        public static int GetNbFieldsToCopy()
        {
            return SlotMonitors.Length * FieldsPerEvent;
        }

        private static CBandEvent GetSlotEvent(CInspectraBand band, int slot)
        {
            bool second = (slot % 2) == 1;
            return band.GetBandEvents().Find(e => e.ToMonitor == SlotMonitors[slot]
                && second == (e.Type == BandEventType.ALARM || e.Type == BandEventType.UPP));
        }

        /// <summary>Appends the band's event fields, tab-separated from what the row already holds.</summary>
        public static void CopyEventsFromBandTable(CInspectraBand band, StringBuilder sb)
        {
            bool first = sb.Length == 0 || sb[sb.Length - 1] == '\n';
            for (int slot = 0; slot < SlotMonitors.Length; slot++)
            {
                CBandEvent e = GetSlotEvent(band, slot);
                string[] fields = e == null
                    ? new string[FieldsPerEvent]
                    : new[] { e.IsUsed.ToString(), e.LimitExpressionInfoString, e.TimeExpressionInfoString, e.DeadBandExpressionInfoString };
                foreach (string field in fields)
                {
                    if (!first)
                        sb.Append('\t');
                    sb.Append(field);
                    first = false;
                }
            }
        }

        /// <summary>
        /// Writes the event fields from index start of a pasted line into the band. A used flag that
        /// is not True/False is reported (the first time only, when showMessages is set; Yes
        /// aborts the paste) and its event is left as it was. The changed expressions are added to
        /// changedExpressions for compiling.
        /// </summary>
        public static void PasteEventsFromBandTable(string[] fields, int start, CInspectraBand band, ref bool bPasteFirstError, ref bool bPasteAbort,
            bool showMessages, GridColumn column, int rowHandle, List<ExpressionInfo> changedExpressions)
        {
            for (int slot = 0; slot < SlotMonitors.Length && !bPasteAbort; slot++)
            {
                int index = start + slot * FieldsPerEvent;
                CBandEvent e = GetSlotEvent(band, slot);
                if (e == null || index + FieldsPerEvent > fields.Length || fields[index].Length == 0)
                    continue;

                if (!bool.TryParse(fields[index], out bool used))
                {
                    if (bPasteFirstError && showMessages)
                    {
                        bPasteFirstError = false;
                        string sRow = rowHandle < 0 ? Resources.NewRow : rowHandle.ToString();
                        bPasteAbort = MessageBox.Show(String.Format(Resources.SignalGridPasteError, column?.Caption, sRow, fields[index], Resources.EventsGridPasteError),
                            "", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes;
                    }
                    continue;
                }

                e.IsUsed = used;
                e.LimitExpressionInfoString = fields[index + 1];
                e.TimeExpressionInfoString = fields[index + 2];
                e.DeadBandExpressionInfoString = fields[index + 3];
                e.GetAllExpressionInfos(changedExpressions);
            }
        }

        /// <summary>One row of the grid; the edits reach the event or signal at Apply.</summary>
        internal class EventRow
        {
            private readonly CBandEvent bandEvent;
            private readonly IEventSignal signal;

            public EventRow(CBandEvent bandEvent)
            {
                this.bandEvent = bandEvent;
                Used = bandEvent.IsUsed;
                Event = EnumUtilityShared.GetStringByEnum(bandEvent.Type) + " " + bandEvent.ToMonitorString;
                Limit = bandEvent.LimitExpressionInfoString;
                Time = bandEvent.TimeExpressionInfoString;
                DeadBand = bandEvent.DeadBandExpressionInfoString;
            }

            public EventRow(IEventSignal signal)
            {
                this.signal = signal;
                Used = true;
                Event = EnumUtilityShared.GetStringByEnum(signal.EventType);
                Limit = signal.LimitExpressionInfo?.Expression;
                Time = signal.TimeExpressionInfo?.Expression;
                DeadBand = signal.DeadBandExpressionInfo?.Expression;
            }

            public bool Used { get; set; }
            public string Event { get; }
            public string Limit { get; set; }
            public string Time { get; set; }
            public string DeadBand { get; set; }

            public void Apply()
            {
                if (bandEvent != null)
                {
                    bandEvent.IsUsed = Used;
                    bandEvent.LimitExpressionInfoString = Limit ?? string.Empty;
                    bandEvent.TimeExpressionInfoString = Time ?? string.Empty;
                    bandEvent.DeadBandExpressionInfoString = DeadBand ?? string.Empty;
                }
                else
                {
                    signal.LimitExpressionInfo = new ExpressionInfo(null, Limit);
                    signal.TimeExpressionInfo = new ExpressionInfo(null, Time);
                    signal.DeadBandExpressionInfo = new ExpressionInfo(null, DeadBand);
                }
            }
        }
    }
}
