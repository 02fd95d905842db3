/*
 * Supplies a DevExpress button-edit repository item for symbol cells, with one ellipsis button
 * that opens the PVI symbol browser for the focused signal row. Before any click, the caller must
 * assign _control. The handler reads that control's grid view and analog flag, then goes three
 * Parent levels up to reach the PVIXplorerModuleControl that owns the shared browser form. On OK,
 * the chosen symbol is written to the editor and to the IoSignal row, and the cell editor is
 * closed. Exceptions raised while browsing end the handler without any other action.
 */
using System;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Controls;
using qualelia.IoConfiguration;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Module.Vdaq
{
    /// <summary>
    /// grid cell editor for all symbol entry fields; offers symbol browser
    /// </summary>
    class PVISymbolGridEditor
    {
        /// <summary>
        /// One repository item serves every symbol column that uses it; grids get it through the
        /// Editor property.
        /// </summary>
        protected DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit _editor;


        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit Editor { get { return _editor; } }

        /// <summary>
        /// OnBrowseSymbols uses this without checking it, reading its GridView, IsAnalog and Parent
        /// chain.
        /// </summary>
        public SignalGridControl _control;
        public PVISymbolGridEditor()
        {
            _editor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            _editor.Name = "PVISymbolGridEditor";
            // The default button is removed so that only the ellipsis button shown below remains.
            _editor.Buttons.Clear();
            _editor.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            _editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnBrowseSymbols);
        }

        protected virtual void OnBrowseSymbols(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit edit = sender as DevExpress.XtraEditors.ButtonEdit;
            GridView gridView = _control.GridView;
            try
            {
                // The browse does nothing unless this grid sits exactly three levels below a
                // PVIXplorerModuleControl and a signal row is focused.
                PVIXplorerModuleControl module = this._control.Parent.Parent.Parent as PVIXplorerModuleControl;
                if (module == null)
                    return;
                IoSignal row = gridView.GetRow(gridView.FocusedRowHandle) as IoSignal;
                if (row == null)
                    return;
                PVIBrowserForm form = module.GetConfigForm();
                if (form != null)
                {
                    form.IgnoreTabPageEvents = false;
                    // The browser opens on the data type that matches this grid's kind of signal.
                    form.DesiredDataTypeMode = _control.IsAnalog
                        ? IoManager.DataTypeMode.Analog //start active grid
                        : IoManager.DataTypeMode.Digital;
                    string sym = edit.Text;

                    // An empty cell takes its starting text from the row above. Example: if
                    // focused row 5 is empty and row 4 holds a symbol, the browser starts at row
                    // 4's symbol. Row 0 has no row above, so its text stays empty.
                    if (sym == "")
                    {
                        int prevRow = gridView.FocusedRowHandle - 1;
                        if (prevRow >= 0)
                        {
                            IoSignal prevSig = gridView.GetRow(prevRow) as IoSignal;
                            if (prevSig != null && prevSig.Symbol != "")
                                sym = prevSig.Symbol;
                        }
                    }

                    form.CommandLine = sym;
                    if (form.ShowDialog(this._control) == DialogResult.OK)
                    {
                        edit.EditValue = form.CommandLine;
                        edit.SelectAll();
                        // The symbol goes into both the editor text and the bound signal, and
                        // CloseEditor then ends cell editing.
                        row.Symbol = form.CommandLine; //synchronize signal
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
