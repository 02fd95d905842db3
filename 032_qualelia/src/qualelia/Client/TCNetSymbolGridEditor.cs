/*
 * Supplies a grid cell editor with a single ellipsis button that opens the symbol proposal form of
 * the enclosing TCNetSymModuleControl as a modal dialog. The dialog is used for one symbol, in
 * analog or digital mode depending on the grid. On OK, the chosen symbol is written into both the
 * editor and the focused signal row.
 */
using System;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using qualelia.Client.IoManager;

namespace qualelia.Client
{
    class TCNetSymbolGridEditor
    {
        protected RepositoryItemButtonEdit m_repButtonEditor;
        /// <summary>
        /// Must be assigned before the button is pressed, since Button_Press reads its view and
        /// parents.
        /// </summary>
        public ctrlEditor grid;

        public RepositoryItemButtonEdit RepositoryItemButtonEdit
        {
            get { return m_repButtonEditor; }
        }
        public TCNetSymbolGridEditor()
        {
            m_repButtonEditor = new RepositoryItemButtonEdit();
            m_repButtonEditor.Name = "TCNetSymbolGridEditor";

            m_repButtonEditor.Buttons.Clear();
            m_repButtonEditor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            m_repButtonEditor.ButtonClick += new ButtonPressedEventHandler(Button_Press);
        }

        protected virtual void Button_Press(object sender, ButtonPressedEventArgs e)
        {
            DevExpress.XtraEditors.ButtonEdit edit = sender as DevExpress.XtraEditors.ButtonEdit;
            DevExpress.XtraGrid.Views.Grid.GridView view = this.grid.GridView;
            try
            {
                // The module control is expected three parent levels above the grid; otherwise the
                // press does nothing.
                TCNetSymModuleControl tcnetModCtrl = this.grid.Parent.Parent.Parent as TCNetSymModuleControl;
                if (tcnetModCtrl == null)
                    return;

                IOSignalGridRow row = view.GetRow(view.FocusedRowHandle) as IOSignalGridRow;
                if (row == null)
                    return;
                SymbolProposalForm ssp = tcnetModCtrl.GetSymbolProposalForm();
                if (ssp != null)
                {
                    ssp.DataMode = DataMode.SingleSymbol;
                    ssp.DataTypeMode = this.grid.IsAnalog ? DataTypeMode.Analog : DataTypeMode.Digital;

                    //if empty store last symbol in this grid: moving around with F2 will be faster
                    string symbol =edit.Text;
                    // An empty cell starts from the previous row's symbol, so moving down with F2
                    // and picking the next symbol is faster.
                    if (symbol == "")
                    {
                        int focRow = view.FocusedRowHandle - 1;
                        if (focRow >= 0)
                        {
                            IOSignalGridRow row2 = view.GetRow(focRow) as IOSignalGridRow;
                            if (row2 != null && row2.Symbol != "")
                                symbol = row2.Symbol;
                        }
                    }
                    
                    ssp.SymbolName = symbol;

                    // Opened modally with the grid as owner; the row changes only on OK.
                    if (ssp.ShowDialog(this.grid) == System.Windows.Forms.DialogResult.OK)
                    {
                        edit.EditValue = ssp.SymbolName;
                        edit.SelectAll();

                        //set symbol in row
                        if (ssp.DataInfo != null)
                        {
                            row.SetSymbol(ssp.DataInfo, ssp.DataType);
                        }
                        else
                        {
                            //only symbol name is known, set it directly
                            row.Symbol = ssp.SymbolName;
                        }
                        // Closes the active editor after the row has been updated.
                        view.CloseEditor();
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
