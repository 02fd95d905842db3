/*
 * Supplies a button editor for grid symbol cells whose ellipsis button opens the module's MMS
 * symbol browser as a modal dialog. On OK it writes the chosen name into the cell and the chosen
 * symbol into the row's object.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager;

internal class MmsSymbolGridEditor
{
	protected RepositoryItemButtonEdit editor;

	/// <summary>
	/// Must be set before any button click, because the click handler reads the grid view, the
	/// parents and the flag from it.
	/// </summary>
	public z grid;

	public RepositoryItemButtonEdit Editor => editor;

	public MmsSymbolGridEditor()
	{
		editor = new RepositoryItemButtonEdit();
		editor.Name = "MmsSymbolGridEditor";
		editor.Buttons.Clear();
		editor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
		editor.ButtonClick += Editor_ButtonClick;
	}

	protected virtual void Editor_ButtonClick(object a, ButtonPressedEventArgs b)
	{
		ButtonEdit buttonEdit = a as ButtonEdit;
		GridView gridView = grid.iomb;
		_ = grid.ParentForm;
		try
		{
			// The module control is expected three parents above the grid; if it isn't there, the
			// click does nothing.
			MmsModuleControl moduleControl = grid.Parent.Parent.Parent as MmsModuleControl;
			if (moduleControl == null)
			{
				return;
			}
			ioclp ioclp2 = gridView.GetRow(gridView.FocusedRowHandle) as ioclp;
			if (ioclp2 == null)
			{
				return;
			}
			// This flag of the grid decides whether the browser lists analog or digital variables.
			bool ioma = grid.ioma;
			qualelia.Dialogs.MmsSymbolBrowser iomaod2 = moduleControl.GetSymbolForm();
			if (iomaod2 == null)
			{
				return;
			}
			iomaod2.MultipleSelection = false;
			// Analog signal grids ask the browser for analog variables, digital grids for digital
			// ones.
			iomaod2.DatatypeMode = (ioma ? DataTypeMode.Analog : DataTypeMode.Digital);
			string text = ((BaseEdit)buttonEdit).Text;
			// An empty cell starts the browser at the previous row's symbol, if there is one.
			if (text == "")
			{
				int num = gridView.FocusedRowHandle - 1;
				if (num >= 0)
				{
					if (gridView.GetRow(num) is iocbah iocbah2 && iocbah2.Symbol != "")
					{
						text = iocbah2.Symbol;
					}
				}
			}
			iomaod2.SymbolName = text;
			if (iomaod2.ShowDialog(grid) == System.Windows.Forms.DialogResult.OK)
			{
				((BaseEdit)buttonEdit).EditValue = iomaod2.SymbolName;
				((BaseEdit)buttonEdit).SelectAll();
				// The cell gets the name, and the row gets the selected symbol object only when it
				// is an ioclz.
				if (ioclp2 != null && iomaod2.SelectedSymbol is ioclz varSymbol)
				{
					ioclp2.SetSymbol(varSymbol);
				}
				gridView.CloseEditor();
			}
		}
		catch (Exception)
		{
		}
	}
}
