/*
 * Builds small WinForms dialogs on one base frame that puts OK and Cancel at the bottom right and
 * wires them as the accept and cancel buttons. The two perspective dialogs check names against a
 * perspective list and reject empty or duplicate names with a warning box. The manage dialog edits
 * the caller's list directly. The profile dialogs hand back a trimmed name or edited calculation
 * properties. The sideband dialog only shows rows its caller supplies through Fill.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    /// <summary>Small OK/Cancel dialog frame shared by the name and list dialogs below.</summary>
    public class SimpleDialogForm : Form
    {
        /// <summary>
        /// Anchored to the bottom right so the buttons stay in the corner; a button's DialogResult
        /// closes a modal form when it is clicked.
        /// </summary>
        protected readonly Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        protected readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

        protected SimpleDialogForm(string caption, Size clientSize)
        {
            Text = caption;
            ClientSize = clientSize;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // Cancel sits 85 px left of the right edge and OK another 85 px further left, both 33
            // px above the bottom; for the 304 x 125 name dialog that gives (219, 92) and (134,
            // 92).
            btnCancel.Location = new Point(clientSize.Width - 85, clientSize.Height - 33);
            btnOk.Location = new Point(clientSize.Width - 170, clientSize.Height - 33);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }
    }

    /// <summary>Asks for the name under which the current perspective is saved.</summary>
    public class PerspectiveNameForm : SimpleDialogForm
    {
        /// <summary>
        /// Used only for its PerspectiveList in the duplicate-name check.
        /// </summary>
        private readonly LayoutManager layoutManager;
        private readonly TextBox tbName = new TextBox { Location = new Point(12, 30), Width = 280 };
        private readonly CheckBox cbOverwrite = new CheckBox { Location = new Point(12, 58), Width = 280, Text = "Overwrite a perspective with the same name" };

        public PerspectiveNameForm(LayoutManager layoutManager)
            : base(Properties.Resources.SavePerspective, new Size(304, 125))
        {
            this.layoutManager = layoutManager;
            Controls.Add(new Label { Location = new Point(12, 10), AutoSize = true, Text = Properties.Resources.Perspective });
            Controls.Add(tbName);
            Controls.Add(cbOverwrite);
            // With DialogResult None, OK no longer closes the form by itself; OnOk sets the result
            // only after validation, so an invalid name keeps the dialog open.
            btnOk.DialogResult = DialogResult.None;
            btnOk.Click += OnOk;
        }

        /// <summary>The name entered, empty when the dialog was cancelled.</summary>
        public string PerspectiveName { get; private set; } = string.Empty;

        public bool Overwrite => cbOverwrite.Checked;

        private void OnOk(object sender, EventArgs e)
        {
            // Trimming turns " a " into "a" and makes a blank entry count as empty.
            string name = tbName.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show(this, Properties.Resources.PerspectiveNameEmpty, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The trimmed name is compared exactly with each x.name; if Overwrite is checked, a
            // name that already exists is accepted.
            if (!Overwrite && layoutManager.PerspectiveList.Exists(x => x.name == name))
            {
                MessageBox.Show(this, Properties.Resources.PerspectiveNameDuplicate, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            PerspectiveName = name;
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>Renames, removes and reorders the saved perspectives; the default one stays.</summary>
    public class ManagePerspectivesForm : SimpleDialogForm
    {
        /// <summary>
        /// The items are the perspective objects themselves, and the box displays their Name
        /// property.
        /// </summary>
        private readonly ListBox listBox = new ListBox { Location = new Point(12, 12), Size = new Size(250, 200), DisplayMember = "Name" };
        private readonly TextBox tbName = new TextBox { Location = new Point(12, 220), Width = 250 };
        private readonly List<PerspectiveSettings> list;

        public ManagePerspectivesForm(FFTView.ViewMode mode, List<PerspectiveSettings> perspectives, PerspectiveSettings selected)
            : base(Properties.Resources.ManagePerspectives, new Size(360, 290))
        {
            // This holds the caller's list itself: Up, Down, Remove and Rename change it at once,
            // even if the dialog is then cancelled, and Result returns the same list.
            list = perspectives;
            Controls.Add(listBox);
            Controls.Add(tbName);
            AddButton("Up", 12, (s, e) => Move(-1));
            AddButton("Down", 44, (s, e) => Move(1));
            AddButton("Remove", 76, (s, e) => RemoveSelected());
            AddButton("Rename", 218, (s, e) => RenameSelected());
            // Selecting a perspective copies its name into the text box, which RenameSelected
            // later reads.
            listBox.SelectedIndexChanged += (s, e) => tbName.Text = (listBox.SelectedItem as PerspectiveSettings)?.Name ?? string.Empty;
            Fill(selected);
        }

        /// <summary>The perspectives as edited, in their new order.</summary>
        public List<PerspectiveSettings> Result => list;

        private void AddButton(string text, int top, EventHandler click)
        {
            // All action buttons share one column at x 270, and top picks the row.
            var b = new Button { Text = text, Location = new Point(270, top), Width = 80 };
            b.Click += click;
            Controls.Add(b);
        }

        private void Fill(PerspectiveSettings select)
        {
            // The items are rebuilt from the list each time, so the box always follows the list's
            // current order.
            listBox.Items.Clear();
            foreach (var p in list)
                listBox.Items.Add(p);
            if (select != null && list.Contains(select))
                listBox.SelectedItem = select;
        }

        private void Move(int step)
        {
            // For example, i 0 with step -1 gives j -1 and nothing moves; likewise the last item
            // can't move down, and nothing happens when there is no selection.
            int i = listBox.SelectedIndex, j = i + step;
            if (i < 0 || j < 0 || j >= list.Count) return;
            var p = list[i];
            list.RemoveAt(i);
            list.Insert(j, p);
            // The moved perspective stays selected, so repeated clicks keep moving it.
            Fill(p);
        }

        private void RemoveSelected()
        {
            var p = listBox.SelectedItem as PerspectiveSettings;
            // Default perspectives are never removed.
            if (p == null || p.Default) return;
            list.Remove(p);
            // Refilling with null leaves nothing selected after a removal.
            Fill(null);
        }

        private void RenameSelected()
        {
            var p = listBox.SelectedItem as PerspectiveSettings;
            string name = tbName.Text.Trim();
            // Default perspectives can't be renamed.
            if (p == null || p.Default) return;
            if (name.Length == 0)
            {
                MessageBox.Show(this, Properties.Resources.PerspectiveNameEmpty, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Excluding p lets the selected perspective keep its current name without a duplicate
            // warning.
            if (list.Exists(x => x != p && x.name == name))
            {
                MessageBox.Show(this, Properties.Resources.PerspectiveNameDuplicate, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            p.Name = name;
            Fill(p);
        }
    }

    /// <summary>Asks for the profile name written into an exported Inspectra profile.</summary>
    public class ProfileNameForm : SimpleDialogForm
    {
        private readonly TextBox tbName = new TextBox { Location = new Point(12, 30), Width = 280 };

        public ProfileNameForm()
            : base(Properties.Resources.ExportToInspectraProfile, new Size(304, 100))
        {
            Controls.Add(new Label { Location = new Point(12, 10), AutoSize = true, Text = Properties.Resources.ProfileSignal });
            Controls.Add(tbName);
        }

        /// <summary>
        /// Only trimmed; an empty name is not checked here.
        /// </summary>
        public string ProfileName => tbName.Text.Trim();
    }

    /// <summary>Lists the markers that fall into the sidebands of the current marker.</summary>
    public class MarkersInSidebandsForm : SimpleDialogForm
    {
        private readonly MarkerManager markerManager;
        private readonly ListView listView = new ListView { Location = new Point(12, 30), Size = new Size(460, 260), View = System.Windows.Forms.View.Details, FullRowSelect = true };
        private readonly Label lbRange = new Label { Location = new Point(12, 10), AutoSize = true };

        public MarkersInSidebandsForm(MarkerManager markerManager)
            : base(Properties.Resources.MarkersInSidebands, new Size(484, 340))
        {
            this.markerManager = markerManager;
            // Only OK is shown, because the dialog just displays results.
            btnCancel.Visible = false;
            listView.Columns.Add(Properties.Resources.Marker, 200);
            listView.Columns.Add("Harmonic", 80);
            listView.Columns.Add(Properties.Resources.Unit, 160);
            Controls.Add(lbRange);
            Controls.Add(listView);
        }

        public void Fill(MarkerSettings settings, List<MarkersInSidebandsResult> markers, string unit, double lower, double upper)
        {
            // The heading shows the marker name and the sideband range with six significant
            // digits; for example, a lower bound of 12.345678 shows as 12.3457.
            lbRange.Text = string.Format("{0}: {1} ... {2} {3}", settings.InteractiveMarkerDefinition.Name, lower.ToString("G6"), upper.ToString("G6"), unit);
            // The third column's header follows the unit of the values shown in it.
            listView.Columns[2].Text = unit;
            // Each Fill call replaces the rows of the previous call.
            listView.Items.Clear();
            foreach (var m in markers)
            {
                var item = new ListViewItem(m.MarkerDefinition.Name);
                item.SubItems.Add(m.HarmonicFactor.ToString());
                item.SubItems.Add(m.SpecificMarkerValue.ToString("G6"));
                listView.Items.Add(item);
            }
        }
    }
}

namespace qualelia.View.FFT.Profiles
{
    /// <summary>Edits a copy of the spectrum calculation properties of a curve in a property grid.</summary>
    public class ProfileForm : SimpleDialogForm
    {
        private readonly cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridCalculationSettings gridSettings;

        public ProfileForm(SpectrumCalculationProperties properties, bool inspectraUse)
            : base(Properties.Resources.ProfileSignal, new Size(420, 520))
        {
            // The grid edits the object returned by properties.Clone(), not the passed instance.
            gridSettings = new cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridCalculationSettings(properties.Clone(), false) { InspectraUse = inspectraUse };
            var grid = new PropertyGrid { Location = new Point(12, 12), Size = new Size(396, 460), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, SelectedObject = gridSettings };
            Controls.Add(grid);
            // Profiles of an Inspectra module are set on the server and only shown here.
            grid.Enabled = !inspectraUse;
        }

        /// <summary>
        /// Returns the grid's object with any edits; Cancel does not reset it, so the caller checks
        /// the dialog result before using it.
        /// </summary>
        public SpectrumCalculationProperties NewSpectrumCalculationProperties => gridSettings.Properties;
    }
}
