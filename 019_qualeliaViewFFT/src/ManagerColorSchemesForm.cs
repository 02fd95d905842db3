/*
 * Dialog for editing a list of color schemes in place: the list box holds the caller's scheme
 * objects, and edits to name, colors and interpolation flags are written straight into the
 * selected scheme. The constructor stores a clone of each configured scheme keyed by the original,
 * and OnClosing copies those clones back onto the originals unless the dialog closes with OK. Each
 * selection change reloads the editors from the scheme, and UpdateControls then sets what may be
 * edited from the dialog's own read-only flag and the scheme's ReadOnly flag. Copy and Paste move
 * the user's schemes through the clipboard as tab-separated text with a fixed header row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.View.FFT.Properties;
using System.Text;

namespace qualelia.View.FFT
{
    public partial class ManagerColorSchemesForm : Form
    {
        /// <summary>
        /// Maps each configured scheme to a snapshot of its state when the dialog opened; schemes
        /// created in the dialog have no entry and are not restored.
        /// </summary>
        private Dictionary<ColorScheme, ColorScheme> clones;
        /// <summary>
        /// The scheme most recently made by New or Clone, read by the caller through
        /// NewColorScheme.
        /// </summary>
        private ColorScheme newColorScheme;
        private ColorListCtrl colorControl;
        private bool bReadonly;
        /// <summary>
        /// Stays false while the constructor fills the controls, so TextChanged does not write the
        /// displayed text back into a scheme's name during setup.
        /// </summary>
        private bool bInitialized;
        /// <summary>
        /// Set while the name is written back, so that refreshing the list item does not reload the
        /// editors through OnSelectedItemChanged in the middle of typing.
        /// </summary>
        private bool bBlockSelectedIndexChanged;

        public ManagerColorSchemesForm(bool bReadonly, List<ColorScheme> configuredColorSchemes, ColorScheme currentColorScheme)
        {
            InitializeComponent();

            this.bReadonly = bReadonly;

            // Set up controls
            colorControl = new ColorListCtrl(new ColorList());
            colorControl.Dock = DockStyle.Fill;
            panel1.Controls.Add(colorControl);

            toolTip1.SetToolTip(btNew, Resources.NewColorScheme);
            toolTip1.SetToolTip(btClone, Resources.CloneColorScheme);
            toolTip1.SetToolTip(btDelete, Resources.DeleteColorScheme);
            toolTip1.SetToolTip(btCopy, Resources.CopyAllColorSchemes);
            toolTip1.SetToolTip(btPaste, Resources.Paste);

            // Clone
            clones = new Dictionary<ColorScheme, ColorScheme>();
            // Clones must be taken before any control can change the schemes, because OnClosing
            // copies them back.
            foreach (ColorScheme cs in configuredColorSchemes)
            {
                clones.Add(cs, cs.Clone());
            }

            // Show values from cloned structures in the dialog
            foreach (ColorScheme cs in configuredColorSchemes)
            {
                listBox1.Items.Add(cs);
            }
            // If the current scheme is not in the list the first item is selected; with an empty
            // list nothing is selected and the name box is locked.
            if (configuredColorSchemes.Contains(currentColorScheme))
            {
                listBox1.SelectedItem = currentColorScheme;
            }
            else
            {
                if (listBox1.Items.Count > 0)
                    listBox1.SelectedItem = listBox1.Items[0];
                else
                    textBox1.ReadOnly = true;
            }
            // Loads the selected scheme's colors into the color editor, or keeps the empty list
            // from setup when nothing is selected.
            if (listBox1.SelectedItem is ColorScheme) { colorControl.List = ((ColorScheme)(listBox1.SelectedItem)).ColorList; }

            UpdateControls();

            bInitialized = true;
        }

        /// <summary>
        /// Built anew from the list box on each read, so it includes new and pasted schemes and
        /// leaves out deleted ones, in display order.
        /// </summary>
        public List<ColorScheme> Result
        {
            get
            {
                List<ColorScheme> result = new List<ColorScheme>();
                foreach (object item in listBox1.Items)
                {
                    ColorScheme cs = item as ColorScheme;
                    if (cs != null)
                    {
                        result.Add(cs);
                    }
                }
                return result;
            }
        }

        public ColorScheme NewColorScheme { get { return newColorScheme; } }

        private void btClone_Click(object sender, EventArgs e)
        {
            ColorScheme original = listBox1.SelectedItem as ColorScheme;
            if (original == null)
                return;

            // CreateNew adds an empty scheme with a unique name and selects it; the name is kept
            // because CopyTo overwrites it with the original's name.
            newColorScheme = CreateNew();
            string name = newColorScheme.Name;

            original.CopyTo(newColorScheme);
            // bugfix [#6147] No possibility to edit the name of a renamed color schema
            // force readonly=false and default = false
            newColorScheme.Default = false;
            newColorScheme.ReadOnly = false;
            newColorScheme.Name = name;
            listBox1.Invalidate();
            // The new scheme was selected before the copy, so the editors still show its empty
            // values and must be reloaded here.
            OnSelectedItemChanged();
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Any close without OK, including the Cancel button and the window close box, undoes
            // the edits made to the configured schemes.
            if (DialogResult != DialogResult.OK)
            {
                // Restore settings
                foreach (KeyValuePair<ColorScheme, ColorScheme> kvp in clones)
                {
                    kvp.Value.CopyTo(kvp.Key);
                }
            }
        }

        private void RestoreSettingsOnCancel()
        {
            // Restore settings
            foreach (KeyValuePair<ColorScheme, ColorScheme> kvp in clones)
            {
                kvp.Value.CopyTo(kvp.Key);
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bBlockSelectedIndexChanged)
                return;

            OnSelectedItemChanged();
        }

        /// <summary>
        /// Loads the selected scheme's name, colors and interpolation flags into the editors, or
        /// clears them when nothing is selected. Setting the check boxes raises their
        /// CheckedChanged handlers, which write the same values back into the scheme.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            ColorScheme cs = listBox1.SelectedItem as ColorScheme;
            if (cs != null)
            {
                textBox1.Text = cs.ToString();
                colorControl.List = cs.ColorList;
                colorControl.UsePositions = cs.ColorList.UsePositions;

                cbInterpolateFrequencies.Checked = cs.InterpolateFrequencies;
                cbInterpolatePlanes.Checked = cs.InterpolatePlanes;
            }
            else
            {
                textBox1.Text = string.Empty;
                colorControl.List = new ColorList();
                colorControl.UsePositions = false;

                cbInterpolateFrequencies.Checked = false;
                cbInterpolatePlanes.Checked = false;
            }
            UpdateControls();
        }

        private void UpdateControls()
        {
            ColorScheme cs = listBox1.SelectedItem as ColorScheme;
            if (cs != null)
            {
                // The name box and both check boxes are locked when either the scheme or the whole
                // dialog is read-only.
                textBox1.ReadOnly = cs.ReadOnly || bReadonly;
                cbInterpolateFrequencies.Enabled = !(cs.ReadOnly || bReadonly);
                cbInterpolatePlanes.Enabled = !(cs.ReadOnly || bReadonly);
                colorControl.ReadOnly = cs.ReadOnly && !bReadonly;
            }
            else
            {
                textBox1.ReadOnly = true;
                cbInterpolateFrequencies.Enabled = false;
                cbInterpolatePlanes.Enabled = false;
                colorControl.ReadOnly = true;
            }
            // Every action button, the color panel and OK depend only on the dialog-level flag.
            btNew.Enabled = !bReadonly;
            btClone.Enabled = !bReadonly;
            btDelete.Enabled = !bReadonly;
            btPaste.Enabled = !bReadonly;
            btCopy.Enabled = !bReadonly;
            panel1.Enabled = !bReadonly;
            btOK.Enabled = !bReadonly;
            // This runs last, so its result replaces the Delete state set just above.
            UpdateDeleteButton();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // Typing renames the selected scheme at once, so the list text follows each keystroke.
            if (!bInitialized)
                return;
            bBlockSelectedIndexChanged = true;
            ColorScheme cs = listBox1.SelectedItem as ColorScheme;
            if (cs != null)
            {
                cs.Name = textBox1.Text;

                // Ugly hack to force a control refresh
                listBox1.Items[listBox1.SelectedIndex] = listBox1.Items[listBox1.SelectedIndex];
            }
            UpdateDeleteButton();
            bBlockSelectedIndexChanged = false;
        }

        private void textBox1_Validating(object sender, CancelEventArgs e)
        {
            // Cancelling keeps focus in the name box, so a scheme cannot be left with an empty
            // name by tabbing away.
            if (string.IsNullOrEmpty(textBox1.Text))
            {
                e.Cancel = true;
            }
        }

        private void UpdateDeleteButton()
        {
            ColorScheme cs = listBox1.SelectedItem as ColorScheme;
            // Delete is allowed only for a selected scheme that is not read-only.
            btDelete.Enabled = cs != null && !cs.ReadOnly;
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            int index = listBox1.SelectedIndex;
            if (index < 0)
                return;

            listBox1.Items.RemoveAt(index);
            // Selection moves to the item that took the removed one's place, or to the new last
            // item. Example: with three items and index 2 removed, two remain, 2 is not below 2,
            // so index 1 is selected.
            if (index < listBox1.Items.Count)
            {
                listBox1.SelectedIndex = index;
            }
            else
            {
                if (listBox1.Items.Count > 0)
                {
                    listBox1.SelectedIndex = listBox1.Items.Count - 1;
                }
            }
        }

        private void btNew_Click(object sender, EventArgs e)
        {
            newColorScheme = CreateNew();
        }

        private ColorScheme CreateNew()
        {
            // CreateUniqueName is given the current list so the new name differs from every name
            // shown.
            ColorScheme newColorScheme = new ColorScheme(string.Empty);
            newColorScheme.Name = ColorScheme.CreateUniqueName(Result);
            listBox1.Items.Add(newColorScheme);
            listBox1.SelectedItem = newColorScheme;
            return newColorScheme;
        }

        /// <summary>
        /// Each row is written as Name, intermediate flag, positions flag, colors and positions,
        /// separated by tabs. Flags are written as 0 or 1, colors as eight hex digits joined by
        /// semicolons, and positions in invariant culture joined by semicolons, so a row looks like
        /// "A\t1\t0\tFF0000FF;FF00FF00\t0;0.5\t".
        /// </summary>
        private void btCopy_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();

            // Write header
            sb.Append("Name");
            sb.Append("\t");
            sb.Append("UseIntermediateColors");
            sb.Append("\t");
            sb.Append("UsePositions");
            sb.Append("\t");
            sb.Append("Colors");
            sb.Append("\t");
            sb.Append("Positions");
            sb.AppendLine();

            // Invariant culture keeps '.' as the decimal separator, so the text reads back the
            // same on any locale.
            CultureInfo ci = CultureInfo.InvariantCulture;

            foreach (ColorScheme cs in listBox1.Items)
            {
                // Skip empty name: this color scheme can be deleted in the destination client
                // Skip read-only color schemes: these are provided automatically
                if (!string.IsNullOrEmpty(cs.Name) && !cs.ReadOnly)
                {
                    sb.Append(cs.Name);
                    sb.Append("\t");
                    sb.Append(cs.ColorList.UseIntermediateColors ? 1 : 0);
                    sb.Append("\t");
                    sb.Append(cs.ColorList.UsePositions ? 1 : 0);
                    sb.Append("\t");
                    for (int i = 0; i < cs.ColorList.Colors.Count; ++i)
                    {
                        if (i != 0)
                            sb.Append(";");
                        sb.Append(cs.ColorList.Colors[i].ToString("X8"));
                    }
                    sb.Append("\t");
                    for (int i = 0; i < cs.ColorList.Positions.Count; ++i)
                    {
                        if (i != 0)
                            sb.Append(";");
                        sb.Append(cs.ColorList.Positions[i].ToString(ci));
                    }
                    // The trailing tab gives each row six fields; Paste reads only the first five.
                    sb.Append("\t");
                    sb.AppendLine();
                }
            }
            Clipboard.SetText(sb.ToString());
        }

        private void btPaste_Click(object sender, EventArgs e)
        {
            List<List<string>> dataLines = new List<List<string>>();

            // Splits on "\r\n", which matches what AppendLine writes in Copy on Windows; a
            // trailing line break leaves a final empty row with one field.
            foreach (string line in Clipboard.GetText().Split(new string[] { "\r\n" }, StringSplitOptions.None))
            {
                List<string> split = line.Split('\t').ToList();
                dataLines.Add(split);
            }
            if (dataLines.Count == 0)
                return;

            // Check the header on the clipboard contents
            List<string> headers = dataLines[0];
            // Only the first five header names are checked, so extra columns are accepted.
            if (headers.Count < 5 || headers[0] != "Name" || headers[1] != "UseIntermediateColors" || headers[2] != "UsePositions" || headers[3] != "Colors" || headers[4] != "Positions")
            {
                MessageBox.Show(this,
                                Resources.PasteColorSchemeHeaderProblemText,
                                Resources.PasteColorSchemeHeaderProblemCaption,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }

            HashSet<string> existingNames = new HashSet<string>();
            foreach (ColorScheme cs in listBox1.Items)
            {
                existingNames.Add(cs.Name);
            }

            // Count duplicate names
            int duplicateCount = 0;
            // Counts data rows whose name already appears in the list; a name repeated on several
            // rows is counted each time.
            for (int i = 1; i < dataLines.Count; ++i)
            {
                List<string> split = dataLines[i];
                if (split.Count > 0)
                {
                    string name = split[0];
                    if (existingNames.Contains(name))
                    {
                        ++duplicateCount;
                    }
                }
            }

            // Ask whether this is ok if overwriting
            if (duplicateCount > 0)
            {
                string s = string.Format(Resources.PasteColorSchemeHeaderOverwriteProblemText, duplicateCount);
                if (MessageBox.Show(this, s, Resources.PasteColorSchemeHeaderOverwriteProblemCaption, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
            }

            CultureInfo ci = CultureInfo.InvariantCulture;
            List<ColorScheme> schemes = new List<ColorScheme>();

            // All rows are parsed into a separate list before the list box is touched, so a bad
            // value stops the paste and leaves the list unchanged. Rows with fewer than five
            // fields, such as the empty last row, are skipped.
            for (int i = 1; i < dataLines.Count; ++i)
            {
                List<string> split = dataLines[i];
                if (split.Count >= 5)
                {
                    string name = split[0];
                    string intermediateSetting = split[1];
                    string positionSetting = split[2];
                    string colorEncoding = split[3];
                    string positionEncoding = split[4];

                    ColorScheme newScheme = new ColorScheme(string.Empty);
                    schemes.Add(newScheme);
                    newScheme.Name = name;
                    // && binds tighter than ||, so the row is rejected when either flag is
                    // anything other than "0" or "1".
                    if (intermediateSetting != "0" && intermediateSetting != "1" || positionSetting != "0" && positionSetting != "1")
                    {
                        ReportDataProblemWhenImporting();
                        return;
                    }
                    newScheme.ColorList.UseIntermediateColors = intermediateSetting == "1";
                    newScheme.ColorList.UsePositions = positionSetting == "1";

                    newScheme.ColorList.Colors.Clear();
                    foreach (string colorHex in colorEncoding.Split(';'))
                    {
                        int color;
                        // HexNumber fills all 32 bits, so "FFFF0000" parses to -65536, matching
                        // what ToString("X8") wrote for that value.
                        if (!int.TryParse(colorHex, NumberStyles.HexNumber, ci, out color))
                        {
                            ReportDataProblemWhenImporting();
                            return;
                        }
                        newScheme.ColorList.Colors.Add(color);
                    }

                    newScheme.ColorList.Positions.Clear();
                    foreach (string floatEncoding in positionEncoding.Split(';'))
                    {
                        float position;
                        if (!float.TryParse(floatEncoding, NumberStyles.Float, ci, out position))
                        {
                            ReportDataProblemWhenImporting();
                            return;
                        }
                        newScheme.ColorList.Positions.Add(position);
                    }
                }
            }

            // A pasted scheme replaces the first listed scheme with the same name and is appended
            // at the end, so replaced schemes move to the bottom of the list.
            foreach (ColorScheme cs in schemes)
            {
                for (int i = 0; i < listBox1.Items.Count; ++i)
                {
                    if ((listBox1.Items[i] as ColorScheme).Name == cs.Name)
                    {
                        // Remove existing color schemes now
                        listBox1.Items.RemoveAt(i);
                        break;
                    }
                }
                listBox1.Items.Add(cs);
            }

            if (listBox1.Items.Count > 0)
            {
                // Selecting the last item shows the last pasted scheme in the editors.
                listBox1.SelectedItem = listBox1.Items[listBox1.Items.Count - 1];
            }
        }

        private void ReportDataProblemWhenImporting()
        {
            MessageBox.Show(this,
                    Resources.PasteColorSchemesDataProblemText,
                    Resources.PasteColorSchemesDataProblemCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
        }

        private void cbInterpolatePlanes_CheckedChanged(object sender, EventArgs e)
        {
            ColorScheme cs = listBox1.SelectedItem as ColorScheme;
            if (cs != null)
            {
                // Writes straight into the selected scheme; only closing without OK undoes it for
                // configured schemes.
                cs.InterpolatePlanes = cbInterpolatePlanes.Checked;
            }
        }

        private void cbInterpolateFrequencies_CheckedChanged(object sender, EventArgs e)
        {
            ColorScheme cs = listBox1.SelectedItem as ColorScheme;
            if (cs != null)
            {
                cs.InterpolateFrequencies = cbInterpolateFrequencies.Checked;
            }
        }
    }
}
