/*
 * Edits a named rule in one of two modes: a set of checked event signals, which is always
 * OR-combined, or a list of condition expressions joined by OR or AND. The constructor swaps a
 * placeholder panel for a signal tree created by the reader, then chooses the mode from the given
 * expressions. The radio buttons and the operator check boxes are each kept mutually exclusive by
 * their handlers, and conditions are added or changed through FormExpression dialogs. GetName,
 * OrOperator and GetExpressions read the result back from the controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using qualelia.View.EventTable.Properties;

namespace qualelia.View.EventTable
{
    /// <summary>
    /// Dialog for defining rules to show events in the galnetro.
    /// </summary>
    internal partial class FormRule : Form
    {
        private readonly IHdReader hdReader;
        private readonly IHdSignalTree treeEvents;

        /// <summary>
        /// Builds only the designer controls; the public constructor chains here so the controls
        /// exist before it configures them.
        /// </summary>
        private FormRule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// hdReader is dereferenced here to create the tree and is kept for signal names and for
        /// FormExpression dialogs; a null name becomes an empty text.
        /// </summary>
        public FormRule(string name, List<RuleExpression> expressions, bool or, IHdReader hdReader)
            : this()
        {
            this.hdReader = hdReader;

            tbName.Text = name ?? string.Empty;

            // List of events to be shown
            treeEvents = hdReader.CreateSignalTree(false);
            // The tree's comparer and filters are set between BeginStateChange and EndStateChange,
            // so it shows only event signals, with checkboxes and multi-select.
            treeEvents.BeginStateChange();
            treeEvents.SetComparer(new PdaSignalComparer());
            treeEvents.ContextOptions = HdTreeContextOptions.NoContextMenu;
            treeEvents.LogicalFilter = HdTreeLogicalFilter.Event;
            treeEvents.StoreTypeFilter = HdTreeTypeFilter.MyLanDataExpress;
            treeEvents.ShowCheckboxes = true;
            treeEvents.MultiSelect = true;
            treeEvents.EndStateChange();
            treeEvents.ExpandAll(-1);
            // The tree control takes the placeholder panel's bounds, tab order, anchor and dock,
            // then replaces the panel in the splitter's first pane.
            Control trCtrl = treeEvents.Control;
            trCtrl.Bounds = pnlEvents.Bounds;
            trCtrl.TabIndex = pnlEvents.TabIndex;
            trCtrl.Anchor = pnlEvents.Anchor;
            trCtrl.Dock = pnlEvents.Dock;
            pnlEvents.Parent.Controls.Add(trCtrl);
            pnlEvents.Parent.Controls.Remove(pnlEvents);

            // cbAnd is always the inverse of the passed operator, so exactly one operator box
            // starts checked.
            cbOr.Checked = or;
            cbAnd.Checked = !or;

            // Initialize Controls
            if (expressions != null && expressions.Count > 0)
            {
                // Only an OR rule made entirely of Event expressions maps onto tree checkboxes;
                // for example, two Event expressions with or=false go to the condition list
                // instead.
                if (or && expressions.TrueForAll(expr => expr.Field == RuleField.Event))
                {
                    // We can just check the events in the treeview
                    var signalIds = new List<string>();
                    expressions.ForEach(expr => signalIds.Add(expr.SignalId));
                    treeEvents.CheckSignalIds(signalIds.ToArray());
                    rbEvents.Checked = true;
                }
                else
                {
                    // We need the conditions in the listbox
                    expressions.ForEach(expr => lbConditions.Items.Add(expr));
                    rbConditions.Checked = true;
                }
            }
            else
            {
                // Nothing configured, just select events
                rbEvents.Checked = true;
            }
        }

        public string GetName()
        {
            return tbName.Text;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||: event mode always reports OR, while condition mode
        /// reports OR only with two or more conditions and cbOr checked, so a single condition
        /// yields false.
        /// </summary>
        public bool OrOperator()
        {
            return rbEvents.Checked || lbConditions.Items.Count > 1 && cbOr.Checked;
        }

        /// <summary>
        /// In event mode each checked signal id becomes an Event expression named by the event
        /// manager's text, falling back to the id when there is no manager or no text; in condition
        /// mode the list items are returned in order.
        /// </summary>
        public List<RuleExpression> GetExpressions()
        {
            var expressions = new List<RuleExpression>();
            // Events
            if (rbEvents.Checked)
            {
                foreach (string signalId in treeEvents.GetCheckedSignalIds())
                {
                    string signalName = null;

                    if (hdReader?.EventManager != null)
                    {
                        var text = hdReader.EventManager.GetSignalText(signalId);
                        if (text != null)
                            signalName = text.Name;
                    }

                    var newExpr = new RuleExpression(RuleField.Event, signalName ?? signalId);
                    newExpr.SignalId = signalId;

                    expressions.Add(newExpr);
                }
            }
            // Conditions
            else
            {
                foreach (var expr in lbConditions.Items)
                {
                    expressions.Add((RuleExpression) expr);
                }
            }

            return expressions;
        }

        /// <summary>
        /// The new expression is added only on OK, and the operator boxes appear once two or more
        /// conditions exist.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (var dlg = new FormExpression(hdReader))
            {
                if (DialogResult.OK != dlg.ShowDialog(this))
                    return;

                lbConditions.Items.Add(dlg.GetExpression());
                cbOr.Visible = cbAnd.Visible = lbConditions.Items.Count > 1;
            }
        }

        /// <summary>
        /// Relies on a selection: the button is enabled only when SelectedIndex &gt;= 0 or after
        /// rb_CheckedChanged selects the first item.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            lbConditions.Items.RemoveAt(lbConditions.SelectedIndex);
            cbOr.Visible = cbAnd.Visible = lbConditions.Items.Count > 1;
        }

        /// <summary>
        /// Preloads the dialog with the selected expression and replaces that item only when the
        /// dialog returns OK.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            using (var dlg = new FormExpression(hdReader))
            {
                dlg.SetExpression((RuleExpression) lbConditions.Items[lbConditions.SelectedIndex]);
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    lbConditions.Items[lbConditions.SelectedIndex] = dlg.GetExpression();
                }
            }
        }

        /// <summary>
        /// Edits only when the cursor lies inside the selected item's rectangle, so a double-click
        /// on empty space below the items does nothing.
        /// </summary>
        private void listBox_DoubleClick(object sender, EventArgs e)
        {
            if (lbConditions.SelectedIndex >= 0 &&
                lbConditions.GetItemRectangle(lbConditions.SelectedIndex).Contains(lbConditions.PointToClient(Cursor.Position)))
            {
                btnEdit_Click(btnEdit, EventArgs.Empty);
            }
        }

        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnEdit.Enabled = btnRemove.Enabled = lbConditions.SelectedIndex >= 0;
        }

        /// <summary>
        /// Index -1 is passed when there is nothing to draw and is skipped; each item is drawn as
        /// its text after two spaces.
        /// </summary>
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;

            e.DrawBackground();

            using (var brush = new System.Drawing.SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString("  " + lbConditions.Items[e.Index], e.Font, brush, e.Bounds);
            }
        }

        /// <summary>
        /// Either mode must hold at least one entry, or an error is shown and the dialog stays
        /// open; setting DialogResult to OK closes it.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (rbEvents.Checked)
            {
                if (treeEvents.GetCheckedSignalIds().Length == 0)
                {
                    MessageBox.Show(this, Resources.RuleErrorEmpty, Resources.RuleError, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    return;
                }
            }
            else if (lbConditions.Items.Count == 0)
            {
                MessageBox.Show(this, Resources.RuleErrorEmpty, Resources.RuleError, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void rb_CheckedChanged(object sender, EventArgs e)
        {
            // The radio buttons sit in different splitter panes, so WinForms does not group them;
            // this shared handler acts only for the button that became checked, and the nested
            // event from unchecking the other returns at the else.
            if (sender == rbEvents && rbEvents.Checked)
                rbConditions.Checked = false;
            else if (sender == rbConditions && rbConditions.Checked)
                rbEvents.Checked = false;
            else
                return;

            rbEvents.Checked = !rbConditions.Checked;
            rbConditions.Checked = !rbEvents.Checked;

            // Operator boxes are visible only in condition mode with more than one condition.
            cbOr.Visible = cbAnd.Visible = rbConditions.Checked && lbConditions.Items.Count > 1;

            // Enable/Disable Controls
            treeEvents.Control.Enabled = rbEvents.Checked;

            lbConditions.Enabled = rbConditions.Checked;
            lbConditions.BackColor = rbConditions.Checked ? SystemColors.Window : SystemColors.Control;
            btnAdd.Enabled = rbConditions.Checked;
            btnEdit.Enabled = rbConditions.Checked && lbConditions.Items.Count > 0;
            btnRemove.Enabled = rbConditions.Checked && lbConditions.Items.Count > 0;
            // Selecting the first condition lets Edit and Remove, enabled just above, act on a
            // valid index.
            if (rbConditions.Checked && lbConditions.Items.Count > 0)
                lbConditions.SelectedIndex = 0;
        }

        private void cbOperator_CheckedChanged(object sender, EventArgs e)
        {
            // Checking one box clears the other; the nested event for the cleared box matches
            // neither branch and does nothing.
            if (sender == cbOr && cbOr.Checked)
            {
                cbAnd.Checked = false;
            }
            else if (sender == cbAnd && cbAnd.Checked)
            {
                cbOr.Checked = false;
            }
        }
    }
}
