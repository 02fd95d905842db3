/*
 * Supplies the button editor for a signal grid's Symbol cells. Its button opens the shared
 * variable dialog of the AudioDeviceConfigurationModule found three parents above the grid, then
 * writes the chosen variable into the focused row.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Client;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

internal class GridSymbolEditor
{
	protected RepositoryItemButtonEdit _ItemSymbolEdit;

	/// <summary>
	/// Has to be assigned before the button is clicked, as the click handler reads its view and
	/// parents.
	/// </summary>
	public SignalGridControl SignalGrid;

	public RepositoryItemButtonEdit ItemSymbolEdit => _ItemSymbolEdit;

	public GridSymbolEditor()
	{
		_ItemSymbolEdit = new RepositoryItemButtonEdit();
		_ItemSymbolEdit.Name = "BachmannM1SymbolGridEditor";
		_ItemSymbolEdit.Buttons.Clear();
		_ItemSymbolEdit.Buttons.Add(new EditorButton(ButtonPredefines.Close));
		_ItemSymbolEdit.ButtonClick += OnPredefinedColorButtonClick;
	}

	/// <summary>
	/// Digital grids select bit variables, others non-bit ones. An empty cell preselects the
	/// previous row's symbol. Exceptions are swallowed, so a failure leaves the cell unchanged.
	/// </summary>
	protected virtual void OnPredefinedColorButtonClick(object sender, ButtonPressedEventArgs e)
	{
		ButtonEdit editor = sender as ButtonEdit;
		GridView view = SignalGrid.View;
		_ = SignalGrid.ParentForm;
		try
		{
			if ((SignalGrid.Parent.Parent.Parent as AudioDeviceConfigurationModule)?.GetVariableDialog() is M1VariableDialog dialog)
			{
				IoGroupSignalProperties prop = view.GetRow(view.FocusedRowHandle) as IoGroupSignalProperties;
				if (prop == null)
				{
					return;
				}
				dialog.SelectAssignedVariables = false;
				dialog.ShowHardwareTab = false;
				dialog.SelectionMode = (SignalGrid.IsDigital ? DataTypeMode.Bits : DataTypeMode.NoBits);
				string symbol = editor.Text;
				if (symbol == "")
				{
					int i = view.FocusedRowHandle - 1;
					if (i >= 0 && view.GetRow(i) is IoGroupSignalProperties val && val.Symbol != "")
					{
						symbol = val.Symbol;
					}
				}
				dialog.Variable = symbol;
				if (dialog.ShowDialog(SignalGrid) == DialogResult.OK)
				{
					editor.EditValue = dialog.Variable;
					editor.SelectAll();
					prop.Symbol = dialog.Variable;
					view.CloseEditor();
				}
			}
		}
		catch (Exception)
		{
		}
	}
}
