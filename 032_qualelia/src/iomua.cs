/*
 * Grid cell editor with a single ellipsis button. The button opens the module control's symbol
 * form for the focused signal row and writes the chosen resource and symbol back into that row and
 * cell. The grid owner iomb must be set before the button is used, and the module control is found
 * three Parent levels above it.
 */
using DevExpress.XtraEditors;
using System;

internal class iomua {

    protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ayg;
    public z iomb;

    public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ioma {
        get {
            return this.ayg;
        }
    }

    public iomua() {
        this.ayg = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        ayg.Name = "XPactSymbolGridEditor";
        ((System.Collections.CollectionBase)ayg.Buttons).Clear();
        // The default buttons are cleared first, so the ellipsis is the only button.
        ayg.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
        ayg.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.iopq);
    }

    /// <summary>
    /// Any exception in the dialog path is caught here, so the cell stays as it was.
    /// </summary>
    protected virtual void iopq(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e) {

        ButtonEdit edit = sender as ButtonEdit;

        DevExpress.XtraGrid.Views.Grid.GridView view = this.iomb.iomb;

        try {
            iomtz moduleControl = this.iomb.Parent.Parent.Parent as iomtz;
            if (moduleControl == null) {
                return;
            }

            iocbks row = view.GetRow(view.FocusedRowHandle) as iocbks;

            // Rows flagged iomj cannot be edited, so no form is opened for them.
            if (row == null || row.iomj) {
                return;
            }

            iomud form = moduleControl.ebl();
            if (form != null) {
                form.iomf = false;
                // iomb.ioma selects analog rather than digital symbols.
                form.DataTypeMode = this.iomb.ioma ? qualelia.Client.IoManager.DataTypeMode.Analog : qualelia.Client.IoManager.DataTypeMode.Digital;
                form.iome = moduleControl.ioma();
                form.iomc = moduleControl.IsXPact;
                string text = edit.Text;
                // An empty cell is prefilled with the symbol of the row above, if that row has
                // one.
                if (text == "") {
                    int previousHandle = view.FocusedRowHandle - 1;
                    if (previousHandle >= 0) {
                        iocbks previousRow = view.GetRow(previousHandle) as iocbks;
                        if (previousRow != null && previousRow.Symbol != "") {
                            text = previousRow.Symbol;
                        }
                    }
                }
                form.iomb = text;

                form.ioma = row.Resource;
                // Only OK writes back, to the cell editor and to the row through iopu, with the
                // form's iomc as the last argument.
                if (form.ShowDialog(this.iomb) == System.Windows.Forms.DialogResult.OK) {
                    edit.EditValue = form.iomb;
                    edit.SelectAll();
                    row.iopu(form.ioma, form.iomb, true, form.iomc);
                    view.CloseEditor();
                }
            }
        }
        catch (Exception) { }
    }
}
