/*
 * Supplies a grid cell editor with an ellipsis button. Clicking the button finds the
 * DTBoxReqModuleControl three parents above iomb and opens its shared symbol browser modally in
 * Select mode, limited to digital or analog symbols by iomb.ioma. The browser is prefilled with
 * the cell text or the previous row's symbol. On OK, the chosen symbol goes into the cell and the
 * row's source object, and any exception during this is caught and dropped.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace qualelia.Client.IoManager.DTBox
{
   class DTBoxSymbolGridEditor
   {
      #region Symbol editor
      protected RepositoryItemButtonEdit cvf;
      /// <summary>
      /// Must be assigned before a button click; it supplies the grid, the digital flag, the parent
      /// chain and the dialog owner.
      /// </summary>
      public z iomb;

      public RepositoryItemButtonEdit ioma
      {
         get { return cvf; }
      }

      public DTBoxSymbolGridEditor()
      {
         cvf = new RepositoryItemButtonEdit();
         cvf.Name = "DTBoxSymbolGridEditor";
         cvf.Buttons.Clear();
         cvf.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
         cvf.ButtonClick += new ButtonPressedEventHandler(iotj);
      }

      protected virtual void iotj(object a, ButtonPressedEventArgs c)
      {
         ButtonEdit source = a as ButtonEdit;
         GridView grid = iomb.iomb;
         try
         {
            DTBoxReqModuleControl myForm = iomb.Parent.Parent.Parent as DTBoxReqModuleControl;
            if (myForm == null)
               return;

            // Without a row object at the focused handle, nothing opens.
            iocck source2 = grid.GetRow(grid.FocusedRowHandle) as iocck;
            if (source2 == null)
               return;

            DTBoxSymbolBrowser dlg = myForm.egx();
            if (dlg != null)
            {
               dlg.Mode = DTBoxSymbolBrowser.BrowserMode.Select;
               dlg.DataTypeMode = iomb.ioma ? qualelia.Client.IoManager.DataTypeMode.Digital : qualelia.Client.IoManager.DataTypeMode.Analog;
               string strPrevSymbol = source.Text;
               if(strPrevSymbol == "")
               {
                  int iRow = grid.FocusedRowHandle - 1;
                  if (iRow >= 0)
                  {
                     iocck prevSource = grid.GetRow(iRow) as iocck;
                     if (prevSource != null && prevSource.Symbol != "")
                     {
                        strPrevSymbol = prevSource.Symbol;
                     }
                  }
               }

               dlg.SymbolText = strPrevSymbol;
               if (dlg.ShowDialog(iomb) == System.Windows.Forms.DialogResult.OK)
               {
                  source.EditValue = dlg.SymbolText;
                  source.SelectAll();
                  // A non-null symbol is copied through iodw; a null symbol is assigned to Symbol
                  // directly.
                  if (dlg.SymbolText != null)
                  {
                     source2.iodw(dlg.SymbolText, true, true);
                  }
                  else
                     source2.Symbol = dlg.SymbolText;
                  // Closes the active editor once the value is set.
                  grid.CloseEditor();
               }
            }
         }
         catch (Exception)
         {
           
         }
      }
      #endregion
   }
}
