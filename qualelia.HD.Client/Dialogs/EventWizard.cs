/*
 * Creates event definitions from signals of an I/O configuration. EventWizardHandler shows
 * EventWizardForm modally. The form lists each module's valid non-text signals with check boxes,
 * and when closed with OK it copies the checked signals and the chosen priority, slope, level and
 * dead time into its EventWizardList. The handler then asks that list for one EventSignalConfig
 * per signal, numbering them from the given first id and skipping signals that cannot trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace qualelia.HD.Client.Dialogs
{
    /// <summary>The signals picked in the event wizard and the trigger settings chosen for them.</summary>
    public class EventWizardList : List<CSignal>
    {
        public string Priority = "";
        public EventSignalConfig.TriggerSlope Slope = EventSignalConfig.TriggerSlope.Rising;
        public float Level = 0.5f;
        /// <summary>
        /// Dead time in milliseconds; the form enters it in seconds.
        /// </summary>
        public int HoldoffMs = 1000;

        /// <summary>An event triggered by signal; null for a signal that cannot trigger (text, invalid).</summary>
        public EventSignalConfig GetConfig(int id, CSignal signal)
        {
            // Besides null, invalid and text signals, a signal without an assigned id is refused.
            if (signal == null || !signal.Valid || signal.IsText || signal.Id == SignalId.Unassigned) return null;
            // Digital signals always trigger at 0.5, whatever level was chosen; only analog
            // signals use Level. Null comments and a null priority become empty strings.
            return new EventSignalConfig(id, signal.Name)
            {
                Comment1 = signal.Comment1 ?? "",
                Comment2 = signal.Comment2 ?? "",
                Priority = Priority ?? "",
                TriggerSignalId = signal.Id,
                Slope = Slope,
                Level = signal.Digital ? 0.5f : Level,
                HoldoffMs = HoldoffMs,
                GeneratedEvent = true
            };
        }
    }

    /// <summary>Picks signals of an I/O configuration (checked in the tree) and the trigger of the events to create.</summary>
    public class EventWizardForm : Form
    {
        /// <summary>
        /// Filled only when the form closes with OK; EventWizardHandler reads it afterwards.
        /// </summary>
        public EventWizardList m_list = new EventWizardList();
        readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };
        readonly ComboBox cbPriority = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        readonly ComboBox cbSlope = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        readonly NumericUpDown udLevel = new NumericUpDown { DecimalPlaces = 3, Minimum = -1000000, Maximum = 1000000, Value = 0.5m, Width = 150 };
        /// <summary>
        /// Seconds with millisecond resolution: the minimum 0.001 becomes 1 ms, and 1.5 becomes
        /// 1500 ms.
        /// </summary>
        readonly NumericUpDown udHoldoff = new NumericUpDown { DecimalPlaces = 3, Minimum = 0.001m, Maximum = 3600, Value = 1, Width = 150 };

        public EventWizardForm(CIoConfig config, List<string> priorities)
        {
            Text = "Event wizard";
            ClientSize = new System.Drawing.Size(420, 460);
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel options = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 130, FlowDirection = FlowDirection.TopDown, WrapContents = true };
            options.Controls.AddRange(new Control[] { new Label { Text = "Priority", AutoSize = true }, cbPriority, new Label { Text = "Slope", AutoSize = true }, cbSlope,
                new Label { Text = "Level (analog)", AutoSize = true }, udLevel, new Label { Text = "Dead time [s]", AutoSize = true }, udHoldoff });
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(tree);
            Controls.Add(options);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // With no priorities the list stays empty and the chosen priority is an empty string.
            cbPriority.Items.AddRange((priorities ?? new List<string>()).Cast<object>().ToArray());
            if (cbPriority.Items.Count > 0) cbPriority.SelectedIndex = 0;
            // Slope names are listed in the order of their enum values, and the selected index is
            // cast back to the enum at closing, which matches while the values run 0, 1, 2 and so
            // on.
            cbSlope.Items.AddRange(Enum.GetNames(typeof(EventSignalConfig.TriggerSlope)));
            cbSlope.SelectedIndex = 0;
            // A user check on a module checks or unchecks all its signals. Changes made in code
            // come with Unknown as their action, so setting the children does not cascade again.
            tree.AfterCheck += (s, e) => { if (e.Action != TreeViewAction.Unknown) foreach (TreeNode c in e.Node.Nodes) c.Checked = e.Node.Checked; };
            if (config != null)
                foreach (CModule m in config.Modules)
                {
                    TreeNode mn = new TreeNode(m.Name);
                    // Analog signals are listed before digital ones. A null array counts as empty,
                    // and invalid or text signals are left out, as GetConfig would refuse them.
                    foreach (CSignal s in (m.Analog ?? new CSignal[0]).Concat(m.Digital ?? new CSignal[0]))
                        if (s != null && s.Valid && !s.IsText) mn.Nodes.Add(new TreeNode(s.Id + " " + s.Name) { Tag = s });
                    // Modules with no usable signal are not shown.
                    if (mn.Nodes.Count > 0) tree.Nodes.Add(mn);
                }
            FormClosing += (s, e) =>
            {
                // Cancel leaves m_list as it was.
                if (DialogResult != DialogResult.OK) return;
                m_list.Clear();
                // Only signal nodes below a module are read; module nodes have no tag.
                foreach (TreeNode mn in tree.Nodes)
                    foreach (TreeNode sn in mn.Nodes)
                        if (sn.Checked) m_list.Add((CSignal)sn.Tag);
                m_list.Priority = cbPriority.Text;
                m_list.Slope = (EventSignalConfig.TriggerSlope)cbSlope.SelectedIndex;
                m_list.Level = (float)udLevel.Value;
                // For example, 2.5 s becomes 2500 ms.
                m_list.HoldoffMs = (int)(udHoldoff.Value * 1000);
            };
        }
    }

    /// <summary>The event editor's wizard: shows EventWizardForm and turns the picked signals into events.</summary>
    public class EventWizardHandler : IEventWizard, IDisposable
    {
        CIoConfig config;
        readonly List<string> priorities;

        public EventWizardHandler(CIoConfig config, List<string> priorities)
        {
            this.config = config;
            this.priorities = priorities ?? new List<string>();
        }

        public List<EventSignalConfig> CreateEvents(IWin32Window owner, int firstId)
        {
            List<EventSignalConfig> events = new List<EventSignalConfig>();
            using (EventWizardForm form = new EventWizardForm(config, priorities))
            {
                // Cancelling returns an empty list, not null.
                if (form.ShowDialog(owner) != DialogResult.OK) return events;
                foreach (CSignal s in form.m_list)
                {
                    EventSignalConfig c = form.m_list.GetConfig(firstId, s);
                    // The id only advances for accepted signals: starting from firstId 5, signals
                    // a, b (refused) and c get 5 and 6.
                    if (c != null) { events.Add(c); firstId++; }
                }
            }
            return events;
        }

        /// <summary>
        /// Only drops the configuration reference; the priorities are kept.
        /// </summary>
        public void Dispose() { config = null; }
    }
}
