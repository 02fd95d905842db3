/*
 * Lets the user edit the reader's multi-event queries: a tree on the left holds queries and
 * folders, and the right side shows the statements and time range of the selected query. The
 * constructor swaps the designer's placeholder panels for the real tree and query controls. Edits
 * live only in the controls until they are written back to the previously selected query, which
 * happens on each selection change and once more in GetQueries. SetRange and GetRange convert
 * between a QueryRange and the range controls in both directions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;


using qualelia.HD.Common;
using qualelia.HD.Client.Interfaces;
using qualelia.View.EventTable.Properties;



namespace qualelia.View.EventTable
{
    /// <summary>
    /// Form to configure a list of <see cref="MultiEventQuery"/>s.
    /// </summary>
    public partial class FormQueryConfig : Form
    {
        private IHdReader reader;
        /// <summary>
        /// The query whose statements and range are shown in the controls right now, or null when
        /// nothing is selected; it receives the edits when the selection moves away or GetQueries
        /// is called.
        /// </summary>
        private MultiEventQuery prevMeq;
        private ControlQueryTree ctrlTree;
        private ControlEventQuery ctrlQuery;

        /// <summary>
        /// Create a <see cref="FormQueryConfig"/> that manipulates the <see cref="MultiEventQuery"/>s 
        /// of the specified reader.
        /// </summary>
        /// <param name="reader">The <see cref="IHdReader"/> that will be used for the queries.</param>
        public FormQueryConfig(IHdReader reader)
        {
            InitializeComponent();

            Icon = Icon.FromHandle(Resources.img_wrench.GetHicon());

            // The pickers show the current culture's short date followed by its long time, so
            // seconds are visible and editable.
            var format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
            dtFrom.CustomFormat = format;
            dtTo.CustomFormat = format;

            prevMeq = null;
            this.reader = reader;

            // The placeholder panel only reserves space: copying its Bounds and Anchor before
            // removing it keeps the designer layout and resize behaviour for the real control.
            ctrlQuery = new ControlEventQuery(reader, true);
            ctrlQuery.Bounds = pnlQuery.Bounds;
            ctrlQuery.Anchor = pnlQuery.Anchor;
            pnlQuery.Parent.Controls.Add(ctrlQuery);
            pnlQuery.Parent.Controls.Remove(pnlQuery);

            ctrlTree = new ControlQueryTree();
            ctrlTree.Bounds = pnlTree.Bounds;
            ctrlTree.Anchor = pnlTree.Anchor;
            pnlTree.Parent.Controls.Add(ctrlTree);
            pnlTree.Parent.Controls.Remove(pnlTree);
            ctrlTree.AllowDrop = true;
            ctrlTree.MultiSelect = true;

            //set the configuration
            ctrlTree.SetQueries(reader.EventManager.GetQueries(), true);

            Disposed += OnDisposed;
            ctrlTree.SelectionChanged += OnTreeSelectionChanged;

            // Picker values can only be set once a handle exists, so SetRange is repeated when
            // each picker gets one; this can run twice, once per picker.
            dtFrom.HandleCreated += OnDatePickerCreated;
            dtTo.HandleCreated += OnDatePickerCreated;

        }

        private void OnDatePickerCreated(object sender, EventArgs e)
        {
            // BeginInvoke defers the call until handle creation has finished and reapplies the
            // selected query's stored range.
            if (prevMeq != null)
            {
                //if the date picker is not yet visible, the max/min date cannot be set yet
                BeginInvoke(new Action<QueryRange>(SetRange), prevMeq.Range);
            }
        }


        /// <summary>
        /// Configure the range part of the form.
        /// </summary>
        /// <param name="qRange">The <see cref="QueryRange"/> specifying how the form should be configured.</param>
        public void SetRange(QueryRange qRange)
        {
            radioFrom.Checked = qRange.FromTo;
            radioInfinite.Checked = qRange.Infinite;
            // A valid Range means "last N units" and an invalid one means "variable"; with FromTo
            // or Infinite set, neither of these two is checked.
            radioLast.Checked = !qRange.Infinite && !qRange.FromTo && qRange.Range.IsValid();
            radioVariable.Checked = !qRange.Infinite && !qRange.FromTo && !qRange.Range.IsValid();

            var newRange = qRange.Range;
            if (!newRange.IsValid())
            {
                // An invalid range is shown with start and stop swapped; GetRange swaps it back
                // for "variable", so the range round-trips through the pickers.
                newRange = new TimeRangeUtc(newRange.StopTicks, newRange.StartTicks, true);
            }

            if (dtFrom.IsHandleCreated)
            {
                //otherwise it throws an exception.
                dtFrom.Value = new DateTime(Math.Min(dtFrom.MaxDate.Ticks, Math.Max(dtFrom.MinDate.Ticks, newRange.StartTime.Ticks)), DateTimeKind.Local);
         }
            if (dtTo.IsHandleCreated)
            {
                //otherwise it throws an exception.
                dtTo.Value = new DateTime(Math.Min(dtTo.MaxDate.Ticks, Math.Max(dtTo.MinDate.Ticks, newRange.StopTime.Ticks)), DateTimeKind.Local);
            }
            // This default is kept only if the unit matches none of the five branches below.
            double val = 14;  //two weeks

            if (qRange.Unit == QueryRange.RangeUnit.Minutes)
            {
                val = qRange.Span.TotalMinutes;
            }
            else if (qRange.Unit == QueryRange.RangeUnit.Hours)
            {
                val = qRange.Span.TotalHours;
            }
            else if (qRange.Unit == QueryRange.RangeUnit.Days)
            {
                val = qRange.Span.TotalDays;
            }
            else if (qRange.Unit == QueryRange.RangeUnit.Weeks)
            {
                val = qRange.Span.TotalDays / 7;
            }
            else if (qRange.Unit == QueryRange.RangeUnit.Months)
            {
                // Months are taken as 30.5 days, the same factor GetRange uses, so a 61-day span
                // shows as 2.
                val = qRange.Span.TotalDays / 30.5;
            }
            // The combo index is used directly as the enum value, so the combo items must stay in
            // RangeUnit order.
            comboUnit.SelectedIndex = (int)qRange.Unit;
            // The value is clamped to the designer's 1..9999 limits; for example, a zero span
            // shows as 1.
            udLast.Value = Math.Max(udLast.Minimum, Math.Min(udLast.Maximum, (decimal)val));
        }

        /// <summary>
        /// Get the <see cref="QueryRange"/> as configured in the range part of the form.
        /// </summary>
        public QueryRange GetRange()
        {
            var qRange = new QueryRange();
            qRange.FromTo = radioFrom.Checked;
            qRange.Infinite = radioInfinite.Checked;
            qRange.Unit = (QueryRange.RangeUnit)comboUnit.SelectedIndex;

            // Picker values are local times and are converted to UTC ticks for TimeRangeUtc.
            var range = new TimeRangeUtc(dtFrom.Value.ToUniversalTime().Ticks, dtTo.Value.ToUniversalTime().Ticks, true);
            // && binds tighter than ||: the range is swapped so that "variable" always stores an
            // invalid range and every other mode stores a valid one.
            if (radioVariable.Checked && range.IsValid() || !radioVariable.Checked && !range.IsValid())
            {
                range = new TimeRangeUtc(range.StopTicks, range.StartTicks, true);
            }
            qRange.Range = range;

            var ts = TimeSpan.FromDays(14.0); //two weeks
            double val = (double)udLast.Value;
            if (qRange.Unit == QueryRange.RangeUnit.Minutes)
            {
                ts = TimeSpan.FromMinutes(val); 
            }
            else if (qRange.Unit == QueryRange.RangeUnit.Hours)
            {
                ts = TimeSpan.FromHours(val);
            }
            else if (qRange.Unit == QueryRange.RangeUnit.Days)
            {
                ts = TimeSpan.FromDays(val);
            }
            else if (qRange.Unit == QueryRange.RangeUnit.Weeks)
            {
                ts = TimeSpan.FromDays(val * 7.0);
            }
            else if (qRange.Unit == QueryRange.RangeUnit.Months)
            {
                // Uses the same 30.5-day month as SetRange; for example, 2 months gives 61 days.
                ts = TimeSpan.FromDays(val * 30.5);
            }
            qRange.Span = ts;

            return qRange;
        }

        /// <summary>
        /// Retrieve the configured <see cref="MultiEventQuery"/>s from the form.
        /// </summary>
        public List<MultiEventQuery> GetQueries()
        {
            // With no query selected, no edits need writing back.
            if (prevMeq == null)
                return ctrlTree.GetQueries();

            prevMeq.Range = GetRange();
            prevMeq.Queries = ctrlQuery.GetQueries();
            // The query is cleared so its edits are not written to it a second time and the picker
            // handle callback no longer reapplies its range.
            prevMeq = null;

            return ctrlTree.GetQueries();
            
        }

        /// <summary>
        /// Get/Set the selected query in the form.
        /// May be <c>null</c>
        /// </summary>
        public MultiEventQuery SelectedQuery
        {
            get
            {
                return ctrlTree.SelectedQuery;
            }
            set
            {
                ctrlTree.SelectedQuery = value;
            }
        }

        void OnDisposed(object sender, EventArgs e)
        {
            // The form's own Disposed handler and the tree subscription are removed so the tree
            // does not keep calling into a disposed form.
            Disposed -= OnDisposed;

            ctrlTree.SelectionChanged -= OnTreeSelectionChanged;
        }

        private void OnTreeSelectionChanged(MultiEventQuery meq)
        {
            // Saving the outgoing query's edits here is what preserves changes when the user moves
            // between queries.
            if (prevMeq != null)
            {
                prevMeq.Range = GetRange();
                prevMeq.Queries = ctrlQuery.GetQueries();
            }
            prevMeq = meq;

            // Range editing and adding statements need a selected query, removal needs at least
            // one selected node, and creating a query or folder needs at most one.
            gbRange.Enabled = meq != null;
            btnNewStmt.Enabled = meq != null;
            btnRemove.Enabled = ctrlTree.SelectedNodeCount > 0;
            btnNewQuery.Enabled = ctrlTree.SelectedNodeCount <= 1;
            btnNewFolder.Enabled = ctrlTree.SelectedNodeCount <= 1;

            ctrlQuery.SetQueries(meq == null ? new List<EventQuery>(0) : meq.Queries);
            // With nothing selected, the statement list is emptied and the range controls show a
            // default ending now: 14 days, unit Days, with a 14-day span.
            SetRange(meq == null ? new QueryRange(false, true, new TimeRangeUtc(DateTime.UtcNow.Ticks - TimeSpan.FromDays(14.0).Ticks, DateTime.UtcNow.Ticks, true), QueryRange.RangeUnit.Days, TimeSpan.FromDays(14.0)) : meq.Range);

        }

        /// <summary>
        /// The buttons only forward to the tree or query control, which carry out the actual add or
        /// remove.
        /// </summary>
        private void btnNewFolder_Click(object sender, EventArgs e)
        {
            ctrlTree.AddFolderNode();
        }

        private void btnNewQuery_Click(object sender, EventArgs e)
        {
            ctrlTree.AddQueryNode();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            ctrlTree.RemoveNodes();
        }

        private void btnNewStmt_Click(object sender, EventArgs e)
        {
            ctrlQuery.AddQuery();
        }
    }
}
