/*
 * Provides a grid cell editor with a single ellipsis button. Clicking the button opens the owning
 * module control's shared symbol dialog. The dialog is seeded with the cell text, or with the
 * previous row's symbol when the cell is empty. On OK the chosen symbol is written both to the
 * editor and to the focused row object. ShownGrid must be assigned before the first click, because
 * the handler reads the grid and the grid's ancestors from it.
 */
using System;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System.Windows.Forms;

namespace jallaNex
{
	internal class SDRepositoryItemGridLookUpEdit
	{
		protected RepositoryItemButtonEdit repositoryItem;
        /// <summary>
        /// Must be set before the button is clicked, since the click handler reads its Grid, its
        /// ParentForm and its third-level Parent.
        /// </summary>
        public EditGridControl ShownGrid;

		public RepositoryItemButtonEdit RepositoryItem
		{
			get
			{
				return repositoryItem;
			}
		}

		public SDRepositoryItemGridLookUpEdit()
		{
			repositoryItem = new RepositoryItemButtonEdit();

			repositoryItem.Name = "SDCSymbolGridEditor";
			// The default buttons are cleared so the editor shows only the ellipsis button added
			// next.
			repositoryItem.Buttons.Clear();
			repositoryItem.Buttons.Add( new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis ) );
			repositoryItem.ButtonClick += new ButtonPressedEventHandler(repositoryItem_ButtonClick);

		}

		protected virtual void repositoryItem_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			ButtonEdit button = sender as ButtonEdit;
			GridView grid = this.ShownGrid.Grid;
			Form parentForm = this.ShownGrid.ParentForm;
            try
            {
                // The module control is expected three parents above the grid; if it is found
                // elsewhere, the click does nothing.
                SDRequestModuleControl moduLocal = this.ShownGrid.Parent.Parent.Parent as SDRequestModuleControl;
                if (moduLocal == null)
                    return;

                IoConfiguration.CSDReqSymbol req = grid.GetRow(grid.FocusedRowHandle) as IoConfiguration.CSDReqSymbol;
                if (req == null)
                    return;
                EditSymbolForm symbolForm = moduLocal.GetSymbolForm();

                if (symbolForm != null)
                {
                    symbolForm.IsReadOnly = false;
                    // The analog view limits the dialog to word-typed symbols, and the binary view
                    // to bit-typed ones.
                    symbolForm.BlockReq = this.ShownGrid.ShowAnalogView ? qualelia.Client.IoManager.DataTypeMode.OnlyWord : qualelia.Client.IoManager.DataTypeMode.OnlyBit;
                    string current = button.Text;
                    if (current == "")
                    {
                        // if empty try to take last symbol 
                        int index = grid.FocusedRowHandle - 1;
                        // Row handle 0 has no predecessor, so an empty first row keeps the empty
                        // text.
                        if (index >= 0)
                        {
                            IoConfiguration.CSDReqSymbol ch = grid.GetRow(index) as IoConfiguration.CSDReqSymbol;
                            if ((ch != null) && (ch.Symbol != ""))
                                current = ch.Symbol;
                        }
                    }
                    symbolForm.CurrentSymbol = current;
                    // On OK the symbol goes to the editor value and to the row object, and
                    // CloseEditor commits the edit; any other result leaves both unchanged.
                    if (symbolForm.ShowDialog(this.ShownGrid) == DialogResult.OK)
                    {
                        button.EditValue = symbolForm.CurrentSymbol;
                        button.SelectAll();
                        req.Symbol = symbolForm.CurrentSymbol;
                        grid.CloseEditor();
                    }
                }
            }
            catch (Exception )
            {
                
            }

		}
	}
}
