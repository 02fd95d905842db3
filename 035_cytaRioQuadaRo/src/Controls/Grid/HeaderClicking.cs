/*
 * Fills a column downwards from a reference row, either by copying its value or by continuing a
 * trailing number. Filling can optionally stop at the first non-empty cell or at the end of the
 * reference row's group. Both methods skip the new-item row and wrap their writes in BeginUpdate
 * and EndUpdate.
 */
using System;
using System.Text.RegularExpressions;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace cytaRio.Shared.Gui.Controls.Grid
{
    public class HeaderClicking
    {
        /// <summary>
        /// Continues a name that ends in a number down the column: "Pump9" gives "Pump10", then
        /// "Pump11", and "12" gives "13". Text without trailing digits is copied unchanged; if
        /// bCheckEmptyCell is set, nothing is written in that case.
        /// </summary>
        public static void HandleNameHeaderClicking(GridView view, int refRow, GridColumn column, bool bCheckEmptyCell, bool bStopOnGroupRow = false)
        {
            int parentRowHandle = int.MinValue;
            if (bStopOnGroupRow)
            {
                parentRowHandle = view.GetParentRowHandle(refRow);
                // An ungrouped view has no parent row, so the group limit is dropped.
                if (parentRowHandle == GridControl.InvalidRowHandle)
                {
                    bStopOnGroupRow = false;
                }
            }

            string refVal = view.GetRowCellDisplayText(refRow, column);
            // Group 1 is everything up to the last non-digit and group 2 the trailing digits. So
            // "A007" continues as "A8", and a digit run beyond Int32 range makes Int32.Parse
            // throw.
            string nameNumRegex = @"(.*[^0-9])?([0-9]+)$";
            Match match = Regex.Match(refVal, nameNumRegex, RegexOptions.IgnoreCase);
            if (match == Match.Empty)
            {
                if (bCheckEmptyCell) return;

                view.BeginUpdate();
                for (int i = refRow + 1; i < view.DataRowCount; i++)
                {
                    if (view.IsNewItemRow(i)) continue;
                    if (bStopOnGroupRow && view.GetParentRowHandle(i) != parentRowHandle)
                        break;
                    view.SetRowCellValue(i, column, refVal);
                }
                view.EndUpdate();
            }
            else
            {
                refVal = match.Groups[1].Value;
                int nameNum = Int32.Parse(match.Groups[2].Value) + 1;

                view.BeginUpdate();
                // nameNum also advances over a skipped new-item row, so each number follows the
                // row position.
                for (int i = refRow + 1; i < view.DataRowCount; i++, nameNum++)
                {
                    if (view.IsNewItemRow(i)) continue;
                    if (bStopOnGroupRow && view.GetParentRowHandle(i) != parentRowHandle)
                        break;
                    if (bCheckEmptyCell)
                    {
                        object value = view.GetRowCellValue(i, column);
                        // Only a non-empty string value stops the fill; values of other types are
                        // overwritten.
                        if (value is string && ((string)value) != "")
                            break;
                    }
                    view.SetRowCellValue(i, column, refVal + nameNum.ToString());
                }
                view.EndUpdate();
            }
        }

        /// <summary>
        /// Copies the reference row's raw value into each following row. With bCheckEmptyCell set,
        /// it stops at the first cell whose display text is not empty.
        /// </summary>
        public static void HandleStandardHeaderClicking(GridView view, int refRow, GridColumn column, bool bCheckEmptyCell, bool bStopOnGroupRow = false)
        {
            object value = view.GetRowCellValue(refRow, column);

            int parentRowHandle = int.MinValue;
            if (bStopOnGroupRow)
            {
                parentRowHandle = view.GetParentRowHandle(refRow);
                if (parentRowHandle == GridControl.InvalidRowHandle)
                {
                    bStopOnGroupRow = false;
                }
            }

            view.BeginUpdate();
            for (int i = refRow + 1; i < view.DataRowCount; i++)
            {
                if (view.IsNewItemRow(i)) continue;
                if (bStopOnGroupRow && view.GetParentRowHandle(i) != parentRowHandle)
                    break;
                if (bCheckEmptyCell && !String.IsNullOrEmpty(view.GetRowCellDisplayText(i, column)))
                    break;
                view.SetRowCellValue(i, column, value);
            }
            view.EndUpdate();
        }
    }
}
