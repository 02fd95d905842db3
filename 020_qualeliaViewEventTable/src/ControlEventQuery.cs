/*
 * Builds an editor for a list of event queries out of plain WinForms controls, one tree of Row
 * objects per query: an EventRow at the root, holding a BinaryRow or GroupRow, where groups can
 * hold further binary and group rows. Each row gets its labels, editors and buttons from the
 * owner's Add overloads, which put them straight into the owner's Controls collection. The
 * expression behind each control is stored in its Tag, often as a Pair of row and expression, so
 * click and change handlers can find what to edit. Event labels open a dropdown signal tree, and
 * field and operator labels open a shared context menu; ctrlActive remembers which control the
 * open picker belongs to. After each change DoLayout lays out all rows from the top, and OnPaint
 * draws dotted connector lines from each row's LinePoint. Callers construct the control with a
 * reader, fill it with SetQueries or AddQuery, and read the result back with GetQueries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using qualelia.HD.Common;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.View.Utility;
using qualelia.View.EventTable.Properties;

namespace qualelia.View.EventTable
{
    /// <summary>
    /// The GUI to edit a list of event queries
    /// </summary>
    public class ControlEventQuery : UserControl
    {
        /// <summary>
        /// Creates a new instance of the control
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="allowEdit"></param>
        public ControlEventQuery(IHdReader reader, bool allowEdit = true)
        {
            // InitializeComponent must run first because it creates the toolTip that ShowPics and
            // the variable editors use, and the components container that Dispose(bool) releases.
            this.InitializeComponent();
            // Row.Height is derived from this font's height plus twice Row.Space, so changing the
            // size here changes the height and spacing of every row.
            this.Font = new Font(this.Font.FontFamily, 9, this.Font.Style);

            this.reader = reader;
            this.allowEdit = allowEdit;

            // Top-level rows in display order; SetQueries, AddQuery, DoLayout, OnPaint and
            // GetQueries all work through this list, and EventRow.Dispose removes its row from it.
            this.eventRows = new List<EventRow>();

            #region tree

            // The tree is the picker for event sources. It is limited to data stores, shows only
            // stores and folders, and allows several checked signals at once; OnTreeCheckedChanged
            // turns one checked signal into an EventExpression and several into a
            // MultiEventExpression.
            this.tree = reader.CreateSignalTree(false);
            this.tree.BeginStateChange();
            this.tree.SetComparer(new PdaSignalComparer());
            this.tree.StoreTypeFilter = HdTreeTypeFilter.DataStore;
            this.tree.LogicalFilter = HdTreeLogicalFilter.Store | HdTreeLogicalFilter.Folder;
            this.tree.ContextOptions = HdTreeContextOptions.None;
            this.tree.ShowCheckboxes = true;
            this.tree.ShowAsterisks = true;
            this.tree.MultiSelect = true;
            this.tree.AllowDrag = false;
            this.tree.EndStateChange();
            this.tree.ExpandAll(-1);

            // the tree in a toolstrip host, put in a toolstrip dropdown
            ToolStripControlHost treeHost = new ToolStripControlHost(tree.Control);
            // AutoSize is off so the host keeps the fixed 300 by 450 size, and the dropdown, which
            // does auto-size, takes its size from this single item.
            treeHost.AutoSize = false;
            treeHost.Size = new Size(300, 450);
            treeHost.Margin = new Padding(0, 0, 0, 0);
            // Mono lays the host out shorter than the tree and centres the tree in it, which hides its first nodes
            treeHost.ControlAlign = ContentAlignment.TopLeft;
            this.stripTree = new ToolStripDropDown();
            this.stripTree.Padding = new Padding(0, 0, 0, 0);
            this.stripTree.ShowItemToolTips = false;
            this.stripTree.AutoSize = true;
            this.stripTree.Items.Add(treeHost);

            // One context menu serves both field and operator choices: OnFieldClicked and
            // OnOperatorClicked clear and refill it, and OnMenuItemClicked tells the two apart by
            // the type of the clicked item's Tag.
            this.stripMenu = new ContextMenuStrip();

            // used to remove the focus from any active control
            this.ctrlRemoveFocus = new TextBox();
            // Placed outside the visible area at (-40, -40); OnPicClicked focuses it before the
            // right-hand editor of a row is removed and disposed, so focus is moved off that
            // editor first.
            this.ctrlRemoveFocus.Location = new Point(-40, -40);
            this.ctrlRemoveFocus.Size = new Size(20, 20);
            this.Controls.Add(this.ctrlRemoveFocus);

            // These handlers are detached again in OnDisposed. The two strips are not in the
            // designer's components container, so Dispose(bool) does not release them and
            // OnDisposed disposes them instead.
            this.Disposed += this.OnDisposed;
            this.stripMenu.ItemClicked += this.OnMenuItemClicked;
            this.tree.CheckedChanged += this.OnTreeCheckedChanged;
            #endregion
        }

        #region event handlers

        private void OnDisposed(object sender, EventArgs e)
        {
            // Unhooks itself and the handlers added in the constructor, then disposes the dropdown
            // and the context menu.
            this.Disposed -= this.OnDisposed;
            this.stripMenu.ItemClicked -= this.OnMenuItemClicked;
            this.tree.CheckedChanged -= this.OnTreeCheckedChanged;

            this.stripTree.Dispose();
            this.stripMenu.Dispose();
        }

        #endregion
        #region interface

        /// <summary>
        /// Sets the queries to be edited
        /// </summary>
        /// <param name="queries"></param>
        public void SetQueries(List<EventQuery> queries)
        {
            // Layout stays suspended while all old controls are removed and new ones added, so the
            // panel does not lay out again for every single control.
            this.SuspendLayout();
            // Runs backwards because each EventRow.Dispose calls Owner.Remove(this), which shrinks
            // eventRows; a forward loop would skip every second row.
            for (int i = this.eventRows.Count - 1; i >= 0; i--)
                this.eventRows[i].Dispose();
            // Dispose also removes them from the list!

            foreach (EventQuery query in queries)
                this.eventRows.Add(new EventRow(this, query));
            this.ResumeLayout();

            // New rows put their controls at default positions; DoLayout places them and adds
            // their buttons.
            this.DoLayout();
        }

        /// <summary>
        /// Adds a new query with default values
        /// </summary>
        public void AddQuery()
        {
            // The new event has only an Id and no store name, so GetText(EventExpression) shows
            // that Id unchanged and GetSelectedHdIds returns an empty list for it; the query gets
            // a single binary condition with a placeholder field name.
            EventQuery query = new EventQuery();
            query.Event.Id = Resources.NewEventName;
            var binary = new EventQuery.BinaryExpression();
            binary.Left.FieldName = Resources.NewFieldName;
            query.Expression = binary;
            this.eventRows.Add(new EventRow(this, query));
            this.DoLayout();
        }

        /// <summary>
        /// Returns the list of queries that have been set or edited using this control
        /// </summary>
        public List<EventQuery> GetQueries()
        {
            // The query, binary and group objects are created fresh on each call, but the leaf
            // expressions (events, fields, operators, values, variables) are the same instances
            // held in control tags, so later edits in the control change them as well.
            List<EventQuery> queries = new List<EventQuery>();
            foreach(EventRow row in this.eventRows)
                queries.Add(row.CreateQuery());
            return queries;
        }

        #endregion

        #region variables

        /// <summary>
        /// When false, each click handler returns at once, ShowPics hides every button, value
        /// editors are disabled and cursors stay at the default.
        /// </summary>
        private bool allowEdit;
        private IHdReader reader;
        private IHdSignalTree tree;
        private List<EventRow> eventRows;
        private ToolStripDropDown stripTree;
        private ContextMenuStrip stripMenu;
        private Control ctrlRemoveFocus;
        /// <summary>
        /// Set while OnEventClicked checks the tree to match the clicked label, so the
        /// CheckedChanged events raised by that sync are not written back to the label.
        /// </summary>
        private bool ignoreTree;
        /// <summary>
        /// The label or control whose tree dropdown or context menu was opened last;
        /// OnTreeCheckedChanged and OnMenuItemClicked write the choice back into its Text and Tag.
        /// It is not cleared when the picker closes.
        /// </summary>
        private Control ctrlActive;
        private IContainer components;
        private System.Windows.Forms.ToolTip toolTip;

        #endregion
        #region create static text and images

        /// <summary>
        /// Icon for an operator, used both for operators drawn as pictures and for context menu
        /// items; an operator not listed gets a null image.
        /// </summary>
        private static Image GetImage(EventQuery.OperatorType op)
        {
            switch (op)
            {
                case EventQuery.OperatorType.Eq: return Resources.img_op_equal;
                case EventQuery.OperatorType.NEq: return Resources.img_op_not_equal;
                case EventQuery.OperatorType.Gt: return Resources.img_op_larger;
                case EventQuery.OperatorType.GtEq: return Resources.img_op_larger_equal;
                case EventQuery.OperatorType.Lt: return Resources.img_op_less;
                case EventQuery.OperatorType.LtEq: return Resources.img_op_less_equal;
                case EventQuery.OperatorType.Sub: return Resources.img_op_contains;
                case EventQuery.OperatorType.NotSub: return Resources.img_op_not_contains;
                case EventQuery.OperatorType.IsSub: return Resources.img_op_begins;
                case EventQuery.OperatorType.NotIsSub: return Resources.img_op_not_begins;
                case EventQuery.OperatorType.HasSub: return Resources.img_op_ends;
                case EventQuery.OperatorType.NotHasSub: return Resources.img_op_not_ends;
                default: return null;
            }
        }

        /// <summary>
        /// Caption for an operator, used for operators shown as text and for menu items; an
        /// operator not listed gives null.
        /// </summary>
        private static string GetText(EventQuery.OperatorType op)
        {
            switch (op)
            {
                case EventQuery.OperatorType.Eq: return Resources.QueryEqual;
                case EventQuery.OperatorType.NEq: return Resources.QueryNotEqual;
                case EventQuery.OperatorType.Gt: return Resources.QueryGreater;
                case EventQuery.OperatorType.GtEq: return Resources.QueryGreaterEqual;
                case EventQuery.OperatorType.Lt: return Resources.QueryLess;
                case EventQuery.OperatorType.LtEq: return Resources.QueryLessEqual;
                case EventQuery.OperatorType.Sub: return Resources.QueryContains;
                case EventQuery.OperatorType.NotSub: return Resources.QueryNotContains;
                case EventQuery.OperatorType.IsSub: return Resources.QueryBegins;
                case EventQuery.OperatorType.NotIsSub: return Resources.QueryNotBegins;
                case EventQuery.OperatorType.HasSub: return Resources.QueryEnds;
                case EventQuery.OperatorType.NotHasSub: return Resources.QueryNotEnds;
                default: return null;
            }
        }

        /// <summary>
        /// Text for the aggregate label, chosen by the aggregate type; a type not listed gives
        /// null.
        /// </summary>
        private static string GetText(EventQuery.AggregateExpression expr)
        {
            switch (expr.Type)
            {
                case EventQuery.AggregateType.Sub: return Resources.QueryTextSub;
                case EventQuery.AggregateType.All: return Resources.QueryTextAll;
                case EventQuery.AggregateType.Any: return Resources.QueryTextAny;
                case EventQuery.AggregateType.Avg: return Resources.QueryTextAvg;
                case EventQuery.AggregateType.Min: return Resources.QueryTextMin;
                case EventQuery.AggregateType.Max: return Resources.QueryTextMax;
                case EventQuery.AggregateType.Count: return Resources.QueryTextCount;
                default: return null;
            }
        }
        #endregion
        /// <summary>
        /// Plain, unclickable keyword label such as the select and where words of an EventRow;
        /// RemoveHandler finds no handler to detach for it because its Tag is empty.
        /// </summary>
        private Label Add(string text)
        {
            Label lbl = new Label();
            lbl.AutoSize = true;
            lbl.Text = text;
            this.Controls.Add(lbl);

            return lbl;
        }
        #region control creation and destruction
        private string GetText(EventQuery.EventExpression expr)
        {
            // With no store name the Id is shown as it is, which is how a new query shows its
            // placeholder event name.
            if (String.IsNullOrEmpty(expr.StoreName))
                return expr.Id;

            // An Id of exactly "[*]" is shown as the store name, a backslash and a star instead of
            // being looked up.
            if (expr.Id == "[*]")
                return expr.StoreName + "\\✱";

            // Otherwise the full id is built with the reader's server host and turned into a
            // display name by the reader.
            string id = expr.GetHdId(reader.ServerHost);
            return reader.GetDisplayName(id, HdSignalNamePermissions.SummaryReport, HdSignalNamePermissions.RuleEditor, true);
        }

        private string GetText(EventQuery.MultiEventExpression expr)
        {
            // Joins one display name per id with " && ". The length check runs before each name is
            // appended, so at least one name is always shown and text is cut only between names.
            // For example, if the text is 120 characters long after three names, the fourth pass
            // appends " && ..." and stops. An empty id list gives an empty string.
            StringBuilder text = new StringBuilder();
            foreach (string id in expr.GetHdIds(reader.ServerHost))
            {
                if (text.Length > 100)
                {
                    text.Append(" && ...");
                    break;
                }

                if (text.Length > 0)
                    text.Append(" && ");

                // Ids ending in "[*]" show the store name and a star, as in the single-event case.
                if (id.EndsWith("[*]"))
                {
                    text.Append(HdId.GetStoreName(id) + "\\✱");
                }
                else
                {
                    text.Append(reader.GetDisplayName(id,
                        HdSignalNamePermissions.SummaryReport,
                        HdSignalNamePermissions.RuleEditor,
                        true));
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// The event expression (top level event name exception
        /// </summary>
        private Label InternalAdd(EventRow row, object obj)
        {
            // The runtime type of obj decides the Tag: a Pair of row and EventExpression or a Pair
            // of row and MultiEventExpression. The event handlers, CreateQuery and
            // GetSelectedHdIds use the Tag's type to tell single from multi selections, and
            // OnTreeCheckedChanged switches it when the number of checked signals passes one.
            Label lblEvent = new Label();
            lblEvent.AutoSize = true;
            lblEvent.ForeColor = Color.Green;
            lblEvent.Cursor = allowEdit ? Cursors.Hand : Cursors.Default;

            EventQuery.EventExpression expr = obj as EventQuery.EventExpression;
            EventQuery.MultiEventExpression mexpr = obj as EventQuery.MultiEventExpression;

            if (expr != null)
            {
                lblEvent.Text = this.GetText(expr);
                lblEvent.Tag = new Pair<EventRow, EventQuery.EventExpression>(row, expr);
            }
            if (mexpr != null)
            {
                lblEvent.Text = this.GetText(mexpr);
                lblEvent.Tag = new Pair<EventRow, EventQuery.MultiEventExpression>(row, mexpr);

            }
            lblEvent.Click += this.OnEventClicked;

            this.Controls.Add(lblEvent);
            return lblEvent;
        }

        private Label Add(EventRow row, EventQuery.EventExpression expr)
        {
            // Both typed overloads forward to InternalAdd, which tells the two expression kinds
            // apart again at run time.
            return InternalAdd(row, expr);
        }

        private Label Add(EventRow row, EventQuery.MultiEventExpression expr)
        {
            return InternalAdd(row, expr);
        }

        private Label Add(Row row, EventQuery.FieldExpression expr)
        {
            // The Tag's row is typed as the base Row, so left and right field labels share one tag
            // type; OnMenuItemClicked and BinaryRow.LeftField replace Item2 in place when a new
            // field is chosen.
            Label lbl = new Label();
            lbl.AutoSize = true;
            lbl.Cursor = allowEdit ? Cursors.Hand : Cursors.Default;
            lbl.Text = expr.FieldName;
            lbl.ForeColor = Color.Blue;
            lbl.Tag = new Pair<Row, EventQuery.FieldExpression>(row, expr);
            lbl.Click += this.OnFieldClicked;

            this.Controls.Add(lbl);

            return lbl;
        }

        private Label Add(EventQuery.GroupExpression expr)
        {
            // The Tag is the GroupExpression itself, not a Pair; OnGroupClicked flips its type and
            // GroupRow.CreateQuery reads the type back from it.
            Label lbl = new Label();
            lbl.AutoSize = true;
            lbl.Cursor = allowEdit ? Cursors.Hand : Cursors.Default;
            lbl.Tag = expr;
            lbl.ForeColor = Color.Red;

            lbl.Text = expr.Type == EventQuery.GroupType.And ? Resources.QueryTextAnd : Resources.QueryTextOr;
            lbl.Click += this.OnGroupClicked;

            this.Controls.Add(lbl);

            return lbl;
        }

        private Control Add(BinaryRow row, EventQuery.BinaryOperator op)
        {
            // DisplayAsText decides between a text label and a picture. BinaryRow.Operator
            // replaces this control only when the new operator needs the other kind.
            Control ctrl;
            if (EventQuery.BinaryOperator.DisplayAsText(op.Type))
            {
                Label lbl = new Label();
                ctrl = lbl;
                lbl.AutoSize = true;
                lbl.Text = GetText(op.Type);
                lbl.ForeColor = Color.BlueViolet;
            }
            else
            {
                PictureBox pic = new PictureBox();
                ctrl = pic;
                pic.Image = GetImage(op.Type);
                pic.SizeMode = PictureBoxSizeMode.AutoSize;
            }
            ctrl.Cursor = allowEdit ? Cursors.Hand : Cursors.Default;
            ctrl.Tag = new Pair<BinaryRow, EventQuery.BinaryOperator>(row, op);
            ctrl.Click += this.OnOperatorClicked;

            this.Controls.Add(ctrl);

            return ctrl;
        }

        private Control Add(EventQuery.ValueExpression expr, bool focus = false)
        {
            // Float values get a numeric editor spanning the whole decimal range with three
            // decimal places; any other field type gets a text box. In both cases the Tag is the
            // ValueExpression itself and the change handlers write into it at once. focus is true
            // only when BinaryRow's setters replace the right-hand side.
            if (expr.Type == EventQuery.FieldType.Float)
            {
                FormattedNumericUpDown nmr = new FormattedNumericUpDown();
                nmr.Enabled = allowEdit;
                nmr.Minimum = Decimal.MinValue;
                nmr.Maximum = Decimal.MaxValue;
                nmr.Value = (decimal)expr.Float;
                nmr.Increment = 1;
                nmr.DecimalPlaces = 3;
                nmr.Width = 150;
                nmr.Tag = expr;
                nmr.ValueChanged += this.OnFloatChanged;
                this.Controls.Add(nmr);
                if (focus) { nmr.Focus(); }
                return nmr;
            }
            else
            {
                TextBox txt = new TextBox();
                txt.Enabled = allowEdit;
                txt.Text = expr.Text;
                txt.Width = 150;
                txt.Tag = expr;
                txt.SelectAll();
                txt.TextChanged += this.OnTextChanged;
                this.Controls.Add(txt);
                if (focus) { txt.Focus(); }
                return txt;
            }
        }

        private Control Add(EventQuery.VariableExpression expr, bool focus = false)
        {
            // The panel holds the name text box at x = 20 and leaves the left 20 pixels free for
            // the icon drawn by pnl_variable_Paint. Both panel and text box carry the
            // VariableExpression as Tag; BinaryRow.RightVariable reads it from the panel, because
            // the panel is what becomes ctrlRight.
            Panel pnl = new Panel();
            pnl.Size = new Size(16, 16);
            pnl.AutoSize = true;
            pnl.Tag = expr;
            pnl.Paint += this.pnl_variable_Paint;
            this.toolTip.SetToolTip(pnl, Resources.UserInput);

            TextBox txt = new TextBox();
            txt.Enabled = allowEdit;
            txt.Text = expr.Name;
            txt.Width = 150;
            txt.Location = new Point(20, 0);
            txt.SelectAll();
            txt.Tag = expr;
            txt.TextChanged += this.OnNameChanged;

            pnl.Controls.Add(txt);

            this.Controls.Add(pnl);
            if (focus) { txt.Focus(); }
            return pnl;
        }
        #region variable icon
        private void pnl_variable_Paint(object sender, PaintEventArgs e)
        {
            // Centres the icon vertically: with a 20 pixel high panel and a 16 pixel icon it is
            // drawn at y = 2.
            Control pnl = sender as Control;
            Image img = Resources.img_user_input;
            e.Graphics.DrawImage(img, 0, (pnl.Height - img.Height) / 2);
        }
        #endregion
        #region aggregate
        private Label Add(BinaryRow row, EventQuery.AggregateExpression expr)
        {
            // Gold label for the aggregate on the right side of a binary condition, tagged with a
            // Pair of row and aggregate that BinaryRow.RightAggregate reads back.
            Label lbl = new Label();
            lbl.AutoSize = true;
            lbl.Cursor = allowEdit ? Cursors.Hand : Cursors.Default;
            lbl.Text = GetText(expr);
            lbl.ForeColor = Color.Gold;
            lbl.Tag = new Pair<BinaryRow, EventQuery.AggregateExpression>(row, expr);
            lbl.Click += this.OnAggregateClicked;

            this.Controls.Add(lbl);

            return lbl;
        }
        #endregion
        private void Remove(Control ctrl)
        {
            // Every control that rows remove goes through here: the handler chosen from its Tag is
            // detached, then the control is taken out of Controls and disposed.
            this.RemoveHandler(ctrl);
            this.Controls.Remove(ctrl);
            ctrl.Dispose();
        }

        private void Remove(EventRow row)
        {
            // Only takes the row out of the list; EventRow.Dispose removes the row's controls
            // itself.
            this.eventRows.Remove(row);
        }

        private void RemoveHandler(Control ctrl)
        {
            // Picks the handler to detach from the Tag type, mirroring the tags set by the Add
            // overloads. Tags that match none of these, such as the variable panel or plain
            // labels, have nothing detached here.
            if (ctrl.Tag is Pair<EventRow, EventQuery.EventExpression>) ctrl.Click -= this.OnEventClicked;
            else if (ctrl.Tag is Pair<EventRow, EventQuery.MultiEventExpression>) ctrl.Click -= this.OnEventClicked;
            else if (ctrl.Tag is Pair<Row, EventQuery.FieldExpression>) ctrl.Click -= this.OnFieldClicked;
            else if (ctrl.Tag is Pair<BinaryRow, EventQuery.BinaryOperator>) ctrl.Click -= this.OnOperatorClicked;
            else if (ctrl.Tag is EventQuery.GroupExpression) ctrl.Click -= this.OnGroupClicked;
            else if (ctrl.Tag is Pair<BinaryRow, EventQuery.AggregateExpression>) ctrl.Click -= this.OnAggregateClicked;
            else if (ctrl.Tag is EventQuery.ValueExpression)
            {
                // A ValueExpression tag belongs either to a TextBox or to a
                // FormattedNumericUpDown, matching the two branches of Add(ValueExpression).
                if (ctrl is TextBox) ctrl.TextChanged -= this.OnTextChanged;
                else (ctrl as FormattedNumericUpDown).ValueChanged -= this.OnFloatChanged;
            }
        }
        #endregion
        #region buttons more, delete and add

        private PictureBox CreatePic(Row row, Image img, int index)
        {
            // The index stored on the image's Tag encodes both the button kind and its hover
            // state: 0/1 more, 2/3 delete, 4/5 add, 6/7 branch, with the even value gray and the
            // odd value hovered. The hover handlers switch between the two values and OnPicClicked
            // dispatches on them. The row the button belongs to is kept in the PictureBox's own
            // Tag.
            PictureBox pbMore = new PictureBox();
            pbMore.Tag = row;
            pbMore.Image = img;
            pbMore.Image.Tag = index;
            pbMore.SizeMode = PictureBoxSizeMode.AutoSize;
            pbMore.MouseEnter += this.OnPicEnter;
            pbMore.MouseLeave += this.OnPicLeave;
            pbMore.Click += this.OnPicClicked;
            this.Controls.Add(pbMore);
            return pbMore;
        }

        private void DisposePic(PictureBox pic)
        {
            pic.MouseEnter -= this.OnPicEnter;
            pic.MouseLeave -= this.OnPicLeave;
            pic.Click -= this.OnPicClicked;
            this.Controls.Remove(pic);
            pic.Dispose();
        }

        // change the picture when mouse hover over it
        private void OnPicEnter(object sender, EventArgs e)
        {
            // On hover, swaps the gray image for the coloured one and moves the image tag to the
            // odd value of its pair, for example 2 becomes 3 for delete.
            PictureBox pic = sender as PictureBox;
            switch ((int)pic.Image.Tag)
            {
                case 0:
                    pic.Image = Resources.img_more;
                    pic.Image.Tag = 1;
                    break;
                case 2:
                    pic.Image = Resources.img_delete;
                    pic.Image.Tag = 3;
                    break;
                case 4:
                    pic.Image = Resources.img_add;
                    pic.Image.Tag = 5;
                    break;
                case 6:
                    pic.Image = Resources.img_branch;
                    pic.Image.Tag = 7;
                    break;
            }
        }

        private void OnPicLeave(object sender, EventArgs e)
        {
            // Reverses OnPicEnter: the odd, hovered value goes back to the gray image and the even
            // value.
            PictureBox pic = sender as PictureBox;
            switch ((int)pic.Image.Tag)
            {
                case 1:
                    pic.Image = Resources.img_more_gray;
                    pic.Image.Tag = 0;
                    break;
                case 3:
                    pic.Image = Resources.img_delete_gray;
                    pic.Image.Tag = 2;
                    break;
                case 5:
                    pic.Image = Resources.img_add_gray;
                    pic.Image.Tag = 4;
                    break;
                case 7:
                    pic.Image = Resources.img_branch_gray;
                    pic.Image.Tag = 6;
                    break;
            }
        }

        private void OnPicClicked(object sender, EventArgs e)
        {
            // Either value of a pair triggers the same action, so a click works whether or not the
            // hover swap took place.
            PictureBox pic = sender as PictureBox;
            switch ((int)pic.Image.Tag)
            {
                case 0:
                case 1:
                    {
                        // Moves focus to the off-screen text box before the current right-hand
                        // editor is removed.
                        this.ctrlRemoveFocus.Focus();
                        BinaryRow row = pic.Tag as BinaryRow;
                        // The more button cycles the right side: field, then a value of the left
                        // field's type (0 for Float, otherwise the placeholder text), then a
                        // variable, then a field with a placeholder name. An aggregate right side
                        // matches none of these branches and stays unchanged.
                        if (row.RightField != null)
                            row.RightValue = row.LeftField.Type == EventQuery.FieldType.Float ?
                                new EventQuery.ValueExpression(0.0f) :
                                new EventQuery.ValueExpression(Resources.NewTextValue);
                        else if (row.RightValue != null)
                            row.RightVariable = new EventQuery.VariableExpression(
                                Resources.NewVariableName, row.LeftField.Type);
                        else if (row.RightVariable != null)
                            row.RightField = new EventQuery.FieldExpression(
                                row.LeftField.Type, Resources.NewFieldName);
                    }
                    break;
                case 2:
                case 3:
                    {
                        // Disposing the row also detaches it from its parent through RemoveChild.
                        Row row = pic.Tag as Row;
                        Row parent = row.Parent;
                        row.Dispose();
                        // if parent is a group with only 1 child remove the parent
                        if ((parent is GroupRow) && parent.Children.Count == 1)
                        {
                            // A group left with a single child is collapsed: the child takes the
                            // group's place in the grandparent, which also sets its Parent. For
                            // example, a group of A and B under an event row becomes just A under
                            // the event row once B is deleted.
                            parent.Parent.ReplaceChild(parent, parent.Children[0]);
                            parent.Children.Clear(); // otherwise child is disposed
                            parent.Dispose();
                        }
                    }
                    break;
                default:
                    {
                        // Values 4 to 7 (add and branch) all arrive here, and the row type in the
                        // button's Tag decides what happens.
                        EventQuery.BinaryExpression expr = new EventQuery.BinaryExpression();
                        expr.Left.FieldName = Resources.NewFieldName;
                        EventRow erow = pic.Tag as EventRow;
                        if (erow != null)
                        {
                            // top level row, so no need to create a group
                            erow.ReplaceChild(null, new BinaryRow(this, erow, expr));
                            break;
                        }
                        GroupRow grow = pic.Tag as GroupRow;
                        if (grow != null)
                        {
                            // A group's add button appends the new condition as its last child.
                            grow.Add(new BinaryRow(this, grow, expr));
                            break;
                        }
                        BinaryRow brow = pic.Tag as BinaryRow;
                        if (brow != null)
                        {
                            // The parent is read before group.Add, which overwrites brow.Parent.
                            // The clicked condition and a new one are wrapped in a new group,
                            // which then takes the condition's place; for example, an event row
                            // with condition A becomes an event row with a group of A and the new
                            // condition.
                            Row parent = brow.Parent;
                            GroupRow group = new GroupRow(this, brow.Parent, new EventQuery.GroupExpression());
                            group.Add(brow);
                            group.Add(new BinaryRow(this, group, expr));
                            parent.ReplaceChild(brow, group);
                        }
                        break;
                    }
            }
            // Every branch changes structure or controls, so all rows are laid out again.
            this.DoLayout();
        }

        private void ShowPics(Row row, bool more, bool delete, bool add)
        {
            // Makes the row's three buttons match the flags: a missing button is created and an
            // unwanted one disposed. Each Layout calls this, and each Dispose calls it with all
            // flags false to remove the buttons.
            if (!this.allowEdit) { more = false; delete = false; add = false; }
            // more
            if (row.PicMore == null && more)
            {
                row.PicMore = CreatePic(row, Resources.img_more_gray, 0);
                this.toolTip.SetToolTip(row.PicMore, Resources.QueryTooltipType);
            }
            else if (row.PicMore != null && !more)
            {
                DisposePic(row.PicMore);
                row.PicMore = null;
            }

            // delete
            if (row.PicDelete == null && delete)
            {
                row.PicDelete = CreatePic(row, Resources.img_delete_gray, 2);
                this.toolTip.SetToolTip(row.PicDelete, Resources.QueryTooltipRemove);
            }
            else if (row.PicDelete != null && !delete)
            {
                DisposePic(row.PicDelete);
                row.PicDelete = null;
            }

            // add
            if (add)
            {
                int tag;
                Image image;
                string tooltip;
                // A binary row whose parent has more than one child gets the branch image; every
                // other row gets the plain add image. Both send the click to the same place in
                // OnPicClicked, and an existing add button is reused with its image and tag
                // switched.
                if (row is BinaryRow && row.Parent.Children.Count > 1)
                {
                    tag = 6;
                    image = Resources.img_branch_gray;
                    tooltip = Resources.QueryTooltipBranch;
                }
                else
                {
                    tag = 4;
                    image = Resources.img_add_gray;
                    tooltip = Resources.QueryTooltipAdd;
                }
                if (row.PicAdd == null) row.PicAdd = CreatePic(row, image, tag);
                else { row.PicAdd.Image = image; row.PicAdd.Image.Tag = tag; }
                this.toolTip.SetToolTip(row.PicAdd, tooltip);
            }
            else if (row.PicAdd != null)
            {
                DisposePic(row.PicAdd);
                row.PicAdd = null;
            }
        }
        #endregion
        #region creation and layout event handlers

        private List<string> GetAncestorHdIds(Row row)
        {
            // Climbs Parent links up to the nearest EventRow or SubRow; event rows are roots, so
            // the loop ends there.
            while (!(row is EventRow || row is SubRow))
                row = row.Parent;

            EventRow erow = row as EventRow;
            // The field menu is built from the events selected on the event row; for a SubRow this
            // returns null.
            if (erow != null) return erow.GetSelectedHdIds(this.reader.ServerHost);
            return null;
        }

        private void OnTreeCheckedChanged()
        {
            // Ignored when no picker has been opened yet, and while OnEventClicked is syncing the
            // tree.
            if (this.ctrlActive == null) return;
            if (this.ignoreTree) return;
            EventRow row = null;
            EventQuery.EventExpression expr = null;
            EventQuery.MultiEventExpression mexpr = null;

            Pair<EventRow, EventQuery.EventExpression> ee = this.ctrlActive.Tag as Pair<EventRow, EventQuery.EventExpression>;
            Pair<EventRow, EventQuery.MultiEventExpression> mm = this.ctrlActive.Tag as Pair<EventRow, EventQuery.MultiEventExpression>;
            if (ee != null) { row = ee.Item1; expr = ee.Item2; }
            else if (mm != null) { row = mm.Item1; mexpr = mm.Item2; }

            // Zero or one checked signal gives a single EventExpression, with the placeholder name
            // when nothing is checked; more than one gives a MultiEventExpression. The existing
            // expression is reused when it has the right kind and is replaced otherwise.
            string[] ids = this.tree.GetCheckedSignalIds();
            if (ids.Length <= 1)
            {
                if (expr == null) expr = new EventQuery.EventExpression();
                expr.SetHdId(ids.Length == 0 ? Resources.NewEventName : ids[0]);
                this.ctrlActive.Text = this.GetText(expr);
                // The Tag is replaced even when the expression kind stays the same, because
                // EventRow.CreateQuery and GetSelectedHdIds read the selection from the label's
                // Tag.
                this.ctrlActive.Tag = new Pair<EventRow, EventQuery.EventExpression>(row, expr);
            }
            else
            {
                if (mexpr == null) mexpr = new EventQuery.MultiEventExpression();
                mexpr.SetHdIds(ids);
                this.ctrlActive.Text = this.GetText(mexpr);
                this.ctrlActive.Tag = new Pair<EventRow, EventQuery.MultiEventExpression>(row, mexpr);
            }
            this.DoLayout();
        }

        private void OnMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items filled by OnFieldClicked carry a FieldExpression; items filled by
            // OnOperatorClicked carry a BinaryOperator.
            EventQuery.FieldExpression fex = e.ClickedItem.Tag as EventQuery.FieldExpression;
            if (fex != null)
            {
                // SetField goes through BinaryRow.LeftField or RightField, which can reset the
                // operator and the value editor when the field type changes; the label text is set
                // here because those setters leave it alone.
                var p = this.ctrlActive.Tag as Pair<Row, EventQuery.FieldExpression>;
                BinaryRow row = p.Item1 as BinaryRow;
                if (row != null) row.SetField(this.ctrlActive, fex);
                this.ctrlActive.Text = fex.FieldName;
                p.Item2 = fex;
            }
            else
            {
                // The Operator setter swaps the control when the new operator needs a label
                // instead of a picture, or the other way round.
                EventQuery.BinaryOperator op = e.ClickedItem.Tag as EventQuery.BinaryOperator;
                if (op != null)
                {
                    var p = this.ctrlActive.Tag as Pair<BinaryRow, EventQuery.BinaryOperator>;
                    p.Item1.Operator = op;
                }
            }
            this.stripMenu.Hide();
            this.DoLayout();
        }
        #endregion
        #region activators

        private void OnEventClicked(object sender, EventArgs e)
        {
            if (!this.allowEdit)
                return;

            // Marks the clicked label as the target for OnTreeCheckedChanged before the tree is
            // shown.
            this.ctrlActive = sender as Label;
            // The tree is cleared and re-checked to show the label's current ids; ignoreTree keeps
            // these programmatic checks from being written back.
            this.ignoreTree = true;
            this.tree.UncheckAll();
            Pair<EventRow, EventQuery.EventExpression> ee = this.ctrlActive.Tag as Pair<EventRow, EventQuery.EventExpression>;
            Pair<EventRow, EventQuery.MultiEventExpression> mm = this.ctrlActive.Tag as Pair<EventRow, EventQuery.MultiEventExpression>;

            if (ee != null)
                this.tree.CheckSignalIds(new string[] { ee.Item2.GetHdId(this.reader.ServerHost) });
            if (mm != null)
                this.tree.CheckSignalIds(mm.Item2.GetHdIds(this.reader.ServerHost));

            this.ignoreTree = false;
            // Shows the dropdown at the mouse position, converted into this control's coordinates.
            this.stripTree.Show(this, this.PointToClient(Cursor.Position));
        }

        private void OnFieldClicked(object sender, EventArgs e)
        {
            if (!this.allowEdit)
                return;

            this.ctrlActive = sender as Label;
            // The field menu offers only fields present on every selected event: it starts with
            // the first id's fields and drops those missing from each later id's list. For
            // example, fields x, y, z and y, z, w leave y and z. Contains depends on how
            // FieldExpression defines equality.
            var p = this.ctrlActive.Tag as Pair<Row, EventQuery.FieldExpression>;
            List<string> hdIds = this.GetAncestorHdIds(p.Item1);
            List<EventQuery.FieldExpression> fields = null;
            List<EventQuery.FieldExpression> temp;
            // With no selected ids, or no shared fields, no menu is shown and the click does
            // nothing.
            if (hdIds.Count > 0)
            {
                fields = this.reader.EventManager.GetQueryFields(hdIds[0]);
                for (int i = 1; i < hdIds.Count; i++)
                {
                    temp = this.reader.EventManager.GetQueryFields(hdIds[i]);
                    for (int j = fields.Count - 1; j >= 0; j--)
                        if (!temp.Contains(fields[j])) fields.RemoveAt(j);
                }
            }

            if (fields != null && fields.Count > 0)
            {
                this.stripMenu.Items.Clear();
                // Fields are sorted by type first, then by name.
                fields.Sort((f1, f2) => { int i = f1.Type.CompareTo(f2.Type); return i == 0 ? f1.FieldName.CompareTo(f2.FieldName) : i; });
                foreach (EventQuery.FieldExpression fld in fields)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(fld.FieldName,
                        fld.Type == EventQuery.FieldType.Float ?
                            Resources.img_field_float :
                            Resources.img_field_text);
                    this.stripMenu.Items.Add(item);
                    item.Tag = fld;
                }
                this.stripMenu.Show(this, this.PointToClient(Cursor.Position));
            }
        }

        private void OnGroupClicked(object sender, EventArgs e)
        {
            if (!this.allowEdit)
                return;

            // A group has only two states, so a click toggles And and Or in the expression itself
            // without opening a menu.
            Label lbl = sender as Label;
            EventQuery.GroupExpression expr = lbl.Tag as EventQuery.GroupExpression;
            if (expr.Type == EventQuery.GroupType.And)
            {
                expr.Type = EventQuery.GroupType.Or;
                lbl.Text = Resources.QueryTextOr;
            }
            else
            {
                expr.Type = EventQuery.GroupType.And;
                lbl.Text = Resources.QueryTextAnd;
            }
            this.DoLayout();

        }
        #endregion
        #region operators

        private void OnOperatorClicked(object sender, EventArgs e)
        {
            if (!this.allowEdit)
                return;

            this.ctrlActive = sender as Control;
            // Offers only the operators supported for the left field's type and by the reader's
            // features; each item's Tag is a new BinaryOperator, which OnMenuItemClicked hands to
            // BinaryRow.Operator.
            IEnumerable<EventQuery.OperatorType> types =
                (this.ctrlActive.Tag as Pair<BinaryRow, EventQuery.BinaryOperator>).Item1.LeftField.Type == EventQuery.FieldType.Float ?
                    EventQuery.BinaryOperator.GetSupportedFloatTypes(this.reader.GetSupportedReaderFeatures()) :
                    EventQuery.BinaryOperator.GetSupportedTextTypes(this.reader.GetSupportedReaderFeatures());

            this.stripMenu.Items.Clear();
            foreach (EventQuery.OperatorType type in types)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(GetText(type), GetImage(type));
                item.Tag = new EventQuery.BinaryOperator(type);
                this.stripMenu.Items.Add(item);
            }

            this.stripMenu.Show(this, this.PointToClient(Cursor.Position));
        }
        #endregion
        #region aggregate expression

        private
        void OnAggregateClicked(object sender, EventArgs e)
        {
            if (!this.allowEdit) return;
        }
        #endregion
        #region values

        private void OnNameChanged(object sender, EventArgs e)
        {
            // The text box writes the variable name straight into its VariableExpression.
            TextBox txt = sender as TextBox;
            (txt.Tag as EventQuery.VariableExpression).Name = txt.Text;
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // Each keystroke is written straight into the ValueExpression, so GetQueries always
            // sees the current text.
            TextBox txt = sender as TextBox;
            (txt.Tag as EventQuery.ValueExpression).Text = txt.Text;
        }

        private void OnFloatChanged(object sender, EventArgs e)
        {
            // The decimal from the editor is converted back to float and stored in the expression.
            FormattedNumericUpDown nmr = sender as FormattedNumericUpDown;
            (nmr.Tag as EventQuery.ValueExpression).Float = (float)nmr.Value;
        }
        #endregion
        #region drawing and layout

        private void DoLayout()
        {
            // Layout runs only when rows exist; PerformLayout and Invalidate run in any case, so
            // the painted lines are refreshed after the last row is removed.
            if (this.eventRows.Count > 0)
            {
                this.SuspendLayout();
                // Starts 25 pixels in, leaving room for the connector lines, and 5 pixels down,
                // both shifted by the scroll offsets so rows keep their place while scrolled.
                Point point = new Point(25 - this.HorizontalScroll.Value, 5 - this.VerticalScroll.Value);
                foreach (EventRow row in this.eventRows)
                    point.Y = row.Layout(point) + row.Height / 2;
                this.ResumeLayout();
            }
            this.PerformLayout();
            this.Invalidate(false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Dotted lines are drawn before the base paint; each row draws its own stub and the
            // lines to its children.
            using (Pen pen = new Pen(this.ForeColor))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                foreach (EventRow row in this.eventRows)
                    row.LinePaint(e.Graphics, pen);
                if (this.eventRows.Count > 0)
                {
                    // The vertical line across all event rows runs from the top edge of the first
                    // row (its LinePoint raised by half a row height) to the LinePoint of the last
                    // row.
                    Point top = this.eventRows[0].LinePoint;
                    top.Y -= this.eventRows[0].Height / 2;
                    e.Graphics.DrawLine(pen, top, this.eventRows[this.eventRows.Count - 1].LinePoint);
                }
            }
            base.OnPaint(e);
        }
        #endregion
        #region component designer

        protected override void Dispose(bool disposing)
        {
            // components holds the toolTip created in InitializeComponent.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlEventQuery));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 1000;
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 500;
            // 
            // ControlEventQuery
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Name = "ControlEventQuery";
            this.ResumeLayout(false);
        }
        #endregion
        #region nested classes

        private class Pair<T1, T2>
        {
            /// <summary>
            /// The fields are public and mutable, and the Pair is a reference type, so handlers
            /// change Item2 in place and every holder of the same Tag sees the change. The generic
            /// type arguments also act as markers that tell tagged controls apart.
            /// </summary>
            public T1 Item1;
            public T2 Item2;

            public Pair(T1 item1, T2 item2)
            {
                this.Item1 = item1;
                this.Item2 = item2;
            }
        }

        private abstract class Row
        {
            /// <summary>
            /// Space is the gap in pixels between controls and above and below each row's content;
            /// Indent is how far children sit to the right of their parent.
            /// </summary>
            public const int Space = 5;
            public const int Indent = 25;
            /// <summary>
            /// Shared empty list that leaf rows return as Children.
            /// </summary>
            private static Row[] NoChildren = new Row[] { };

            public Row Parent;
            public ControlEventQuery Owner;
            public PictureBox PicMore, PicDelete, PicAdd;

            public Row(ControlEventQuery owner, Row parent)
            {
                // Each row stores its owner and its parent; the parent is null only for an
                // EventRow.
                this.Owner = owner;
                this.Parent = parent;
                this.PicMore = this.PicDelete = this.PicAdd = null;
            }

            abstract public void Dispose();
            abstract public int Layout(Point location);

            virtual public IList<Row> Children
            {
                get { return Row.NoChildren; }
            }
            virtual public void RemoveChild(Row row) { /* no children */ }
            virtual public void ReplaceChild(Row rOld, Row rNew) { /* no children */ }

            abstract protected Point Location
            { get; }

            public int Height
            {
                // For example, a font 15 pixels high gives a row height of 15 + 2 * 5 = 25.
                get { return (int)Owner.Font.GetHeight() + 2 * Row.Space; }
            }

            public Point LinePoint
            {
                // Connector point half an indent to the left of the row's top left corner, at half
                // its height: a Location of (50, 100) with height 25 gives (38, 112).
                get { return new Point(this.Location.X - Indent / 2, this.Location.Y + Height / 2); }
            }

            public Point LayoutPic(PictureBox pic, Point location)
            {
                // A missing button takes no space: the point is returned unchanged, and otherwise
                // moved right by the button's width plus 2 pixels.
                if (pic == null) return location;
                pic.Location = location;
                return Point.Add(location, new Size(pic.Width + 2, 0));
            }

            public void LayoutPics(Point location)
            {
                // Buttons are centred vertically using the add image's height for all of them,
                // then placed in the order delete, more, add.
                location.Y += (this.Height - Resources.img_add.Height) / 2;
                location = this.LayoutPic(this.PicDelete, location);
                location = this.LayoutPic(this.PicMore, location);
                this.LayoutPic(this.PicAdd, location);
            }

            public void LinePaint(Graphics gfx, Pen pen)
            {
                Point pt = this.LinePoint;
                // The horizontal stub runs from just right of LinePoint to the row's own left
                // edge, since LinePoint.X plus Indent / 2 equals Location.X.
                gfx.DrawLine(pen, new Point(pt.X + 1, pt.Y), new Point(pt.X + Indent / 2, pt.Y));
                if (this.Children.Count > 0)
                {
                    // The vertical line runs from the top edge of the first child to the connector
                    // point of the last child, then each child paints its own lines.
                    pt = this.Children[0].LinePoint;
                    pt.Y -= this.Children[0].Height / 2;
                    gfx.DrawLine(pen, pt, this.Children[this.Children.Count - 1].LinePoint);
                }
                foreach (var child in this.Children)
                    child.LinePaint(gfx, pen);
            }
        }

        /// <summary>
        /// Root of one query, shown as select, event and where followed by at most one condition
        /// row, either a BinaryRow or a GroupRow. Its Parent is always null.
        /// </summary>
        private class EventRow : Row
        {
            private Row child;
            private Label lblSelect, lblEvent, lblWhere;

            public EventRow(ControlEventQuery owner, EventQuery query)
                : base(owner, null)
            {
                this.lblSelect = owner.Add(Resources.QueryTextSelect);
                this.lblWhere = owner.Add(Resources.QueryWhere);
                // A non-null Events list selects the multi-event label; otherwise the single Event
                // is shown.
                if (query.Events == null)
                    this.lblEvent = owner.Add(this, query.Event);
                else
                    this.lblEvent = owner.Add(this, query.Events);

                this.child = null;
                // Only binary and group expressions become a child row; with any other expression
                // the row has no condition and the where label is hidden.
                var expr = query.Expression as EventQuery.BinaryExpression;
                if (expr != null) this.child = new BinaryRow(owner, this, expr);
                else
                {
                    var group = query.Expression as EventQuery.GroupExpression;
                    if (group != null)
                        this.child = new GroupRow(owner, this, group);
                }
            }

            public EventQuery CreateQuery()
            {
                EventQuery query = new EventQuery();
                var ee = this.lblEvent.Tag as Pair<EventRow, EventQuery.EventExpression>;
                var mm = this.lblEvent.Tag as Pair<EventRow, EventQuery.MultiEventExpression>;
                // Event is never null in the result: when the label holds a multi-event selection,
                // an empty EventExpression is used. Without a child row, Expression keeps whatever
                // a new EventQuery starts with.
                query.Event = ee == null ? new EventQuery.EventExpression() : ee.Item2;
                query.Events = (mm != null) ? mm.Item2 : null;
                BinaryRow brow = this.child as BinaryRow;
                if (brow != null)
                {
                    query.Expression = brow.CreateQuery();
                }
                else
                {
                    GroupRow grow = this.child as GroupRow;
                    if (grow != null)
                    {
                        query.Expression = grow.CreateQuery();
                    }
                }
                return query;
            }

            public override void Dispose()
            {
                // The child goes first; its Dispose calls RemoveChild on this row. Then the row
                // leaves the owner's list and its labels and buttons are removed.
                if (this.child != null) this.child.Dispose();
                this.Owner.Remove(this);
                this.Owner.Remove(this.lblEvent);
                this.Owner.Remove(this.lblSelect);
                this.Owner.Remove(this.lblWhere);
                this.Owner.ShowPics(this, false, false, false);
            }

            public List<string> GetSelectedHdIds(string serverHost)
            {
                var ee = this.lblEvent.Tag as Pair<EventRow, EventQuery.EventExpression>;
                if (ee != null)
                {
                    List<string> ids = new List<string>();
                    EventQuery.EventExpression expr = ee.Item2;
                    // A single event without store name, such as the placeholder of a new query,
                    // gives an empty list, so OnFieldClicked shows no field menu.
                    if (!String.IsNullOrEmpty(expr.StoreName))
                        ids.Add(expr.GetHdId(serverHost));
                    return ids;
                }

                var mm = this.lblEvent.Tag as Pair<EventRow, EventQuery.MultiEventExpression>;
                if (mm != null) return mm.Item2.GetHdIds(serverHost);

                return new List<string>();
            }

            public override IList<Row> Children
            {
                get
                {
                    // A new one-item array is returned on each call; changing it does not change
                    // the child.
                    if (this.child == null) return base.Children;
                    return new Row[] { this.child };
                }
            }
            public override void RemoveChild(Row row)
            {
                if (row == null) return;
                // Only the current child is detached; any other row is ignored.
                if (this.child == row)
                {
                    this.child.Parent = null;
                    this.child = null;
                }
            }
            public override void ReplaceChild(Row rOld, Row rNew)
            {
                // Replaces only when the current child matches rOld, so passing null attaches a
                // condition to a row that has none, as the add button does.
                if (this.child != rOld) return;
                this.child = rNew;
                rNew.Parent = this;
            }

            protected override System.Drawing.Point Location
            {
                // Works backwards from the select label's centred position to the top of the row
                // band, the inverse of the centring done in Layout.
                get { return Point.Add(this.lblSelect.Location, new Size(0, (this.lblSelect.Height - this.Height) / 2)); }
            }

            // called when the event is added and also if the child changes due to a swap, a child is added, or removed
            public override int Layout(Point location)
            {
                // Labels go left to right with Space between them, each centred vertically within
                // Height.
                this.lblSelect.Location = new Point(location.X, location.Y + (this.Height - this.lblSelect.Height) / 2);
                this.lblEvent.Location = new Point(this.lblSelect.Right + Row.Space, location.Y + (this.Height - this.lblEvent.Height) / 2);
                this.lblWhere.Location = new Point(this.lblEvent.Right + Row.Space, location.Y + (this.Height - this.lblWhere.Height) / 2);
                this.lblWhere.Visible = this.child != null;
                // An event row always gets a delete button, and gets an add button only while it
                // has no condition.
                this.Owner.ShowPics(this, false, true, this.child == null);
                // Buttons follow the event label when there is no condition and the where label
                // otherwise.
                this.LayoutPics(new Point((this.child == null ? this.lblEvent.Right : this.lblWhere.Right) + Row.Space, location.Y));
                // The condition starts one indent to the right of select, on the next line; its
                // Layout returns the bottom of the whole subtree.
                return this.child == null ? location.Y + this.Height : this.child.Layout(new Point(this.lblSelect.Left + Indent, location.Y + this.Height));
            }
        }

        /// <summary>
        /// An And or Or label followed by its child rows, one indent further right, in list order.
        /// </summary>
        private class GroupRow : Row
        {
            private Label lblGroup;
            private List<Row> children;

            public GroupRow(ControlEventQuery owner, Row parent, EventQuery.GroupExpression expression)
                : base(owner, parent)
            {
                this.lblGroup = owner.Add(expression);
                this.children = new List<Row>();

                // Only binary and group sub-expressions become rows; any other kind of
                // sub-expression is skipped.
                foreach (EventQuery.GroupableExpression child in expression.Expressions)
                {
                    EventQuery.BinaryExpression be = child as EventQuery.BinaryExpression;
                    if (be != null)
                        this.Add(new BinaryRow(owner, this, be));
                    else
                    {
                        EventQuery.GroupExpression ge = child as EventQuery.GroupExpression;
                        if (ge != null)
                            this.Add(new GroupRow(owner, this, ge));
                    }
                }
            }

            public EventQuery.GroupExpression CreateQuery()
            {
                EventQuery.GroupExpression expr = new EventQuery.GroupExpression();
                // The group type is read from the label's Tag, which OnGroupClicked changes;
                // children are rebuilt recursively in display order.
                expr.Type = (this.lblGroup.Tag as EventQuery.GroupExpression).Type;
                foreach (Row row in this.children)
                {
                    GroupRow row2 = row as GroupRow;
                    if (row2 != null)
                        expr.Expressions.Add(row2.CreateQuery());
                    else
                    {
                        BinaryRow row3 = row as BinaryRow;
                        if (row3 != null)
                            expr.Expressions.Add(row3.CreateQuery());
                    }
                }
                return expr;
            }

            public override void Dispose()
            {
                // Runs backwards because each child's Dispose removes it from this list through
                // RemoveChild.
                for (int i = this.children.Count - 1; i >= 0; i--) this.children[i].Dispose();
                this.Parent.RemoveChild(this);
                this.Owner.Remove(this.lblGroup);
                this.Owner.ShowPics(this, false, false, false);
            }

            public void Add(Row child)
            {
                // Sets the new parent but does not take the child out of its old parent;
                // OnPicClicked handles that with ReplaceChild right after.
                child.Parent = this;
                this.children.Add(child);
            }

            public override IList<Row> Children
            {
                get { return this.children; }
            }
            public override void RemoveChild(Row row)
            {
                // Parent is cleared only when the row was actually in the list.
                if (this.children.Remove(row)) row.Parent = null;
            }
            public override void ReplaceChild(Row rOld, Row rNew)
            {
                // The replacement keeps the old position: replacing B in A, B, C inserts G at 1 to
                // give A, G, B, C and then removes index 2, leaving A, G, C. rNew's Parent is set
                // even when rOld is not found.
                int i = this.children.IndexOf(rOld);
                if (i >= 0)
                {
                    this.children.Insert(i, rNew);
                    this.children.RemoveAt(i + 1);
                }
                rNew.Parent = this;
            }

            public override int Layout(Point location)
            {
                this.lblGroup.Location = new Point(location.X, location.Y + (this.Height - this.lblGroup.Height) / 2);
                // A delete button only appears on groups nested in another group; a group directly
                // under an event row goes away when deletes collapse it to one child. Groups
                // always get an add button.
                this.Owner.ShowPics(this, false, this.Parent is GroupRow, true);
                this.LayoutPics(new Point(this.lblGroup.Right + Row.Space, location.Y));
                // Children start one indent to the right on the next line, and each child's Layout
                // returns where the next one starts.
                location.X += Row.Indent;
                location.Y += this.Height;
                foreach (Row row in this.children)
                    location.Y = row.Layout(location);
                return location.Y;
            }

            protected override System.Drawing.Point Location
            {
                get { return Point.Add(this.lblGroup.Location, new Size(0, (this.lblGroup.Height - this.Height) / 2)); }
            }

        }

        /// <summary>
        /// One condition: a field label, an operator control and a right-hand side that is a value,
        /// variable, field or aggregate. Which kind is present is read back from ctrlRight's Tag.
        /// </summary>
        private class BinaryRow : Row
        {
            private Label lblLeft;
            private SubRow childRight;
            private Control ctrlRight, ctrlOperator;

            public BinaryRow(ControlEventQuery owner, Row parent, EventQuery.BinaryExpression expression)
                : base(owner, parent)
            {
                this.lblLeft = owner.Add(this, expression.Left);
                this.ctrlOperator = owner.Add(this, expression.Operator);

                // right hand
                var val = expression.Right as EventQuery.ValueExpression;
                // The right side's kind is tested in the order value, variable, field; anything
                // else is treated as an aggregate.
                if (val != null)
                {
                    this.ctrlRight = owner.Add(val);
                    this.childRight = null;
                    return;
                }
                var qvar = expression.Right as EventQuery.VariableExpression;
                if (qvar != null)
                {
                    this.ctrlRight = owner.Add(qvar);
                    this.childRight = null;
                    return;
                }
                var fld = expression.Right as EventQuery.FieldExpression;
                if (fld != null)
                {
                    this.ctrlRight = owner.Add(this, fld);
                    this.childRight = null;
                    return;
                }
                var agg = expression.Right as EventQuery.AggregateExpression;
                this.ctrlRight = owner.Add(this, agg);
                this.childRight = new SubRow(owner, this, agg.Expression);
            }

            public EventQuery.BinaryExpression CreateQuery()
            {
                EventQuery.BinaryExpression expr = new EventQuery.BinaryExpression();
                // Reuses the expression instances from the control tags. The first non-null
                // right-hand kind wins, tested in the order field, value, variable, aggregate.
                expr.Left = this.LeftField;
                expr.Operator = this.Operator;
                if (this.RightField != null) expr.Right = this.RightField;
                else if (this.RightValue != null) expr.Right = this.RightValue;
                else if (this.RightVariable != null) expr.Right = this.RightVariable;
                else if (this.RightAggregate != null) expr.Right = this.RightAggregate;
                return expr;
            }

            public override void Dispose()
            {
                // Detaches from the parent first, then removes the three controls and the buttons.
                if (this.childRight != null) this.childRight.Dispose();
                this.Parent.RemoveChild(this);
                this.Owner.Remove(this.lblLeft);
                this.Owner.Remove(this.ctrlRight);
                this.Owner.Remove(this.ctrlOperator);
                this.Owner.ShowPics(this, false, false, false);
            }

            public static bool IsOperatorValid(EventQuery.FieldType fieldType, EventQuery.BinaryOperator op)
            {
                // Checks against the operators allowed with every reader feature, not just the
                // current reader's; field types other than Float and Text are never valid.
                if (fieldType == EventQuery.FieldType.Float)
                    return EventQuery.BinaryOperator.GetSupportedFloatTypes(ReaderFeature.All).Contains(op.Type);
                if (fieldType == EventQuery.FieldType.Text)
                    return EventQuery.BinaryOperator.GetSupportedTextTypes(ReaderFeature.All).Contains(op.Type);
                return false;
            }

            public void SetField(Control ctrl, EventQuery.FieldExpression expr)
            {
                // Decides left or right by the control's identity; a control that is neither side
                // changes nothing.
                if (ctrl == this.lblLeft) this.LeftField = expr;
                else if (ctrl == this.ctrlRight) this.RightField = expr;
            }

            public EventQuery.FieldExpression LeftField
            {
                get
                {
                    // Null when the left label has no field pair tag.
                    var p = this.lblLeft.Tag as Pair<Row, EventQuery.FieldExpression>;
                    return p == null ? null : p.Item2;
                }
                set
                {
                    var p = this.lblLeft.Tag as Pair<Row, EventQuery.FieldExpression>; // must exist
                    // Extra work is needed only when the type changes: an operator that doesn't
                    // fit the new type is reset to Eq, and a value editor is replaced with an
                    // empty text or 0 value. Variable and field right sides are kept.
                    if (value.Type != p.Item2.Type)
                    {
                        var tag = this.ctrlOperator.Tag as Pair<BinaryRow, EventQuery.BinaryOperator>;
                        if (!IsOperatorValid(value.Type, tag.Item2))
                            this.Operator = new EventQuery.BinaryOperator(EventQuery.OperatorType.Eq);
                        if (this.RightValue != null)
                        {
                            this.Owner.Remove(this.ctrlRight);
                            this.ctrlRight = this.Owner.Add(value.Type == EventQuery.FieldType.Text ?
                                new EventQuery.ValueExpression(string.Empty) :
                                new EventQuery.ValueExpression(0.0f));
                        }
                    }
                    // Item2 is replaced in place, so CreateQuery and the label's Pair see the new
                    // field; the label text is updated by OnMenuItemClicked.
                    p.Item2 = value;
                    this.ctrlRight.Focus();
                }
            }

            public EventQuery.BinaryOperator Operator
            {
                get
                {
                    var tag = this.ctrlOperator.Tag as Pair<BinaryRow, EventQuery.BinaryOperator>;
                    return tag.Item2;
                }
                set
                {
                    // Compares the display kinds of the current and new operator. If they differ,
                    // a new control of the other kind with its own tag and Click handler replaces
                    // the old one; if not, only the text or image and the tag's Item2 change.
                    var tag = this.Operator;
                    if (EventQuery.BinaryOperator.DisplayAsText(value.Type) !=
                        EventQuery.BinaryOperator.DisplayAsText(tag.Type))
                    {
                        this.Owner.Remove(this.ctrlOperator);
                        this.ctrlOperator = this.Owner.Add(this, value);
                    }
                    else
                    {
                        if (EventQuery.BinaryOperator.DisplayAsText(value.Type))
                            this.ctrlOperator.Text = GetText(value.Type);
                        else
                            (this.ctrlOperator as PictureBox).Image = GetImage(value.Type);
                        (this.ctrlOperator.Tag as Pair<BinaryRow, EventQuery.BinaryOperator>).Item2 = value;
                    }
                }
            }

            public EventQuery.ValueExpression RightValue
            {
                get { return this.ctrlRight.Tag as EventQuery.ValueExpression; }
                set
                {
                    // Each right-hand setter clears childRight, removes the current editor and
                    // adds a new, focused one.
                    this.childRight = null;
                    this.Owner.Remove(this.ctrlRight);
                    this.ctrlRight = this.Owner.Add(value, true);
                }
            }

            public EventQuery.VariableExpression RightVariable
            {
                get { return this.ctrlRight.Tag as EventQuery.VariableExpression; }
                set
                {
                    this.childRight = null;
                    this.Owner.Remove(this.ctrlRight);
                    this.ctrlRight = this.Owner.Add(value, true);
                }
            }

            public EventQuery.FieldExpression RightField
            {
                get
                {
                    var p = this.ctrlRight.Tag as Pair<Row, EventQuery.FieldExpression>;
                    return p == null ? null : p.Item2;
                }
                set
                {
                    this.childRight = null;
                    this.Owner.Remove(this.ctrlRight);
                    this.ctrlRight = this.Owner.Add(this, value);
                }
            }

            public EventQuery.AggregateExpression RightAggregate
            {
                get
                {
                    var p = this.ctrlRight.Tag as Pair<BinaryRow, EventQuery.AggregateExpression>;
                    return p == null ? null : p.Item2;
                }
                set
                {
                }
            }

            public override IList<Row> Children
            {
                get
                {
                    if (this.childRight == null) return base.Children;
                    return new Row[] { this.childRight };
                }
            }

            protected override System.Drawing.Point Location
            {
                get { return Point.Add(this.lblLeft.Location, new Size(0, (this.lblLeft.Height - this.Height) / 2)); }
            }

            // called when the event is added and also if the child changes due to a swap, a child is added, or removed
            public override int Layout(Point location)
            {
                this.lblLeft.Location = new Point(location.X, location.Y + (this.Height - this.lblLeft.Height) / 2);
                this.ctrlOperator.Location = new Point(this.lblLeft.Right + Row.Space, location.Y + (this.Height - this.ctrlOperator.Height) / 2);
                this.ctrlRight.Location = new Point(this.ctrlOperator.Right + Row.Space, location.Y + (this.Height - this.ctrlRight.Height) / 2);
                this.Owner.ShowPics(this, true, true, true);
                this.LayoutPics(new Point(this.ctrlRight.Right + Row.Space, location.Y));
                if (this.childRight == null)
                {
                    // A binary row reserves Space extra pixels below itself, so consecutive
                    // conditions sit 5 pixels further apart than event and group rows.
                    return location.Y + this.Height + Row.Space;
                }
                // The right child would start below the middle of the right-hand control.
                return this.childRight.Layout(new Point((this.ctrlRight.Left + this.ctrlRight.Right) / 2, location.Y + this.Height + Row.Space));
            }
        }

        /// <summary>
        /// Is to indent the sub expressions
        /// </summary>
        private class SubRow : Row
        {
            public SubRow(ControlEventQuery ctrl, Row parent, EventQuery.SubExpression expression)
                : base(ctrl, parent)
            {
                throw new NotSupportedException();
            }

            public override void Dispose() { throw new NotSupportedException(); }

            public override int Layout(Point location) { throw new NotSupportedException(); }

            protected override System.Drawing.Point Location { get { throw new NotSupportedException(); } }
        }
        #endregion
    }
}
