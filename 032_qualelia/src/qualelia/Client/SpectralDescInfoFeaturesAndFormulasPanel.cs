/*
 * Extends the Inspectra features panel so that the candidates grid marks computations that have
 * compilation errors and shows their tooltip text. The constructor attaches a tooltip controller
 * and a cell-draw handler to the candidates grid. Both handlers map the grid row to the
 * ComputationList item behind it and act only on columns edited with
 * EventsRepositoryItemButtonEdit.
 */
namespace qualelia.Client
{
	using System.Windows.Forms;

	using cytaRio.Shared.Gui;

	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraGrid.Views.Grid.ViewInfo;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.Utils;

	/// <summary>
	/// calculation features panel with grid with selection candidates and selected features
	/// this one is specific for inspectra calculation profiles
	/// </summary>
	class SpectralDescInfoFeaturesAndFormulasPanel : InspectraFeaturesPanel
	{
		/// <summary>
		/// Created and disposed by this panel; the candidates grid holds a reference to it until
		/// Dispose clears that reference.
		/// </summary>
		private ToolTipController m_toolTipCtrl;

		public SpectralDescInfoFeaturesAndFormulasPanel()
		{
			CreateToolTipCtrl();
			RegisterCustomDrawCell();
			InitCandidatesGrid();
		}

		protected override void Dispose(bool disposing)
		{			
			base.Dispose(disposing);
			if(disposing)
			{
				// The grid's reference is cleared before the controller is disposed, so the grid
				// is not left pointing at a disposed controller.
				if (Grid_CandidatesCalculation != null && Grid_CandidatesCalculation.CandidatesGrid != null)
					Grid_CandidatesCalculation.CandidatesGrid.ToolTipController = null;

				if (m_toolTipCtrl != null)
					m_toolTipCtrl.Dispose();
				m_toolTipCtrl = null;
			}
		}

		protected void CreateToolTipCtrl()
		{
			m_toolTipCtrl = new ToolTipController();
			Grid_CandidatesCalculation.CandidatesGrid.ToolTipController = m_toolTipCtrl;

			m_toolTipCtrl.GetActiveObjectInfo += M_toolTipCtrl_GetActiveObjectInfo;
		}

		protected void RegisterCustomDrawCell()
		{
			Grid_CandidatesCalculation.GetGridView.CustomDrawCell += Grid_CandidatesCalculation_CustomDrawCell;
		}

		private void Grid_CandidatesCalculation_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			if(e.Column.ColumnEdit is cytaRio.Shared.Gui.Inspectra.Controls.Grid.EventsRepositoryItemButtonEdit)
			{
				GridView view = Grid_CandidatesCalculation.GetGridView;

				int rowHandle = e.RowHandle;
				// Row handles are view positions; the data source index is negative for rows with
				// no list item, and those rows are skipped.
				int rowNumber = view.GetDataSourceRowIndex(rowHandle);
				var list = view.DataSource as ComputationList;

				if(list != null && rowNumber >= 0)
				{
					var comp = list[rowNumber] as ComputationItem;
					if(comp != null)
					{	
						// Only cells with errors are recolored; all other cells keep their default
						// appearance.
						if ( comp.HasCompilationErrors )
							e.Appearance.BackColor = System.Drawing.Color.Red;
					}
				}
			}
		}

		private void M_toolTipCtrl_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			// Tooltip requests for any control other than the candidates grid are ignored.
			if (e.SelectedControl != Grid_CandidatesCalculation.CandidatesGrid)
				return;

			ToolTipControlInfo info = null;
			GridView view = Grid_CandidatesCalculation.CandidatesGrid.GetViewAt(e.ControlMousePosition) as GridView;
			if (view == null)
				return;

			GridHitInfo hitInfo = view.CalcHitInfo(e.ControlMousePosition);

			int rowHandle = hitInfo.RowHandle;
			int rowNumber = view.GetDataSourceRowIndex(rowHandle);
			var column = hitInfo.Column;
			if (column != null && column.ColumnEdit is cytaRio.Shared.Gui.Inspectra.Controls.Grid.EventsRepositoryItemButtonEdit && rowNumber >= 0)
			{
				var list = view.DataSource as ComputationList;
				if(list != null)
				{
					var comp = list[rowNumber] as ComputationItem;
					if (comp != null)
					{
						var mousePos = hitInfo.HitPoint;
						// The tooltip appears only while the mouse is inside this cell's bounds.
						var cellBoudness = ((GridViewInfo)view.GetViewInfo()).GetGridCellInfo(rowHandle, hitInfo.Column).Bounds;
						if (cellBoudness.Contains(mousePos))
						{
							// The id joins the hit-test kind and the row handle, so moving to
							// another row gives a new id and a new tooltip.
							object id = hitInfo.HitTest.ToString() + hitInfo.RowHandle.ToString();
							var toolTip = comp.ToolTipText;
							info = new ToolTipControlInfo(id, toolTip);
							e.Info = info;
						}
					}
				}
			}
		}
	}
}
