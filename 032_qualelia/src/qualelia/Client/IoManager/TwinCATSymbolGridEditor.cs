/*
 * A DevExpress button editor for the symbol cells of TwinCATSymbolGridControl. Its plus button
 * asks the container three parents above the grid for a symbol selection dialog. The dialog is
 * prefilled with the cell's symbol, or with the symbol of the row above when the cell is empty. A
 * confirmed choice is written to both the cell and the focused row's SignalConfiguration. m_owner
 * must be set before the first click.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client.IoManager
{
    #region class TwinCATSymbolGridEditor
    /// <summary>
    /// Repository editor for TwinCAT symbol columns of <see cref="TwinCATSymbolGridControl"/>
    /// </summary>
    class TwinCATSymbolGridEditor
    {
        protected RepositoryItemButtonEdit m_item;
        /// <summary>
        /// Reference to the grid control
        /// </summary>
        public TwinCATSymbolGridControl m_owner;

        /// <summary>
        /// Get the editor repository item
        /// </summary>
        public RepositoryItemButtonEdit Editor
        {
            get { return m_item; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public TwinCATSymbolGridEditor()
        {
            m_item = new RepositoryItemButtonEdit();
            m_item.Name = "TwinCATSymbolGridEditor";
            m_item.Buttons.Clear();
            m_item.Buttons.Add(new EditorButton(ButtonPredefines.Plus));
            m_item.ButtonClick += new ButtonPressedEventHandler(OnButtonClick);
        }
        /// <summary>
        /// Handler for button click
        /// </summary>
        protected virtual void OnButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit edit = sender as ButtonEdit;

            // This line runs outside the try, so a click with no owner assigned throws here
            // instead of being ignored.
            GridView view = m_owner.m_grid;

            try
            {
                // Any other nesting of the grid leaves the container null, and the click does
                // nothing.
                ITwinCATSymbolGridContainerControl container = m_owner.Parent.Parent.Parent as ITwinCATSymbolGridContainerControl;
                if (container == null)
                    return;

                SignalConfiguration configSignal = view.GetRow(view.FocusedRowHandle) as SignalConfiguration;
                if (configSignal == null)
                    return;

                TwinCATSymbolSelectionForm dlg = container.ShowSymbolSelectionForm();
                if (dlg != null)
                {
                    dlg.UseFullNames = false;
                    // Multi-select follows the owner's m_is_pic flag.
                    dlg.MultiSelect = m_owner.m_is_pic;

                    string oldsymbol = edit.Text;
                    if (oldsymbol == "")
                    {
                        // when row above is also a struct member use that one
                        int index = view.FocusedRowHandle - 1;
                        // The first row (handle 0) has no row above it, so it keeps the empty
                        // symbol.
                        if (index >= 0)
                        {
                            SignalConfiguration prev = view.GetRow(index) as SignalConfiguration;
                            if ((prev != null) && (prev.Symbol != ""))
                                oldsymbol = prev.Symbol;
                        }
                    }
                    dlg.Symbol = oldsymbol;

                    // show dialog
                    if (dlg.ShowDialog(m_owner) == DialogResult.OK)
                    {
                        // Setting both the editor value and the row object keeps the symbol when
                        // CloseEditor ends editing. Any exception in this handler is swallowed.
                        edit.EditValue = dlg.Symbol;
                        edit.SelectAll();
                        configSignal.Symbol = dlg.Symbol;
                        view.CloseEditor();
                    }
                }

            }
            catch (Exception)
            {
            }
        }
    }
    #endregion
}
