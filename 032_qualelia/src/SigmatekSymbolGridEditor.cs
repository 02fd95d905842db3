/*
 * Supplies a DevExpress button-edit repository item whose ellipsis button opens the module's
 * symbol dialog for the focused grid row. The button handler reads the row's address object and
 * prefills the dialog with the cell text, or with the row above's symbol when the cell is empty.
 * On OK it writes the chosen symbol and data type back to both the editor and the row. `Grid` must
 * be set before any click, and `Grid.ioma` chooses between the `iocbac` and `iocbad` row kinds.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

internal class SigmatekSymbolGridEditor
{
	protected RepositoryItemButtonEdit editor;

	public z Grid;

	public RepositoryItemButtonEdit Editor => editor;

	public SigmatekSymbolGridEditor()
	{
		editor = new RepositoryItemButtonEdit();
		editor.Name = "SigmatekSymbolGridEditor";
		// The default buttons are cleared so the ellipsis is the only button.
		editor.Buttons.Clear();
		editor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
		editor.ButtonClick += OnButtonClick;
	}

	protected virtual void OnButtonClick(object sender, ButtonPressedEventArgs e)
	{
		ButtonEdit buttonEdit = sender as ButtonEdit;
		GridView view = Grid.iomb;
		try
		{
			// The module control is three parents above the grid; if it is not an `iomxt`, the
			// click does nothing.
			iomxt moduleControl = Grid.Parent.Parent.Parent as iomxt;
			if (moduleControl == null)
			{
				return;
			}
			if (!(view.GetRow(view.FocusedRowHandle) is iocbah address))
			{
				return;
			}

			bool flag = Grid.ioma;
			iocbac addressWithType = flag ? (address as iocbac) : null;
			iocbad addressWithName = flag ? null : (address as iocbad);
			iomxq symbolForm = moduleControl.GetSymbolForm();
			if (symbolForm != null)
			{
				symbolForm.AddMode = false;
				symbolForm.DataTypeMode = (flag ? qualelia.Client.IoManager.DataTypeMode.UseAt : qualelia.Client.IoManager.DataTypeMode.UseName);
				string symbol = buttonEdit.Text;
				string dataType = null;
				if (flag && addressWithType != null)
				{
					dataType = addressWithType?.SigmatekDataType;
				}
				else if (!flag && addressWithName != null)
				{
					dataType = addressWithName.ioca;
				}
				// An empty cell borrows from the row above: focused row 3 empty, row 2 holding
				// "Temp1" opens the dialog with "Temp1" and row 2's data type. Row 0 has no
				// predecessor and stays empty.
				if (symbol == "")
				{
					int previousRow = view.FocusedRowHandle - 1;
					if (previousRow >= 0)
					{
						iocbah previous = view.GetRow(previousRow) as iocbah;
						if (previous != null && previous.Symbol != "")
						{
							symbol = previous.Symbol;
							if (flag && previous is iocbac previousWithType)
							{
								dataType = previousWithType.SigmatekDataType;
							}
							else if (!flag && previous is iocbad previousWithName)
							{
								dataType = previousWithName.ioca;
							}
						}
					}
				}
				symbolForm.Symbol = symbol;
				// A data type is preset only when the form has no selected symbol.
				if (dataType != null && symbolForm.SelectedSymbol == null)
				{
					symbolForm.DataType = dataType;
				}
				if (symbolForm.ShowDialog(Grid) == DialogResult.OK)
				{
					buttonEdit.EditValue = symbolForm.Symbol;
					buttonEdit.SelectAll();
					address.Symbol = symbolForm.Symbol;
					// The selected symbol's `iocj` takes precedence over the form's typed
					// `DataType`.
					dataType = ((symbolForm.SelectedSymbol != null) ? symbolForm.SelectedSymbol.iocj : symbolForm.DataType);
					if (flag && addressWithType != null)
					{
						addressWithType.SigmatekDataType = dataType;
					}
					else if (!flag && addressWithName != null)
					{
						addressWithName.SigmatekDataType = dataType;
					}
					// Ending the in-place edit lets the grid take the new value.
					view.CloseEditor();
				}
			}
		}
		catch (Exception)
		{
		}
	}
}
