using DevExpress.XtraGrid.Views.Base;

// The import grid's cells: in a text import the import column shows what importing the row does
// (a new profile, or a merge into the profile of that name), as its editor's caption does.
public partial class InspectraProfileImportForm
{
	private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		if (!m_bNewImport || e.Column != colImport)
			return;
		e.DisplayText = GetOperationString(gridView.GetRow(e.RowHandle) as ImportProfileViewObject);
	}
}
