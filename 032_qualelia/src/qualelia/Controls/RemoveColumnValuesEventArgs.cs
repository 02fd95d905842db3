/*
 * Event arguments naming a grid column and how many values to remove from it, with an UpDown flag
 * defaulting to false.
 */
using System;
using DevExpress.XtraGrid.Columns;

namespace qualelia.Controls
{
	public class RemoveColumnValuesEventArgs : EventArgs
	{
		public bool UpDown;

		public int ValuesToRemove;

		public GridColumn Column;

		public RemoveColumnValuesEventArgs(int pVaulesToRemove, GridColumn pGridViewColumn, bool pUpDown = false)
		{
			this.UpDown = pUpDown;
			this.ValuesToRemove = pVaulesToRemove;
			this.Column = pGridViewColumn;
		}
	}
}
