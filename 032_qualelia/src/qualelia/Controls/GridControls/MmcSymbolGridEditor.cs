/*
 * Provides a DevExpress button-edit repository item with one combo-style button. Clicking the
 * button opens the symbol browser of the owning MmcModuleControl as a modal dialog for the grid's
 * focused row. The handler finds that control three parents above grid. It seeds the browser with
 * the cell text or, when the cell is empty, the previous row's symbol. On OK it writes the chosen
 * name into the editor and the row, then closes the cell editor.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace qualelia.Controls.GridControls
{
	internal class MmcSymbolGridEditor
	{
		#region Definitions
		#endregion

		#region Variables

		protected RepositoryItemButtonEdit repositoryItemButtonEdit;
		/// <summary>
		/// Must be assigned before the button is clicked, because the handler reads its view and
		/// its parent chain.
		/// </summary>
		public z grid;

		#endregion

		#region Properties

		public RepositoryItemButtonEdit RepositoryItem
		{
			get { return repositoryItemButtonEdit; }
		}

		#endregion

		#region Constructor

		public MmcSymbolGridEditor()
		{
			// create repository item button edit for a channelsymbol
			repositoryItemButtonEdit = new RepositoryItemButtonEdit();
			
			repositoryItemButtonEdit.Name = "MmcSymbolGridEditor";
			// Clearing first leaves the combo button as the only button on the editor.
			repositoryItemButtonEdit.Buttons.Clear();
			EditorButton button = new EditorButton(ButtonPredefines.Combo);
			
			repositoryItemButtonEdit.Buttons.Add(button);
			repositoryItemButtonEdit.ButtonClick += new ButtonPressedEventHandler(OnButtonClick);
		}
	 
		#endregion

		#region Methods

		protected virtual void OnButtonClick(object sender, ButtonPressedEventArgs e)
		{
			DevExpress.XtraEditors.ButtonEdit edit = sender as DevExpress.XtraEditors.ButtonEdit;
			DevExpress.XtraGrid.Views.Grid.GridView gridview = grid.iomb;
			
			try
			{
				
				MmcModuleControl toolbox = grid.Parent.Parent.Parent as MmcModuleControl;
				if (toolbox == null) return;
				iocakk row = gridview.GetRow(gridview.FocusedRowHandle) as iocakk;
				if (row == null) return; // only channels have a buttonedit

				qualelia.iomanager.MmcSymbolBrowser symbolForm = toolbox.GetSymbolForm();
				if (symbolForm != null)
				{
					symbolForm.AddMode = false; // select unit to false;

					// when the channel has no symbol yet => take the symbol of the previous channel
					string symbol = edit.Text;
					// Example: focus on row 4 with an empty cell and row 3 holding "T1" opens the
					// browser on "T1"; row 0 has no predecessor, so it opens empty.
					if (symbol == "")
					{
						int previous = gridview.FocusedRowHandle - 1;
						if (previous >= 0)
						{
							iocakk prevrow = gridview.GetRow(previous) as iocakk;
							if (prevrow != null && ((iocbah)prevrow).Symbol != "") // copy symbol previous channel
								symbol = ((iocbah)prevrow).Symbol;
						}
					}
					symbolForm.SymbolName = symbol;

					if (symbolForm.ShowDialog(grid) == DialogResult.OK)
					{
						edit.EditValue = symbolForm.SymbolName;
						edit.SelectAll();

						row.SetSymbol(symbolForm.SymbolName, symbolForm.SymbolName);

						gridview.CloseEditor();
					}
				}
			}
			catch (Exception) { }
		}
	
		#endregion
	}
}
