using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

namespace qualelia.IoManager.Forms
{
    /// <summary>
    /// Provides an in place editing template control that can be used in the grid.
    /// </summary>
    class IoModuleSimotionSymbolGridEditor
    {
        /// <summary>The button edit control used to edit the symbol.</summary>
        protected RepositoryItemButtonEdit _sliderControl;
        /// <summary>The grid that displays the overridden control. Used when the button is clicked.</summary>
        public IoSignalsControl Grid;
        /// <summary>The button edit control used to edit the symbol.</summary>
        public RepositoryItemButtonEdit Control { get { return _sliderControl; } }

        /// <summary>
        /// Creates a new editing template.
        /// </summary>
        public IoModuleSimotionSymbolGridEditor()
        {
            // The editor has a single Close-style button, and clicking it opens the symbol
            // browser.
            _sliderControl = new RepositoryItemButtonEdit();
            _sliderControl.Name = "SimotionSymbolGridEditor";
            _sliderControl.Buttons.Clear();
            _sliderControl.Buttons.Add(new EditorButton(ButtonPredefines.Close));
            _sliderControl.ButtonClick += OnClick;

        }

        /// <summary>
        /// Event that is invoked when the button is Clicked.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The arguments for the event.</param>
        protected virtual void OnClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            ButtonEdit be = sender as ButtonEdit;
            GridView gv = Grid.view;

            try
            {
                // This assumes the grid is nested three parent levels below the module control.
                // Any other nesting returns quietly.
                SimotionModuleControl moduleControl = Grid.Parent.Parent.Parent as SimotionModuleControl;
                if (moduleControl == null)
                    return;

                // Get row from the clicked button and store the symbol.
                IoConfigRow row = gv.GetRow(gv.FocusedRowHandle) as IoConfigRow;
                if (row == null)
                    return;

                IoModuleAddSymbols dlg = moduleControl.GetIoModuleAddSymbols();
                if (dlg != null)
                {
                    dlg.Multiple = false;
                    // Single-symbol mode, limited to the signal type of this grid.
                    dlg.InitialSigType = Grid.IsAnalog ? DataTypeMode.Analog : DataTypeMode.Digital;

                    string symbol = be.Text;
                    if (symbol == "")
                    {
                        // An empty cell falls back to the previous row's symbol to position the
                        // browser.
                        int index = gv.FocusedRowHandle - 1;
                        if (index >= 0)
                        {
                            IoConfigRow prevRow = gv.GetRow(index) as IoConfigRow;
                            if (prevRow != null && prevRow.Symbol != "")
                            {
                                symbol = prevRow.Symbol;
                            }
                        }
                    }
                    dlg.InitialSym = symbol;

                    if (dlg.ShowDialog(Grid) == DialogResult.OK)
                    {
                        be.EditValue = dlg.Symbol;
                        be.SelectAll();
                        row.Symbol = dlg.Symbol;
                        // The row is already updated, and closing the editor commits the value to
                        // the grid.
                        gv.CloseEditor();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
