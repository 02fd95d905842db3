/*
 * Shows either the analog or the digital computations of a computation profile in a DevExpress
 * grid and keeps their expressions compiled. LoadComputations wraps the list the profile returns
 * for that kind in a BindingList and makes it the grid's data source. Each cell edit, move or
 * delete recompiles every row against a compiler from the configuration given to
 * InitAfterConfigIsAvailable, so nothing compiles before that call. Moves and deletes change the
 * profile first and then reload the whole list. The editable wrapper routes its move and delete
 * buttons to MoveCurrent and DeleteCurrent.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace cytaRio.Shared.Gui.Inspectra.Controls
{
    /// <summary>
    /// The table of the analog or the digital computations of a computation profile: number, name, expression,
    /// unit and intermediate result; new rows at the bottom; expressions compiled against the configuration.
    /// </summary>
    public class InspectraComputationTableControl : UserControl
    {
        private readonly bool m_analog;
        private readonly GridControl m_grid;
        private readonly GridView m_view;
        private IConfig m_config;
        private InspectraComputationProfile m_profile;

        public InspectraComputationTableControl(bool analog)
        {
            m_analog = analog;
            m_grid = new GridControl { Dock = DockStyle.Fill, Name = "gridComputations" };
            m_view = new GridView(m_grid);
            m_grid.MainView = m_view;
            // Number is never editable, not even after InitAfterConfigIsAvailable opens the other
            // columns; View_InitNewRow assigns it instead.
            m_view.Columns.AddVisible("Number", "Number").OptionsColumn.AllowEdit = false;
            m_view.Columns.AddVisible("Name", "Name");
            GridColumn expression = m_view.Columns.AddVisible("Expression", "Expression");
            // As an unbound column, Expression gets and stores its value through
            // View_CustomUnboundColumnData, which uses computation.ExpressionInfo.Expression.
            expression.UnboundType = DevExpress.Data.UnboundColumnType.String;
            m_view.Columns.AddVisible("Unit", "Unit");
            m_view.Columns.AddVisible("IntermediateResult", "Intermediate result");
            m_view.CustomUnboundColumnData += View_CustomUnboundColumnData;
            m_view.InitNewRow += View_InitNewRow;
            // A change to any cell recompiles every computation of the profile, not only the
            // edited row.
            m_view.CellValueChanged += (s, e) => CompileExpressions(Computations, m_profile);
            Controls.Add(m_grid);
        }

        /// <summary>The computations shown (those of the profile, analog or digital).</summary>
        public BindingList<Computation> Computations { get; private set; } = new BindingList<Computation>();

        public void SetNewItemAtBottom(bool newItemAtBottom)
        {
            // None removes the new item row, so the user can no longer add computations.
            m_view.OptionsView.NewItemRowPosition = newItemAtBottom ? NewItemRowPosition.Bottom : NewItemRowPosition.None;
        }

        public void InitAfterConfigIsAvailable(IConfig config, bool editable)
        {
            m_config = config;
            // Number keeps AllowEdit false whatever editable says.
            foreach (GridColumn column in m_view.Columns)
                if (column.FieldName != "Number")
                    column.OptionsColumn.AllowEdit = editable;
            // A read-only table also loses its new item row; an editable one keeps the position
            // set earlier.
            if (!editable)
                SetNewItemAtBottom(false);
        }

        /// <summary>Shows the profile's computations (a list bound to the profile's own list) and compiles them.</summary>
        public void LoadComputations(InspectraComputationProfile profile, bool compileExpressions)
        {
            m_profile = profile;
            // A null profile gives an empty list, so the grid clears instead of showing the
            // previous profile's rows.
            Computations = profile == null ? new BindingList<Computation>() : new BindingList<Computation>(profile.GetComputations(m_analog));
            m_grid.DataSource = Computations;
            if (compileExpressions)
                CompileExpressions(Computations, profile);
        }

        public void UpdatePlaceholders()
        {
            m_view.RefreshData();
        }

        public void CloseEditor()
        {
            m_view.CloseEditor();
        }

        public void CompileExpressions(BindingList<Computation> computations, InspectraComputationProfile profile)
        {
            // Until InitAfterConfigIsAvailable has run, m_config is null and this returns without
            // compiling.
            if (m_config == null || computations == null)
                return;
            CExpressionCompilerBase compiler = m_config.CreateCompiler(true);
            // The profile is set only while compiling and cleared afterwards, so the compiler
            // keeps no reference to it.
            compiler.Profile = profile;
            foreach (Computation computation in computations)
                computation.Compile(compiler);
            compiler.Profile = null;
            // Redraws the rows so that they show the results of compiling.
            m_view.RefreshData();
        }

        public void MoveCurrent(int step)
        {
            int index = m_view.GetDataSourceRowIndex(m_view.FocusedRowHandle);
            // Moves past either end are ignored. With 3 rows and index 2, step +1 gives 3 >= 3, so
            // moving the last row down does nothing; index 0 with step -1 gives -1.
            if (m_profile == null || index < 0 || index + step < 0 || index + step >= Computations.Count)
                return;
            // The swap goes through the profile by computation Number, and the list is then
            // rebuilt and recompiled from the profile.
            m_profile.SwitchComputations(m_config, m_analog, Computations[index].Number, Computations[index + step].Number);
            LoadComputations(m_profile, true);
            // After the reload, focus goes to the row's new position so repeated moves act on the
            // same computation.
            m_view.FocusedRowHandle = m_view.GetRowHandle(index + step);
        }

        public void DeleteCurrent()
        {
            int index = m_view.GetDataSourceRowIndex(m_view.FocusedRowHandle);
            if (m_profile == null || index < 0 || index >= Computations.Count)
                return;
            // Removes by Number through the profile and reloads; focus is not set again
            // afterwards.
            m_profile.RemoveComputation(m_config, m_analog, Computations[index].Number);
            LoadComputations(m_profile, true);
        }

        private void View_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            Computation computation = m_view.GetRow(e.RowHandle) as Computation;
            if (computation == null)
                return;
            computation.Analog = m_analog;
            // The new row is already in Computations, so it is left out. Numbers 0, 1 and 4 give
            // 5, and an empty list gives -1 + 1 = 0.
            computation.Number = Computations.Where(c => c != computation).Select(c => c.Number).DefaultIfEmpty(-1).Max() + 1;
        }

        private void View_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            Computation computation = e.Row as Computation;
            if (computation == null || e.Column.FieldName != "Expression")
                return;
            // When the grid writes, a null value becomes an empty expression, because
            // Convert.ToString returns an empty string for null.
            if (e.IsGetData)
                e.Value = computation.ExpressionInfo.Expression;
            else
                computation.ExpressionInfo.Expression = Convert.ToString(e.Value);
        }
    }

    /// <summary>The computation table with the buttons move up, move down and delete.</summary>
    public class InspectraEditableComputationTableControl : InspectraEditableTableControl
    {
        /// <param name="analog">Shows the analog (true) or the digital computations of the profile.</param>
        /// <param name="hasWizard">Shows the wizard button (no computation table has a wizard).</param>
        public InspectraEditableComputationTableControl(bool analog, bool hasWizard) : base(hasWizard)
        {
            ComputationControl = new InspectraComputationTableControl(analog);
            SetTable(ComputationControl);
        }

        public InspectraComputationTableControl ComputationControl { get; }

        public void LoadComputations(InspectraComputationProfile profile, bool compileExpressions)
        {
            ComputationControl.LoadComputations(profile, compileExpressions);
        }

        public void LoadNoComputations()
        {
            // Passing a null profile without compiling leaves an empty table.
            ComputationControl.LoadComputations(null, false);
        }

        public void EnableControls(bool enable)
        {
            Enabled = enable;
            UpdateButtons(enable, enable, enable, false);
        }

        /// <summary>
        /// A step of -1 swaps the focused computation with the one above it, and +1 swaps it with
        /// the one below.
        /// </summary>
        protected override void MoveUp() => ComputationControl.MoveCurrent(-1);
        protected override void MoveDown() => ComputationControl.MoveCurrent(1);
        protected override void DeleteSelected() => ComputationControl.DeleteCurrent();
    }
}
