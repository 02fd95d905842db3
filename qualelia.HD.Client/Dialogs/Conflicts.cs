/*
 * Defines the contract for a conflict that a writer found and a dialog that shows each conflict in
 * a grid, with a solution chosen from a combo box. Each solution's numeric value is an index into
 * one fixed array of display names, and every conversion between solution and text goes through
 * that array. FormConflicts adds one row per conflict in list order. CreateSolutionSummaries later
 * reads row i back into conflict i, so it depends on the row order still matching the list.
 * SetTimeout starts a countdown on the OK button that ends the dialog with OK once it reaches
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using qualelia.HD.Client.Interfaces;

namespace qualelia.HD.Client.Interfaces
{
    /// <summary>How a writer resolves a conflict with the data already in a store (stored as 0, 1, 2).</summary>
    public enum HdWriterSolution { New = 0, Old = 1, Merge = 2 }

    /// <summary>A conflict a writer found in a store, and the solution chosen for it.</summary>
    public interface IHdWriterSummary
    {
        string StoreName { get; }
        string Description { get; }
        HdWriterSolution Solution { get; set; }
    }
}

namespace qualelia.HD.Client.Dialogs
{
    /// <summary>A combo box listing the writer solutions by name.</summary>
    public class RepositoryItemSolutionBox : RepositoryItemComboBox
    {
        /// <summary>
        /// The position of each name is its enum value (New 0, Old 1, Merge 2); GetSolutionString
        /// and GetSolution both convert by array index, so the order here and in the enum must stay
        /// the same.
        /// </summary>
        static readonly string[] names = { "Use new configuration", "Keep old configuration", "Merge configurations" };

        public RepositoryItemSolutionBox()
        {
            Items.AddRange(names);
            TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        }

        public static string GetSolutionString(HdWriterSolution solution)
        {
            int i = (int)solution;
            // A value outside 0..2, such as (HdWriterSolution)5, is shown as the first name rather
            // than throwing.
            return i >= 0 && i < names.Length ? names[i] : names[0];
        }

        /// <summary>The solution named text; an unknown text is New.</summary>
        public static HdWriterSolution GetSolution(string text)
        {
            int i = Array.IndexOf(names, text);
            // IndexOf gives -1 for null or any text not in the list, which falls back to New;
            // "Merge configurations" gives 2, which is Merge.
            return i < 0 ? HdWriterSolution.New : (HdWriterSolution)i;
        }

        /// <summary>
        /// Each editor created from this item gets its own copy of the names and the same style
        /// that blocks typing, so only the listed texts can be picked.
        /// </summary>
        public override BaseEdit CreateEditor()
        {
            ComboBoxEdit edit = new ComboBoxEdit();
            edit.Properties.Items.AddRange(names);
            edit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            return edit;
        }
    }

    /// <summary>
    /// Lists the conflicts a writer found and lets the user pick a solution for each. A timeout
    /// closes the dialog with OK, keeping the solutions shown.
    /// </summary>
    public class FormConflicts : Form
    {
        readonly IList<IHdWriterSummary> conflicts;
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
        readonly Timer timer = new Timer { Interval = 1000 };
        readonly Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
        int secondsLeft;

        public FormConflicts(IList<IHdWriterSummary> conflicts)
        {
            // A null list becomes an empty one, so the dialog shows no rows and
            // CreateSolutionSummaries returns an empty list.
            this.conflicts = conflicts ?? new List<IHdWriterSummary>();
            Text = "Conflicts";
            ClientSize = new System.Drawing.Size(520, 260);
            StartPosition = FormStartPosition.CenterParent;
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Store", ReadOnly = true, Width = 120 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Conflict", ReadOnly = true, Width = 220 });
            DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn { HeaderText = "Solution", Width = 160 };
            // The column's items come from the same names that fill the cells on the next lines,
            // so every starting cell value is one of the combo's items.
            foreach (HdWriterSolution s in Enum.GetValues(typeof(HdWriterSolution))) col.Items.Add(RepositoryItemSolutionBox.GetSolutionString(s));
            grid.Columns.Add(col);
            foreach (IHdWriterSummary c in this.conflicts)
                grid.Rows.Add(c.StoreName, c.Description, RepositoryItemSolutionBox.GetSolutionString(c.Solution));
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right });
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            // Each one-second tick counts down by one. At zero the timer stops and the dialog
            // closes with OK, keeping the solutions as shown. SetTimeout(3) shows "OK (3)"; the
            // next two ticks show "OK (2)" and "OK (1)", and the third tick closes the dialog.
            timer.Tick += delegate
            {
                if (--secondsLeft <= 0) { timer.Stop(); DialogResult = DialogResult.OK; Close(); }
                else ok.Text = "OK (" + secondsLeft + ")";
            };
        }

        /// <summary>
        /// Zero or a negative value leaves the timer stopped and the button text unchanged; a
        /// positive value restarts the count from that value.
        /// </summary>
        public void SetTimeout(int seconds)
        {
            secondsLeft = seconds;
            if (seconds > 0) { ok.Text = "OK (" + seconds + ")"; timer.Start(); }
        }

        /// <summary>The conflicts with the solutions chosen in the grid.</summary>
        public IList<IHdWriterSummary> CreateSolutionSummaries()
        {
            // Row i's cell sets the Solution of conflict i on the caller's own objects; a cell
            // without a known name gives New. ToList returns a new list holding those same
            // objects.
            for (int i = 0; i < conflicts.Count; i++)
                conflicts[i].Solution = RepositoryItemSolutionBox.GetSolution(grid.Rows[i].Cells[2].Value as string);
            return conflicts.ToList();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is a field and not part of a components container, so it is disposed here
            // with the form.
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
