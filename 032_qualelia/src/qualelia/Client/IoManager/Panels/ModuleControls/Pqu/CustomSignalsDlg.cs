/*
 * Builds its controls in code: a sorted list filled from the data layer's Profiles, and a bottom
 * bar with a name box, Add, OK and Cancel. Add writes a new profile straight into
 * dataLayer.Profiles as well as the list, so it stays in the data layer even when the dialog is
 * then cancelled. The choice is fixed when the form closes and is read afterwards through
 * GetSelectedProfile.
 */
using System.Windows.Forms;
using qualelia.Client.IoManager.DAL;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>
    /// The measurement profiles dialog of a PQU device: it lists the device's profiles by name; a
    /// new name adds an (empty) profile of that name (addingMode starts with it). OK picks the
    /// selected profile (GetSelectedProfile), Cancel none. The current profile is selected first.
    /// </summary>
    internal class CustomSignalsDlg : Form
    {
        readonly MIOManagerDataLayer dataLayer;
        /// <summary>
        /// Sorted keeps the profiles in order of their text whatever order the dictionary yields
        /// them in, and an added profile lands in its sorted place.
        /// </summary>
        readonly ListBox list = new ListBox { Dock = DockStyle.Fill, Sorted = true };
        readonly TextBox newName = new TextBox { Width = 160 };
        readonly Button add = new Button { AutoSize = true };
        MeasurementProfileDescription selected;

        public CustomSignalsDlg(MIOManagerDataLayer dataLayer, bool addingMode, MeasurementProfileDescription currentProfile)
        {
            this.dataLayer = dataLayer;
            Text = iomf.ioma("MeasurementProfiles");
            ClientSize = new System.Drawing.Size(360, 300);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            Button cancel = new Button { Text = iomf.ioma("Cancel"), DialogResult = DialogResult.Cancel, AutoSize = true };
            add.Text = iomf.ioma("Add");
            add.Click += (s, e) => AddProfile();
            var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            bar.Controls.AddRange(new Control[] { newName, add, ok, cancel });
            Controls.Add(list);
            Controls.Add(bar);
            AcceptButton = ok;
            CancelButton = cancel;
            foreach (MeasurementProfileDescription profile in dataLayer.Profiles.Values)
                list.Items.Add(profile);
            list.SelectedItem = currentProfile;
            // In adding mode the name box takes the focus, so a new name can be typed at once.
            if (addingMode)
                ActiveControl = newName;
        }

        void AddProfile()
        {
            string name = newName.Text.Trim();
            // A blank name, or one already used as a key, adds nothing and leaves the typed text
            // in place.
            if (name.Length == 0 || dataLayer.Profiles.ContainsKey(name))
                return;
            var profile = new MeasurementProfileDescription(name);
            dataLayer.Profiles[name] = profile;
            list.Items.Add(profile);
            list.SelectedItem = profile;
            newName.Clear();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Only an OK close keeps the list's selection; Cancel or any other close gives null
            // even when a profile was selected.
            selected = DialogResult == DialogResult.OK ? list.SelectedItem as MeasurementProfileDescription : null;
            base.OnFormClosed(e);
        }

        public MeasurementProfileDescription GetSelectedProfile()
        {
            return selected;
        }
    }
}
