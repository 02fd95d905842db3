using System;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// The event log tab of the DPM-S device page: the device's event entries the page receives (OnDataReceived, one line
    /// each, newest last) while it runs. Stop ends the run when the page closes its editors; it runs again when shown.
    /// Selected lines (all when none is selected) can be copied as text.
    /// </summary>
    internal class DpmsEventLogControl : UserControl
    {
        private readonly ListBox entries;
        private bool running = true;

        public DpmsEventLogControl()
        {
            entries = new ListBox { Name = "entries", Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
            Controls.Add(entries);
            VisibleChanged += (sender, e) => { if (Visible) running = true; };
        }

        public void Stop()
        {
            running = false;
        }

        /// <summary>Adds the entries (texts, or byte blocks shown in hex) while running.</summary>
        public void OnDataReceived(object[] arguments)
        {
            if (!running || arguments == null)
                return;
            entries.BeginUpdate();
            foreach (object entry in arguments)
            {
                if (entry is byte[] bytes)
                    entries.Items.Add(string.Join(" ", bytes.Select(b => b.ToString("X2"))));
                else if (entry != null)
                    entries.Items.Add(entry.ToString());
            }
            entries.EndUpdate();
            if (entries.Items.Count > 0)
                entries.TopIndex = entries.Items.Count - 1;
        }

        public bool CanCopy()
        {
            return entries.Items.Count > 0;
        }

        public void Copy()
        {
            var lines = entries.SelectedItems.Count > 0 ? entries.SelectedItems.Cast<object>() : entries.Items.Cast<object>();
            string text = string.Join(Environment.NewLine, lines);
            if (text.Length > 0)
                Clipboard.SetText(text);
        }
    }
}
