/*
 * Event arguments in which subscribers fill a fresh, empty GridColumnSettings with the columns for
 * the given source.
 */
using System;

namespace qualelia.Controls
{
	internal class GridColumnsNeededEventArgs : EventArgs
	{
		public GridColumnSettings Columns;

		public qualelia.Processing.Item.GridInformationSource Source;

		public GridColumnsNeededEventArgs(qualelia.Processing.Item.GridInformationSource gridInformationNeeded)
		{
			this.Columns = new GridColumnSettings();
			this.Source = gridInformationNeeded;
		}
	}
}
