/*
 * Wraps a RepositoryItemExpressionEdit, used as the in-place editor for trigger conditions in an
 * ExpressionGridControl. Clicking the editor's first button finds the AndOrNotBoolCalculation
 * three parents above the grid. It makes sure the focused row holds a ConnectionItem, adding a row
 * when needed, and opens the plugin's connection edit dialog with that item and the one above it.
 * The dialog result is written back into the item and the grid. ExpressionGrid must be set before
 * any button is clicked.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Controls.Grid;

namespace qualelia.Plugins
{
	/// <summary>
	/// Holds the RepositoryItemExpressionEdit for the Trigger conditions.
	/// </summary>
	internal class TriggerExpressionEdit
    {
        protected RepositoryItemExpressionEdit _item;
        /// <summary>
        /// Grid whose focused row the button acts on; OnButtonClick dereferences it without a null
        /// check.
        /// </summary>
        public ExpressionGridControl ExpressionGrid;

        public RepositoryItemExpressionEdit Item => _item;

        public TriggerExpressionEdit()
        {
            _item = new RepositoryItemExpressionEdit();
            _item.Name = "TriggerExpressionEdit";
            _item.ShowCustomEditor = true;
            _item.ButtonClick += OnButtonClick;
            _item.Init(null, false);
            _item.ExpressionCompiler = null;
            _item.DigitalExpected = true;
        }

        protected virtual void OnButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            GridExpressionEdit ee = sender as GridExpressionEdit;

            // Only the first editor button opens the dialog.
            if (e.Button.Index != 0)
            {
                return;
            }

            AndOrNotBoolCalculation plugin = ExpressionGrid.Parent.Parent.Parent as AndOrNotBoolCalculation;
            if (plugin == null)
            {
                return;
            }

            bool newConn = false;
            GridView view = ExpressionGrid.gridView;
            int currentRow = view.FocusedRowHandle;
            ConnectionItem ci = view.GetRow(currentRow) as ConnectionItem;
            // With no item at the focused row, the new-item row is hidden, then a row is added and
            // committed, and focus moves to that row.
            if (ci == null)
            {
                view.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
                view.AddNewRow();
                view.UpdateCurrentRow();
                currentRow = view.FocusedRowHandle;
                newConn = true;
                ci = view.GetRow(currentRow) as ConnectionItem;
            }
            else if (currentRow < 0)
            {
                // Commits the pending row so that currentRow becomes a real row handle.
                view.UpdateCurrentRow();
                currentRow = view.FocusedRowHandle;
            }

            if (ci == null)
            {
                return;
            }

            ConnectionItem prevCi = null;
            // The item in the row above is passed to the dialog; the first row has none.
            if (currentRow > 0)
            {
                prevCi = view.GetRow(currentRow - 1) as ConnectionItem;
            }

            if (!newConn)
            {
                // For an existing row, the editor's current text is copied into the item so the
                // dialog starts from what was typed.
                ci.Info = ee.Text;
            }

            FormAndOrNotBoolCalcConnEdit fe = plugin.CreateConnEditForm();
            fe.IsUseInAuto = false;
            fe.PrepareNext(ci, prevCi);
            bool ok = fe.ShowDialog(ExpressionGrid) == DialogResult.OK;

            if (ok)
            {
                ci.Info = fe.Expression;
                ci.NameWithoutPrefix = fe.NameWithoutPrefix;
                ci.Comment1 = fe.Comment;
                ee.EditValue = ci.Info;
                // The editor is closed after EditValue is set, so the cell keeps the new
                // expression.
                view.CloseEditor();
                //set Name/Comment to cell, should not be stored otherwise with new expression
                view.SetRowCellValue(currentRow, view.Columns["NameWithoutPrefix"], ci.NameWithoutPrefix);
            }

            // The new-item row is restored whether the dialog was confirmed or cancelled.
            view.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            if (!ok && newConn)
            {
                // A row added for this click is removed again when the dialog is cancelled, so no
                // empty condition is left.
                view.DeleteRow(currentRow);
                view.MoveNext();
            }
        }
    }
}
