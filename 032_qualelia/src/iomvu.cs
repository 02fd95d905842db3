/*
 * Provides a grid cell editor for picking a signal symbol: a button edit with one combo-style
 * button that opens a chooser dialog for the focused row. The dialog comes from an ancestor form
 * of `iomb`. If the cell is empty, the dialog is preloaded with the previous row's symbol. An
 * accepted choice is written into the cell and applied to the row. When validation finds empty
 * text, the row's name and both comments are cleared.
 */
using qualelia.Client.IoManager;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

internal class iomvu
{
    /// <summary>
    /// The single editor instance built in the constructor and exposed through `ioma`; every cell
    /// using it shares these handlers.
    /// </summary>
    protected RepositoryItemButtonEdit bcf;

    /// <summary>
    /// Must be assigned before the editor raises any event, because both handlers read the grid
    /// view and the parent chain through it.
    /// </summary>
    public z iomb;
    
    public RepositoryItemButtonEdit ioma
    {
        get
        {
            return bcf;
        }
    }
    public iomvu()
    {
        bcf = new RepositoryItemButtonEdit();

        bcf.Name = "HPCiSymbolGridEditor";
        // Removes the default buttons so the combo button added next is the only one.
        bcf.Buttons.Clear();
        bcf.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        bcf.ButtonClick += ioqa;
        bcf.Validating += OnSymbolValidating;
    }

    private void OnSymbolValidating(object sender, CancelEventArgs e)
    {
        ButtonEdit buttonEdit = sender as ButtonEdit;

        GridView gridView = this.iomb.iomb;
        iocabq row = gridView.GetRow(gridView.FocusedRowHandle) as iocabq;

        if (row != null)
        {
            // Only empty text clears the row; non-empty text leaves the row's name and comments
            // untouched.
            if (string.IsNullOrEmpty(buttonEdit.Text))
            {
                (row as iocbao).Name = "";
                (row as iocbao).Comment1 = "";
                (row as iocbao).Comment2 = "";
            }
        }
    }


    /// <summary>
    /// Resolves the owning form three parents above `iomb` and the focused row, returning quietly
    /// if either is missing.
    /// </summary>
    protected virtual void ioqa(object sender, ButtonPressedEventArgs e)
    {
        ButtonEdit buttonEdit = sender as ButtonEdit;

        GridView gridView = this.iomb.iomb;

        Form parentForm = this.iomb.ParentForm;
        try
        {
            iomvt ioForm = this.iomb.Parent.Parent.Parent as iomvt;
            if (ioForm == null)
            {
                return;
            }
            iocabq row = gridView.GetRow(gridView.FocusedRowHandle) as iocabq;
            if (row == null)
            {
                return;
            }

            
            iomvw symbolChooser = ioForm.eci();
            if (symbolChooser != null)
            {
                symbolChooser.AddMode = false;
                // `iomb.ioma` being true selects the quality data type, otherwise value.
                symbolChooser.DataTypeMode = (this.iomb.ioma ? DataTypeMode.Quality : DataTypeMode.Value);
                string text = buttonEdit.Text;
                // For example, opening an empty cell in row 3 preloads the dialog with row 2's
                // symbol, if that symbol is non-empty.
                if (text == "")
                {
                    // On the first row this is -1, so there is no prefill.
                    int previousRowHandle = gridView.FocusedRowHandle - 1;
                    if (previousRowHandle >= 0)
                    {
                        iocabq previousRow = gridView.GetRow(previousRowHandle) as iocabq;
                        if (previousRow != null && previousRow.HPCiSymbol != "")
                        {
                            text = previousRow.HPCiSymbol;
                        }
                    }
                }
                symbolChooser.Symbol = text;
                if (symbolChooser.ShowDialog(this.iomb) == DialogResult.OK)
                {
                    buttonEdit.EditValue = symbolChooser.Symbol;
                    buttonEdit.SelectAll();
                    // `CloseEditor` runs after the row is updated, so the grid commits the new
                    // symbol.
                    row.iokb(symbolChooser.SelectedSignal, true, symbolChooser.UseComment);
                    gridView.CloseEditor();
                }
            }
        }
        catch (Exception)
        {
        }
    }
}
