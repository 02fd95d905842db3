/*
 * Edits, in place, a shared list of layouts held by an ibaaz object, using an owner-drawn
 * multi-select list box plus editors for name, colours, startup flag and load-when-visible flag.
 * Selecting items fills the editors while the updating flag is set, and the editor handlers return
 * early while that flag is set, so filling them does not write back into the layouts. Reorder,
 * new, copy and delete change the underlying list first and then rebuild the list box with
 * RefreshList. The startup layout is tracked by Guid while the dialog is open and turned back into
 * an index only in btOk_Click. The list width is kept in sync between the splitter and the numeric
 * box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace cytaRio
{
    /// <summary>
    /// Manage layouts dialog.
    /// </summary>
    public class ManageLayoutsForm : Form
    {
        /// <summary>
        /// Shared layout list. Name, colour and flag edits are written straight into its layout
        /// objects as they happen; btOk_Click writes only the width and the startup index.
        /// </summary>
        private ibaaz layouts;
        /// <summary>
        /// Name and version taken from the current layout at construction, passed to AddLayout by
        /// the New button and by OK when the list is empty.
        /// </summary>
        private string newLayoutName;
        private int newLayoutParam;
        /// <summary>
        /// True while editor controls are being set from code; the editor change handlers check it
        /// and return early.
        /// </summary>
        private bool updating;
        private Pen pen;
        private Font boldFont, italicFont, boldItalicFont;
        /// <summary>
        /// Guid of the layout marked as startup, or Guid.Empty for none; tracking by Guid keeps the
        /// mark correct while items are moved or deleted.
        /// </summary>
        private Guid startupId;
        /// <summary>
        /// Re-entrancy guard: each width handler changes the other control, which would otherwise
        /// call back into the first.
        /// </summary>
        private bool syncingWidth;
        private System.ComponentModel.IContainer components;
        private ListBox lbLayouts;
        private Label label2;
        private TextBox tbName;
        private Label label4;
        private Label label5;
        private ToolStrip toolStrip1;
        private ToolStripButton btUp;
        private ToolStripButton btDown;
        private ToolStripButton btNew;
        private ToolStripButton btCopy;
        private ToolStripButton btDelete;
        private ToolStripButton btPreview;
        private global::qualelia.View.Utility.ImmediateNumericUpDown spToolbarWidth;
        private Label label6;
        private SplitContainer splitContainer1;
        private Panel pnlPreview;
        private Label lbPreview;
        private global::qualelia.View.Utility.ButtonColorEdit btBack;
        private global::qualelia.View.Utility.ButtonColorEdit btFore;
        private Button btCancel;
        private Button btOk;
        private CheckBox ckSetAsStartup;
        private CheckBox ckLoadDataWhenVisible;
        private ToolTip toolTip1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageLayoutsForm" /> class.
        /// </summary>
        /// <param name="list">The layout list.</param>
        /// <param name="current">The current layout.</param>
        public ManageLayoutsForm(ibaaz list, ibaay current)
        {
            InitializeComponent();

            this.layouts = list;
            // Captured once here, so later New and OK use the current layout's state as it was
            // when the dialog opened.
            this.newLayoutName = current.RemovedFloatingAndTabbedGroups();
            this.newLayoutParam = current.VersionNumber;
            this.splitContainer1.SplitterDistance = list.LayoutComboboxWidth;

            // A negative StartupLayoutNr means no startup layout, which maps to Guid.Empty.
            this.startupId = (list.StartupLayoutNr < 0 ? Guid.Empty : list.Layouts[list.StartupLayoutNr].Guid);

            // The list box is OwnerDrawFixed, so the item height must be set by hand; the height
            // of the "Ag" sample covers ascenders and descenders.
            Size size = TextRenderer.MeasureText("Ag", lbLayouts.Font);
            lbLayouts.ItemHeight = size.Height;
            this.lbLayouts.Items.AddRange(list.Layouts.ToArray());
            // Setting SelectedItem raises SelectedIndexChanged, which fills the editors for the
            // initial selection.
            this.lbLayouts.SelectedItem = list.CurrentSelectedLayout();

            // Fonts for drawing items: bold marks the startup layout, italic marks
            // OnlyAddSigRefWhenVisible, and bold italic marks both. They are disposed in Dispose.
            this.boldFont = new Font(lbLayouts.Font, FontStyle.Bold);
            this.italicFont = new Font(lbLayouts.Font, FontStyle.Italic);
            this.boldItalicFont = new Font(lbLayouts.Font, FontStyle.Bold | FontStyle.Italic);
        }

        private void ckSetAsStartup_CheckedChanged(object sender, EventArgs e)
        {
            if (this.updating) return;
            ibaay sel = this.lbLayouts.SelectedItem as ibaay;
            // Acts as a toggle: if the selected layout is already the startup one, the mark is
            // cleared; otherwise it moves to this layout. A null selection clears it. So at most
            // one layout is marked.
            this.startupId = (sel == null || this.startupId == sel.Guid) ? Guid.Empty : sel.Guid;
            this.lbLayouts.Invalidate();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.pen != null) { this.pen.Dispose(); this.pen = null; }
                if (this.components != null) this.components.Dispose();
                this.boldFont.Dispose(); this.italicFont.Dispose(); this.boldItalicFont.Dispose();
                this.toolTip1?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Load" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Holding Shift while the dialog opens skips restoring the saved form state; OnClosing
            // still saves it.
            if ((ModifierKeys & Keys.Shift) != Keys.Shift)
                global::qualelia.Utility.FormStateSerializer.LoadSettings(this, "ManageLayouts");
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Closing" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs" /> that contains the event data.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            global::qualelia.Utility.FormStateSerializer.SaveSettings(this, "ManageLayouts");
            base.OnClosing(e);
        }

        private void spToolbarWidth_ValueChanged(object sender, EventArgs e)
        {
            if (syncingWidth) return;

            this.syncingWidth = true;
            this.splitContainer1.SplitterDistance = Convert.ToInt32(this.spToolbarWidth.Value);
            this.syncingWidth = false;
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (syncingWidth) return;

            this.syncingWidth = true;
            // Clamps to the box range 25 to 2000. For example, with the splitter at 10 the box
            // shows 25, but the splitter stays at 10 because the guard stops the write-back.
            this.spToolbarWidth.Value = Math.Max(this.spToolbarWidth.Minimum, Math.Min(this.spToolbarWidth.Maximum, this.splitContainer1.SplitterDistance));
            this.syncingWidth = false;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            this.layouts.LayoutComboboxWidth = this.splitContainer1.SplitterDistance;
            // FindIndex returns -1 when no layout has startupId, which matches the
            // negative-means-none rule read in the constructor.
            this.layouts.StartupLayoutNr = this.layouts.Layouts.FindIndex(this.IsStartupLayout);

            // Confirming with an empty list still leaves one layout, built from the name and
            // version captured at construction.
            if (layouts.Layouts.Count == 0)
                layouts.AddLayout(newLayoutName, newLayoutParam);

            this.DialogResult = DialogResult.OK;
        }

        private void lbLayouts_DrawItem(object sender, DrawItemEventArgs e)
        {
            int count = this.layouts.Layouts.Count;

            // Skips indices outside the layout list, such as -1, which the list box can pass when
            // it has no items.
            if (e.Index < 0 || e.Index >= count) return;

            ibaay layout = this.lbLayouts.Items[e.Index] as ibaay;

            // Swaps in event args carrying the style font; drawing then goes to the layout at the
            // same index. This relies on RefreshList keeping Items in the same order as Layouts.
            if (startupId != Guid.Empty && layout.Guid == startupId)
                e = new DrawItemEventArgs(e.Graphics, layout.OnlyAddSigRefWhenVisible ? boldItalicFont : boldFont, e.Bounds, e.Index, e.State);
            else if (layout.OnlyAddSigRefWhenVisible)
                e = new DrawItemEventArgs(e.Graphics, italicFont, e.Bounds, e.Index, e.State);

            this.layouts.Layouts[e.Index].DrawLayouts(e, e.Index, count);
        }

        private void lbLayouts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards every editor write below, so the change handlers do not copy these values
            // back into the selected layouts.
            this.updating = true;

            if (this.lbLayouts.SelectedIndex < 0 || this.lbLayouts.SelectedIndex >= this.layouts.Layouts.Count)
            {
                this.tbName.Text = "";
                this.btFore.SelectedColor = Color.Transparent;
                this.btBack.SelectedColor = Color.Transparent;
                this.ckSetAsStartup.Checked = false;
                this.ckLoadDataWhenVisible.Checked = false;
            }
            else
            {
                this.layouts.SelectedLayoutNr = this.lbLayouts.SelectedIndex;
                // Names are stored with "&" doubled; this undoes the doubling done in
                // tbName_TextChanged, so "A&&B" shows as "A&B".
                this.tbName.Text = this.layouts.Layouts[this.lbLayouts.SelectedIndex].Name.Replace("&&", "&");
                ibaay current = this.layouts.Layouts[this.lbLayouts.SelectedIndex];

                // The startup box reflects only the primary selected item, even when several are
                // selected.
                this.ckSetAsStartup.Checked = current.Guid == startupId;

                Color foreColor = Color.Transparent, backColor = Color.Transparent;
                int loadCount = 0, noLoadCount = 0;

                // Merges the colours across the selection. Transparent means "none yet", so the
                // first layout's colour is taken; any later mismatch collapses to ARGB(1,1,1,1).
                // For example, red plus blue gives (1,1,1,1). btColor_ColorChanged ignores any
                // colour whose alpha is not 255, so that marker is never written back.
                foreach (ibaay layout in this.lbLayouts.SelectedItems)
                {
                    if (foreColor == Color.Transparent)
                        foreColor = layout.ForegroundColor;
                    else if (foreColor.ToArgb() != layout.ForegroundColor.ToArgb())
                    { foreColor = Color.FromArgb(1, 1, 1, 1); }

                    if (backColor == Color.Transparent)
                        backColor = layout.BackgroundColor;
                    else if (backColor.ToArgb() != layout.BackgroundColor.ToArgb())
                    { backColor = Color.FromArgb(1, 1, 1, 1); }

                    if (layout.OnlyAddSigRefWhenVisible) loadCount++; else noLoadCount++;
                }

                this.btFore.SelectedColor = foreColor;
                this.btBack.SelectedColor = backColor;

                // Tri-state result: a mix of flagged and unflagged layouts shows as Indeterminate.
                if (loadCount > 0 && noLoadCount > 0)
                    this.ckLoadDataWhenVisible.CheckState = CheckState.Indeterminate;
                else if (loadCount > 0)
                    this.ckLoadDataWhenVisible.CheckState = CheckState.Checked;
                else
                    this.ckLoadDataWhenVisible.CheckState = CheckState.Unchecked;
            }

            // Renaming works on a single layout only, so the name box is disabled for zero or
            // multiple selections.
            this.tbName.Enabled = lbLayouts.SelectedItems.Count == 1;
            this.updating = false;
        }

        private void btColor_ColorChanged(object sender, EventArgs e)
        {
            if (this.updating) return;

            global::qualelia.View.Utility.ButtonColorEdit edit = sender as global::qualelia.View.Utility.ButtonColorEdit;
            Color color = edit.SelectedColor;
            // Only opaque colours are applied, which filters out the Transparent and (1,1,1,1)
            // placeholders set during selection.
            if (color.A != 255) return;

            if (edit == this.btFore)
                foreach (ibaay layout in this.lbLayouts.SelectedItems)
                    layout.ForegroundColor = color;
            else
                foreach (ibaay layout in this.lbLayouts.SelectedItems)
                    layout.BackgroundColor = color;

            this.lbLayouts.Invalidate();
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            if (this.updating) return;

            ibaay layout = this.lbLayouts.SelectedItem as ibaay;
            if (layout != null)
            {
                // Doubles "&" before storing, so "A&B" is stored as "A&&B"; this is the inverse of
                // the unescape in lbLayouts_SelectedIndexChanged.
                layout.Name = this.tbName.Text.Replace("&", "&&");
                this.lbLayouts.Invalidate();
            }
        }

        private void ckLoadDataWhenVisible_CheckedChanged(object sender, EventArgs e)
        {
            if (this.updating) return;

            // CheckBox.Checked is also true in the Indeterminate state, so any user change applies
            // one value to every selected layout.
            bool load = this.ckLoadDataWhenVisible.Checked;
            foreach (ibaay layout in this.lbLayouts.SelectedItems)
                layout.OnlyAddSigRefWhenVisible = load;

            this.lbLayouts.Invalidate();
        }

        /// <summary>
        /// Rebuilds the items from the layout list, then selects the given indices. Each
        /// SetSelected raises SelectedIndexChanged, which refreshes the editors. A null or empty
        /// list leaves nothing selected.
        /// </summary>
        private void RefreshList(System.Collections.Generic.List<int> sel)
        {
            updating = true;
            lbLayouts.Items.Clear();
            this.lbLayouts.Items.AddRange(layouts.Layouts.ToArray());

            if (sel != null)
                sel.ForEach(this.SelectIndex);

            this.updating = false;
        }

        private void btUp_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.List<int> sel = new System.Collections.Generic.List<int>(lbLayouts.SelectedIndices.Count);
            foreach (int item in lbLayouts.SelectedIndices)
            {
                // If any selected item is already at the top, the whole move is abandoned, so the
                // selected block keeps its order relative to the rest.
                if (item == 0) return;
                sel.Add(item);
            }

            // Ascending order lets adjacent selections move as a block. For example, with
            // [A,B,C,D] and C and D selected, swapping 1↔2 and then 2↔3 gives [A,C,D,B], with
            // indices 1 and 2 reselected.
            sel.Sort();

            for (int i = 0; i < sel.Count; i++)
            {
                int index = sel[i];
                ibaay layout = layouts.Layouts[index - 1];
                layouts.Layouts[index - 1] = layouts.Layouts[index];
                layouts.Layouts[index] = layout;
                sel[i] = index - 1;
            }

            this.RefreshList(sel);
        }

        private void btDown_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.List<int> sel = new System.Collections.Generic.List<int>(lbLayouts.SelectedIndices.Count);
            foreach (int item in lbLayouts.SelectedIndices)
            {
                // Mirrors btUp_Click: if any selected item is last, the whole move is abandoned.
                if (item == this.layouts.Layouts.Count - 1) return;
                sel.Add(item);
            }

            // Descending order, so the lowest selected item moves last and adjacent selections
            // shift down together.
            sel.Sort((int x, int y) => y - x);

            for (int i = 0; i < sel.Count; i++)
            {
                int index = sel[i];
                ibaay layout = layouts.Layouts[index + 1];
                layouts.Layouts[index + 1] = layouts.Layouts[index];
                layouts.Layouts[index] = layout;
                sel[i] = index + 1;
            }

            this.RefreshList(sel);
        }

        private void btNew_Click(object sender, EventArgs e)
        {
            ibaay layout = this.layouts.AddLayout(newLayoutName, newLayoutParam);

            System.Collections.Generic.List<int> sel = new System.Collections.Generic.List<int>();
            // Selects the last index once the layout has been added.
            sel.Add(layouts.Layouts.Count - 1);
            this.RefreshList(sel);
        }

        private void btCopy_Click(object sender, EventArgs e)
        {
            System.Collections.Generic.List<int> sel = new System.Collections.Generic.List<int>(lbLayouts.SelectedIndices.Count);

            foreach (int item in this.lbLayouts.SelectedIndices)
            {
                // Each selected layout is cloned, UpdateXmlHeader is called on the clone, and the
                // clone is appended; only the copies are selected afterward.
                ibaay layout = this.layouts.Layouts[item].Clone();
                layout.UpdateXmlHeader();
                layouts.Layouts.Add(layout);
                sel.Add(layouts.Layouts.Count - 1);
            }

            this.RefreshList(sel);
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            // Deletion needs confirmation, and "No" (Button2) is the default button.
            if (MessageBox.Show(this, ibalm.ibaa("WarningDeleteLayouts"), btDelete.Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            System.Collections.Generic.List<int> sel = new System.Collections.Generic.List<int>(lbLayouts.SelectedIndices.Count);
            foreach (int item in this.lbLayouts.SelectedIndices)
                sel.Add(item);

            // Removing from the highest index down keeps the remaining indices valid during the
            // loop.
            sel.Sort((int x, int y) => y - x);

            foreach (int index in sel)
            {
                if (layouts.Layouts[index].Guid == this.startupId)
                    this.startupId = Guid.Empty;

                layouts.Layouts.RemoveAt(index);
            }

            if (sel.Count > 0)
            {
                // Reselects near the highest deleted index, clamped to the new end. For example,
                // deleting 1 and 3 from five layouts leaves three, and min(3,2) selects index 2.
                // Nothing is selected when the list becomes empty.
                int selIndex = sel[0]; sel.Clear();
                if (layouts.Layouts.Count > 0)
                    sel.Add(Math.Max(0, Math.Min(selIndex, layouts.Layouts.Count - 1)));
                else
                    sel = null;
            }

            this.RefreshList(sel);
        }

        /// <summary>
        /// Designer layout. MultiExtended selection is what lets SelectedItems hold several
        /// layouts. FixedPanel.Panel1 keeps the list panel's width on resize, so SplitterDistance
        /// equals the list width.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageLayoutsForm));
            this.lbLayouts = new System.Windows.Forms.ListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btUp = new System.Windows.Forms.ToolStripButton();
            this.btDown = new System.Windows.Forms.ToolStripButton();
            this.btNew = new System.Windows.Forms.ToolStripButton();
            this.btCopy = new System.Windows.Forms.ToolStripButton();
            this.btDelete = new System.Windows.Forms.ToolStripButton();
            this.btPreview = new System.Windows.Forms.ToolStripButton();
            this.label6 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ckLoadDataWhenVisible = new System.Windows.Forms.CheckBox();
            this.ckSetAsStartup = new System.Windows.Forms.CheckBox();
            this.btBack = new global::qualelia.View.Utility.ButtonColorEdit();
            this.btFore = new global::qualelia.View.Utility.ButtonColorEdit();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.lbPreview = new System.Windows.Forms.Label();
            this.btCancel = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.spToolbarWidth = new global::qualelia.View.Utility.ImmediateNumericUpDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spToolbarWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // lbLayouts
            // 
            resources.ApplyResources(this.lbLayouts, "lbLayouts");
            this.lbLayouts.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbLayouts.FormattingEnabled = true;
            this.lbLayouts.Name = "lbLayouts";
            this.lbLayouts.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbLayouts.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbLayouts_DrawItem);
            this.lbLayouts.SelectedIndexChanged += new System.EventHandler(this.lbLayouts_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.CanOverflow = false;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btUp,
            this.btDown,
            this.btNew,
            this.btCopy,
            this.btDelete,
            this.btPreview});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btUp
            // 
            resources.ApplyResources(this.btUp, "btUp");
            this.btUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btUp.Image = global::qualelia.Client.Properties.Resources.up;
            this.btUp.Name = "btUp";
            this.btUp.Click += new System.EventHandler(this.btUp_Click);
            // 
            // btDown
            // 
            resources.ApplyResources(this.btDown, "btDown");
            this.btDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btDown.Image = global::qualelia.Client.Properties.Resources.down;
            this.btDown.Name = "btDown";
            this.btDown.Click += new System.EventHandler(this.btDown_Click);
            // 
            // btNew
            // 
            resources.ApplyResources(this.btNew, "btNew");
            this.btNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btNew.Image = global::qualelia.Client.Properties.Resources.layoutNew;
            this.btNew.Name = "btNew";
            this.btNew.Click += new System.EventHandler(this.btNew_Click);
            // 
            // btCopy
            // 
            resources.ApplyResources(this.btCopy, "btCopy");
            this.btCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btCopy.Image = global::qualelia.Client.Properties.Resources.copy;
            this.btCopy.Name = "btCopy";
            this.btCopy.Click += new System.EventHandler(this.btCopy_Click);
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btDelete.Name = "btDelete";
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // btPreview
            // 
            resources.ApplyResources(this.btPreview, "btPreview");
            this.btPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btPreview.Image = global::qualelia.Client.Properties.Resources.layoutPreview;
            this.btPreview.Name = "btPreview";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lbLayouts);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.ckLoadDataWhenVisible);
            this.splitContainer1.Panel2.Controls.Add(this.ckSetAsStartup);
            this.splitContainer1.Panel2.Controls.Add(this.btBack);
            this.splitContainer1.Panel2.Controls.Add(this.btFore);
            this.splitContainer1.Panel2.Controls.Add(this.pnlPreview);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel2.Controls.Add(this.tbName);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.label5);
            this.splitContainer1.Panel2.Controls.Add(this.label4);
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // ckLoadDataWhenVisible
            // 
            resources.ApplyResources(this.ckLoadDataWhenVisible, "ckLoadDataWhenVisible");
            this.ckLoadDataWhenVisible.Name = "ckLoadDataWhenVisible";
            this.toolTip1.SetToolTip(this.ckLoadDataWhenVisible, resources.GetString("ckLoadDataWhenVisible.ToolTip"));
            this.ckLoadDataWhenVisible.UseVisualStyleBackColor = true;
            this.ckLoadDataWhenVisible.CheckedChanged += new System.EventHandler(this.ckLoadDataWhenVisible_CheckedChanged);
            // 
            // ckSetAsStartup
            // 
            resources.ApplyResources(this.ckSetAsStartup, "ckSetAsStartup");
            this.ckSetAsStartup.Name = "ckSetAsStartup";
            this.toolTip1.SetToolTip(this.ckSetAsStartup, resources.GetString("ckSetAsStartup.ToolTip"));
            this.ckSetAsStartup.UseVisualStyleBackColor = true;
            this.ckSetAsStartup.CheckedChanged += new System.EventHandler(this.ckSetAsStartup_CheckedChanged);
            // 
            // btBack
            // 
            this.btBack.AllowTransparant = false;
            resources.ApplyResources(this.btBack, "btBack");
            this.btBack.Name = "btBack";
            this.btBack.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btBack.ColorChanged += new System.EventHandler(this.btColor_ColorChanged);
            // 
            // btFore
            // 
            this.btFore.AllowTransparant = false;
            resources.ApplyResources(this.btFore, "btFore");
            this.btFore.Name = "btFore";
            this.btFore.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.btFore.ColorChanged += new System.EventHandler(this.btColor_ColorChanged);
            // 
            // pnlPreview
            // 
            resources.ApplyResources(this.pnlPreview, "pnlPreview");
            this.pnlPreview.Controls.Add(this.lbPreview);
            this.pnlPreview.Name = "pnlPreview";
            // 
            // lbPreview
            // 
            this.lbPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.lbPreview, "lbPreview");
            this.lbPreview.Name = "lbPreview";
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // spToolbarWidth
            // 
            resources.ApplyResources(this.spToolbarWidth, "spToolbarWidth");
            this.spToolbarWidth.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.spToolbarWidth.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.spToolbarWidth.Name = "spToolbarWidth";
            this.spToolbarWidth.Value = new decimal(new int[] {
            121,
            0,
            0,
            0});
            this.spToolbarWidth.ValueChanged += new System.EventHandler(this.spToolbarWidth_ValueChanged);
            // 
            // ManageLayoutsForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.spToolbarWidth);
            this.Name = "ManageLayoutsForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spToolbarWidth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Predicate for FindIndex in btOk_Click.
        /// </summary>
        private bool IsStartupLayout(ibaay x) { return x.Guid == this.startupId; }
        /// <summary>
        /// Callback for RefreshList; adds index i to the selection without clearing the existing
        /// selection.
        /// </summary>
        private void SelectIndex(int i) { this.lbLayouts.SetSelected(i, true); }
    }
}
