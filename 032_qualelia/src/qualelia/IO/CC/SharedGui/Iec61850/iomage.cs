/*
 * Supplies a grid cell editor for either the symbol column or the time symbol column. It is a
 * button edit whose drop button opens the page's symbol browser as a modal dialog and writes the
 * chosen name into the focused row. The constructor flag fixes which column it serves, ioma
 * exposes the repository item for the grid, and iomb must be set before a button is clicked.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.IoManager;
using System;
using System.Windows.Forms;

namespace qualelia.IO.CC.SharedGui.Iec61850
{
  class iomage
  {
    protected RepositoryItemButtonEdit repositoryItemButton;

    public RepositoryItemButtonEdit ioma
    {
      get { return repositoryItemButton; }
    }
    public z iomb;

    /// <summary>
    /// A true flag makes this the time symbol editor; the flag also sets the repository item's
    /// name.
    /// </summary>
    public iomage(bool a)
    {
      this.isTimeSymbol = a;
      repositoryItemButton = new RepositoryItemButtonEdit();
      repositoryItemButton.Name = a ? "Iec61850TimeSymbolGridEditor" : "Iec61850SymbolGridEditor";
      repositoryItemButton.Buttons.Clear();
      repositoryItemButton.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));

      repositoryItemButton.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ioss);
    }
    private bool isTimeSymbol = false;
    /// <summary>
    /// Finds the iomagd page three parents above iomb and returns quietly if it is not there or if
    /// no row object has focus. Any exception ends the click without changing the cell.
    /// </summary>
    protected virtual void ioss(object a, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs b)
    {
      DevExpress.XtraEditors.ButtonEdit buttonEdit = a as DevExpress.XtraEditors.ButtonEdit;
      GridView view = iomb.iomb;
      try
      {
        var parentForm = iomb.Parent.Parent.Parent as iomagd;
        if (parentForm == null)
        {
          return;
        }

        iocadb comp = view.GetRow(view.FocusedRowHandle) as iocadb;
        if (comp == null)
        {
          return;
        }

        bool isAnalog = iomb.ioma;
        Iec61850SymbolBrowser browser = parentForm.iooi();
        if (browser != null)
        {
          browser.AddMode = false;
          // Time symbol columns browse time attributes; otherwise the type follows the grid.
          browser.TypeMode = (isTimeSymbol) ? DataTypeMode.Time : (isAnalog ? DataTypeMode.Analog : DataTypeMode.Digital);
          string name = buttonEdit.Text;
          // An empty cell is prefilled with the same kind of symbol from the row above, so the
          // browser opens near the neighbouring signal.
          if (name == "")
          {
            int handle = (view.FocusedRowHandle - 1);
            if (handle >= 0)
            {
              iocadb comp2 = view.GetRow(handle) as iocadb;
              string val = SymbolOf(comp2);
              if (!string.IsNullOrEmpty(val))
                name = val;
            }
          }

          browser.SymbolName = name;

          if (browser.ShowDialog(iomb) == DialogResult.OK)
          {
            buttonEdit.EditValue = browser.SymbolName;
            buttonEdit.SelectAll();
            // A time symbol pick sets only TimeSymbol. A symbol pick also resolves the time symbol
            // when external timestamps are on, and sets iogt on iocbap rows from the picked
            // attribute.
            if (isTimeSymbol)
            {
              comp.TimeSymbol = browser.SymbolName;
            }
            else
            {
              comp.Symbol = browser.SymbolName;
              if (browser.SelectedAttribute is iocado symbol)
              {
                if (parentForm.efw())
                {
                  iocadj val = browser.ResolveAttribute(symbol);

                  if (val != null)
                    comp.TimeSymbol = val.GetFullSymbolName(true);
                }
                iocbap dataSignal = comp as iocbap;
                if (dataSignal != null)
                  dataSignal.iogt = symbol.iocz;
              }
            }
            view.CloseEditor();
          }
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Returns null for a null row; otherwise returns the Symbol or TimeSymbol value, matching this
    /// editor's column.
    /// </summary>
    protected string SymbolOf(iocadb comp)
    {
      if (comp == null)
      {
        return null;
      }
      if (!isTimeSymbol)
      {
        return comp.Symbol;
      }
      return comp.TimeSymbol;
    }
  }
}
