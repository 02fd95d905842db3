/*
 * Two grid subclasses set their own main-view columns on top of a shared base grid.
 * Dig512SignalGrid also takes over edits to its DropNr and RegisterNr columns: it wraps each edit
 * in a change record and raises an invalidate event instead of using the base handler.
 * Dig512InfoVectorGrid only changes the columns.
 */
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using qualelia.Plugins.ioManager.Properties;
using qualelia.IoConfiguration;
using qualelia.Utility.Controls.Grid;
using DevExpress.XtraGrid.Views.Base;

namespace qualelia.Plugins.ioManager
{
	class Dig512SignalGrid : global::qualelia.Utility.Controls.Grid.Dig512SignalGrid
	{
        public Dig512SignalGrid()
            : base()
        {
        }

        protected override void InitMainViewColumns()
        {
            m_mainViewParams = new ioGridBandCollection();
            // The fractional arguments sum to 1.0 (0.7 + 0.12 + 0.12 + 0.06).
            m_mainViewParams.AddRange(new ioGridColumn[] 
			{	new ioGridColumn("Name", "Connector", GridEditType.textbox, 0.7f),
				new ioGridColumn("DropNr", "DropNr", GridEditType.numerictextbox64, 0.12f),
				new ioGridColumn("RegisterNr", "Register", GridEditType.numerictextbox32, 0.12f),
				new ioGridColumn("Active", "Active", GridEditType.checkbox, 0.06f) });
        }

		protected override void Generic_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (sender == mainView && (e.Column.FieldName == "DropNr" || e.Column.FieldName == "RegisterNr"))
			{
				// The edited row must be a CDig512Connector with at least one signal, because the
				// change is recorded against its first signal.
				ioGridCellChange cci = new ioGridCellChange((mainView.GetRow(e.RowHandle) as CDig512Connector).GetSignals()[0], e.Column.FieldName, e.Value, vn, e.RowHandle, null);
				// When no editor is open, the old value stays null.
				cci.OldValue = mainView.ActiveEditor != null ? mainView.ActiveEditor.OldEditValue : null;
				RaiseInvalidateNeeded(this, cci);
			}
			else base.Generic_CellValueChanged(sender, e);
		}
	}

	class Dig512InfoVectorGrid : global::qualelia.Utility.Controls.Grid.Dig512SignalGrid
	{
        public Dig512InfoVectorGrid()
            : base()
        {
        }

        protected override void InitMainViewColumns()
        {
            m_mainViewParams = new ioGridBandCollection();
            // The fractions sum to 1.0 here as well (0.82 + 0.12 + 0.06).
            m_mainViewParams.AddRange(new ioGridColumn[] 
			{
				new ioGridColumn("Name", "Connector", GridEditType.textbox, 0.82f),
				new ioGridColumn("Address", "Address", GridEditType.numerictextbox, 0.12f),
				new ioGridColumn("Active", "Active", GridEditType.checkbox, 0.06f) 
			});
        }
	}
}
