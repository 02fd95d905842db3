/*
 * Passes a column and its default header to handlers; setting Header, even to the same text, sets
 * HeaderChanged so the raiser knows to apply it.
 */
using DevExpress.XtraGrid.Columns;
using System;

namespace qualelia.Controls
{
	internal class ColumnHeaderEventArgs : EventArgs
	{
		public int ColumnIndex;

		public GridColumn Column;

		protected string header;

		public bool HeaderChanged;

		public ColumnHeaderEventArgs(int pColumnIndex, GridColumn pColumn, string pStandardHeader)
		{
			this.ColumnIndex = pColumnIndex;
			this.Column = pColumn;
			this.header = pStandardHeader;
			this.HeaderChanged = false;
		}

		public string Header
		{
			get
			{
				return this.header;
			}
			set
			{
				this.header = value;
				this.HeaderChanged = true;
			}
		}
	}
}
