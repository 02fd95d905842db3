/*
 * Supplies a DevExpress button-edit repository item with a single ellipsis button. Clicking it
 * opens the symbol browser of the enclosing PcLinkSymbolModuleControl and writes the chosen symbol
 * into the focused grid row. The field iomb must be set before any click, because the handler
 * reads the grid view, the analog flag and the parent chain from it. Any exception inside the
 * handler is swallowed.
 */
using qualelia.Client.IoManager;
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;


namespace qualelia.HD.PlugIn
{
	internal class iomvj
	{
		protected RepositoryItemButtonEdit bbr;

		public z iomb;

		public RepositoryItemButtonEdit ioma
		{			
			get
			{
				return bbr;	
			}
		}
		
		public iomvj()
		{
			bbr = new RepositoryItemButtonEdit();
			bbr.Name = "PcLinkSymbolGridEditor";
			
			// The default buttons are removed so the editor shows only the ellipsis button.
			bbr.Buttons.Clear();
			bbr.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
			bbr.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.iopx);			
		}


		
		protected virtual void iopx(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			DevExpress.XtraEditors.ButtonEdit buttonEdit = sender as DevExpress.XtraEditors.ButtonEdit;
			GridView gridView = iomb.iomb;
			try
			{
				// The owning view is found three parents up; if it is not a PcLinkSymbolModuleControl, the button
				// does nothing.
				PcLinkSymbolModuleControl parentView = iomb.Parent.Parent.Parent as PcLinkSymbolModuleControl;
				if (parentView == null)
				{
					return;
				}
				PcLinkSymbolBrowser dialog = parentView.GetBrowser();
				if (dialog != null)
				{
					dialog.MultiSelect = false;
					dialog.TypeMode = iomb.ioma ? DataTypeMode.Analog : DataTypeMode.Digital;
					
					string symbol = buttonEdit.Text;
					// An empty editor is seeded from the same column one row up: with row 3
					// focused, row 2's cell is used, and on row 0 the symbol stays empty.
					if (symbol == "")
					{
						int previousRow = gridView.FocusedRowHandle - 1;
						if (previousRow >= 0)
						{
							symbol = gridView.GetRowCellValue(previousRow, gridView.FocusedColumn).ToString();
						}
					}

					dialog.SelectedSymbol = symbol;
					if (dialog.ShowDialog(iomb) == DialogResult.OK)
					{
						buttonEdit.EditValue = dialog.SelectedSymbol;
						buttonEdit.SelectAll();
						// The row object is tried as iocarv, then as iocarw; any other row type
						// only gets the new editor value.
						iocarv row = gridView.GetRow(gridView.FocusedRowHandle) as iocarv;
						if (row != null)
						{
							row.ioca(dialog.SelectedSymbol);
						}
						else
						{
							iocarw otherRow = gridView.GetRow(gridView.FocusedRowHandle) as iocarw;
							if (otherRow != null)
							{
								otherRow.ioca(dialog.SelectedSymbol);
							}
						}
						gridView.CloseEditor();
					}
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
