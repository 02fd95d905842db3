/*
 * Edits a module's signal lists in an analog grid and a digital grid, each on its own tab, and
 * offers a link that opens a symbol browser window. The browser is created once by egx, owned by
 * iomjp.ape, and forgotten when it is disposed. iorg writes a batch of source signals into
 * consecutive grid rows. It asks before overwriting rows that already hold a symbol, and it grows
 * modules that implement IVariableNrSignalsModule in blocks of 16 when rows run out. iomcm and the
 * per-grid append flags in iombl are shared between iorg, OnEditSymbolsClick and the focus
 * handler, and they decide where the next batch lands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.DTBox
{
    class DTBoxReqModuleControl: iomjl, iomajq
    {
       /// <summary>
       /// Bottom panel on the iomcw tab that holds the link label.
       /// </summary>
       private iomw addPanel;

       /// <summary>
       /// The link's text is localized in the constructor, clicking it runs OnEditSymbolsClick, and
       /// ioma decides whether it is enabled.
       /// </summary>
       protected System.Windows.Forms.LinkLabel iombm;
       /// <summary>
       /// Holds at most one browser, created lazily by egx and set back to null by
       /// OnSymbolBrowserDisposed.
       /// </summary>
       private DTBoxSymbolBrowser m_symbolBrowser = null;
       /// <summary>
       /// True only while iorg is moving grid focus, so that OnGridFocusedRowChanged ignores those
       /// changes.
       /// </summary>
       protected bool iomcm = false;
       /// <summary>
       /// Index 0 is the analog grid and index 1 the digital grid. True means the next iorg call
       /// starts one row past the end instead of at the focused last row. A focus change by the
       /// user or a grow in ioon clears the flag.
       /// </summary>
       protected bool[] iombl = new bool[2] {false, false};
       private bool m_bRecreateNames = true; //recreate name editor when first event arrives
       private System.ComponentModel.IContainer components;

       /// <summary>
       /// InitializeComponent must run first because it creates iombm. The link starts disabled
       /// until ioma evaluates the module. The ConfigurationApplied subscription is removed again
       /// in Dispose.
       /// </summary>
       public DTBoxReqModuleControl()
       {
          InitializeComponent();
          iomajk.egr();
          iombm.Text = iomf.ioma("SelectSymbols");
          // Makes the whole localized text clickable, whatever its length.
          iombm.LinkArea = new System.Windows.Forms.LinkArea(0, iombm.Text.Length);
          iombm.Enabled = false;
          this.iomdd.iomb.FocusedRowChanged += new FocusedRowChangedEventHandler(OnGridFocusedRowChanged);
          this.iomde.iomb.FocusedRowChanged += new FocusedRowChangedEventHandler(OnGridFocusedRowChanged);
          this.iomcv.SelectedIndex = 0;
          this.iomcv.AllowDrop = true;
          this.AutoScaleMode = AutoScaleMode.None;
          iomi(190); 

          iomjp.ape.ConfigurationApplied += new EventHandler(this.OnNamesChanged);
       }

       /// <summary>
       /// A change to AdbName only re-evaluates the link, because the link's enablement depends on
       /// that name; such a change is not passed to the base handler.
       /// </summary>
       protected override void iomae(object a, PropertyValueChangedEventArgs @as)
       {
            if (@as.ChangedItem.PropertyDescriptor.Name == "AdbName")
            {
                ioma();
            }
            else
                base.iomae(a, @as);
       }

        /// <summary>
        /// After the base rebuilds the tabs, iomdb is moved ahead of iomdc when neither is the
        /// first tab. For example, with iomdc at index 1 and iomdb at index 2, removing iomdc
        /// shifts iomdb to 1, and reinserting iomdc at 2 gives iomdb then iomdc.
        /// </summary>
        protected override void iomag(bool a)
        {
           base.iomag(a);

           //Do ordering change of tabs
           int iLinkTabPos = iomcv.TabPages.IndexOf(iomdb);
           int iDigiTabPos = iomcv.TabPages.IndexOf(iomdc);

           if (iLinkTabPos > 0 && iDigiTabPos > 0 && iLinkTabPos > iDigiTabPos)  //swap
           {
              if (iomcv.TabPages.Contains(iomdc))
                 iomcv.TabPages.Remove(iomdc);

              iomcv.TabPages.Insert(iLinkTabPos, iomdc);
           }
        }

        protected override void ionk()
        {
           base.ionk();
           ioma();
        }

        /// <summary>
        /// The link is enabled only for an ioccj module that is not read-only and has a non-empty
        /// AdbName; in every other case it is disabled.
        /// </summary>
        protected void ioma()
        {
           ioccj block = this.iomcz as ioccj;

           if(block == null || block.IsReadOnly)
           {
             iombm.Enabled = false;
           }
           else
           {
              iombm.Enabled = !string.IsNullOrEmpty(block.AdbName);
           }
        }

        /// <summary>
        /// Follows the first link to its ioch rack and returns the rack's iocax as ioccf, or null
        /// when a step is missing or the type differs.
        /// </summary>
        public ioccf egw()
        {
            iocals link = iomcz.Links[0];

            if (link == null)
                return null;

            iocarf rack = link.ioch;
            if (rack == null)
                return null;

            return rack.iocax as ioccf;
        }

        /// <summary>
        /// The browser is positioned 10 pixels right of and below the parent form and is made owned
        /// by iomjp.ape. Every call reloads the symbols for the current AdbName, even when an
        /// existing browser is reused.
        /// </summary>
        public DTBoxSymbolBrowser egx()
        {
            if (m_symbolBrowser == null)
            {
                m_symbolBrowser = new DTBoxSymbolBrowser(this);
                System.Drawing.Point p = ParentForm.Location;
                p.Offset(10, 10);
                m_symbolBrowser.Location = p;
                m_symbolBrowser.Disposed += new EventHandler(this.OnSymbolBrowserDisposed);
                iomjp.ape.AddOwnedForm(m_symbolBrowser);
            }
            ioccj block = this.iomcz as ioccj;
            if(block != null)
               m_symbolBrowser.LoadSymbols(block.AdbName);
            return m_symbolBrowser;
        }
       /// <summary>
       /// Runs however the browser gets disposed, whether it is closed by the user or disposed
       /// through iomb. It drops ownership and clears the field so the next egx builds a fresh
       /// browser, then gives focus back to the owner form.
       /// </summary>
       private void OnSymbolBrowserDisposed(object a, EventArgs @as)
       {
          if (m_symbolBrowser != null)
          {
             iomjp owner = iomjp.ape;

             if (owner != null)
                owner.RemoveOwnedForm(m_symbolBrowser);

             // Removal works with a new delegate instance because delegates compare equal by
             // target and method.
             m_symbolBrowser.Disposed -= new EventHandler(this.OnSymbolBrowserDisposed);
             m_symbolBrowser = null;

             if (owner != null)
                owner.Activate();
          }
       }

        /// <summary>
        /// Disposing fires OnSymbolBrowserDisposed, which releases ownership; the next egx call
        /// then creates a new browser.
        /// </summary>
        public void iomb()
        {
           if (m_symbolBrowser != null)
           {
              m_symbolBrowser.Dispose();
              m_symbolBrowser = null;
           }
        }

        private void HideSymbolBrowser()
        {
           if (m_symbolBrowser != null)
              m_symbolBrowser.Hide();
        }

        /// <summary>
        /// Places each source signal in its own type's grid, starting at the focused row or at the
        /// first free row. The user can overwrite, skip to free rows or cancel. When rows run
        /// short, the module is grown if ioom allows it.
        /// </summary>
        public void iorg(List<ioccz> iopw)
        {
           // Set for the whole call; the finally block clears it again on every return path.
           iomcm = true;
           try
           {
              if (iopw.Count == 0)
                 return;

              int iSignals = 0;
              int iDigiSignals = 0;
              foreach (ioccz src in iopw)
              {
                 // ioca marks a digital signal; every other signal counts as analog.
                 if (src.ioca)
                    iDigiSignals++;
                 else
                    iSignals++;
              }

              int iAnaStartPos = 0;
              DevExpress.XtraGrid.Views.Grid.GridView gvAna = null;
              int iAnaEmpty = 0;
              int ianaOverwritable = 0;
              bool analogTableEmpty = true;
              // The analog grid is used only while its tab exists. Without the tab, gvAna stays
              // null and the analog counts stay at zero.
              if (iomcv.TabPages.Contains(iomdb))
                 gvAna = iomdd.iomb;

              if (gvAna != null)
              {
                  // If no row is focused (negative handle), or the focused row lies before iool's
                  // first row, the start moves to the first free row at or after iool.
                  iAnaStartPos = gvAna.FocusedRowHandle;
                  if (iAnaStartPos < 0)
                      iAnaStartPos = FindFreeRow(gvAna);

                  if (iAnaStartPos >= 0 && iAnaStartPos < iool(gvAna))
                      iAnaStartPos = FindFreeRow(gvAna);

                  // Starting at DataRowCount leaves nothing after the start, so CountFreeRows
                  // counts 0 free rows and Max(0, n-n-0) = 0 overwritable rows.
                  if (iAnaStartPos == gvAna.DataRowCount - 1 && iombl[0] /*station edit, new station just added*/)
                     iAnaStartPos = gvAna.DataRowCount;
               
                  // The start row is counted as empty when its Symbol cell is blank. The counts
                  // cover the rows from the start to the end.
                  analogTableEmpty = IsRowFree(gvAna, iAnaStartPos);
                  CountFreeRows(gvAna, out iAnaEmpty, out ianaOverwritable, iAnaStartPos);
              }

              int iDigiStartPos = 0;
              DevExpress.XtraGrid.Views.Grid.GridView gvDigi = null;
              int iDigiEmpty = 0;
              int iDigialOverwritable = 0;
              bool digitalTableEmpty = true;
              if (iomcv.TabPages.Contains(iomdc))
                 gvDigi = iomde.iomb;

              if (gvDigi != null)
              {
                  iDigiStartPos = gvDigi.FocusedRowHandle;
                  if (iDigiStartPos < 0)
                      iDigiStartPos = FindFreeRow(gvDigi);

                  if (iDigiStartPos >= 0 && iDigiStartPos < iool(gvDigi))
                      iDigiStartPos = FindFreeRow(gvDigi);


                  if (iDigiStartPos == gvDigi.DataRowCount - 1 && iombl[1] /*station edit, new station just added*/)
                      iDigiStartPos = gvDigi.DataRowCount;


                  digitalTableEmpty = IsRowFree(gvDigi, iDigiStartPos);
                  CountFreeRows(gvDigi, out iDigiEmpty, out iDigialOverwritable, iDigiStartPos);
              }

              bool iDontOverwrite = false, ioverwriteSet = false;
              // The overwrite question comes up for a type with signals when its start row already
              // has a symbol, or when more signals arrive than there are free rows while occupied
              // rows follow. Example: 5 analog signals, 3 free rows and 2 occupied rows after a
              // free start triggers the prompt.
              if ((iSignals > 0 && (!analogTableEmpty || (iAnaStartPos >= 0 && iSignals > iAnaEmpty && ianaOverwritable > 0)))
                  || (iDigiSignals > 0 && (!digitalTableEmpty || (iDigiStartPos >= 0 && iDigiSignals > iDigiEmpty && iDigialOverwritable > 0))))
              {
                  ioverwriteSet = true;
                  DialogResult diaRes = MessageBox.Show(ParentForm, iomf.ioma("BrowserOverwiteSignals"), ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                  // Yes sets iDontOverwrite. The code below then counts occupied rows as available
                  // and does not jump to free rows, so existing symbols are written over.
                  if (diaRes == DialogResult.Yes)
                  {
                      iDontOverwrite = true;
                  }
                  else if (diaRes == DialogResult.Cancel)
                  {
                      return;
                  }
                  else if (diaRes == DialogResult.No)
                  {
                      // FindFreeRow returns the start unchanged for a null grid, and returns -1
                      // when no free row remains.
                      iAnaStartPos = FindFreeRow(gvAna,iAnaStartPos);
                      iDigiStartPos = FindFreeRow(gvDigi,iDigiStartPos);
                  }
              }

              // A negative start means no free row was found, so writing begins at DataRowCount.
              if (iAnaStartPos < 0)
                 iAnaStartPos = gvAna.DataRowCount;
              
              if (iDigiStartPos < 0)
                 iDigiStartPos = gvDigi.DataRowCount;
              // With overwriting, 3 free rows plus 2 overwritable rows give 5 available rows;
              // without overwriting, only 3 are available. iAvailableColumns is the same count for
              // the digital grid.
              int iAvailableRows = iDontOverwrite ? iAnaEmpty + ianaOverwritable : iAnaEmpty;
              int iAvailableColumns = iDontOverwrite ? iDigiEmpty + iDigialOverwritable : iDigiEmpty;
              if ((iSignals > 0 && iSignals > iAvailableRows)
                 || (iDigiSignals > 0 && iDigiSignals > iAvailableColumns))
              {
                 if (ioom())
                 {
                    if (MessageBox.Show(ParentForm, iomf.ioma("NoMoreFreeSignalsExpand"), ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                       return;
                    // A type without a shortage passes zero or a negative number, and ioon applies
                    // only positive block counts. For example, (-2+15)/16 = 0.
                    ioon(iSignals - iAvailableRows, iDigiSignals - iAvailableColumns);

                    // ioon may rebuild the tabs when a signal count was zero, so grids that were
                    // absent before are fetched now.
                    if (gvAna == null)
                        gvAna = iomdd.iomb;
                    if (gvDigi == null)
                        gvDigi = iomde.iomb;
                 }
                 else
                 {
                    MessageBox.Show(ParentForm, iomf.ioma("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                 }
              }
              #region Add source signals
              bool digi = false;
              DevExpress.XtraGrid.Views.Grid.GridView gv = null;
              int pos = 0;
              foreach (ioccz src in iopw)
              {
                 digi = src.ioca;
                 gv =  digi ? gvDigi : gvAna;
                 pos = digi ? iDigiStartPos : iAnaStartPos;
                    

                 // No row object at pos stops the loop with the no-free-signals message; signals
                 // already written stay in place.
                 iocck pdbSrc = gv.GetRow(pos) as iocck;
                 if (pdbSrc == null)
                 {
                    MessageBox.Show(ParentForm, iomf.ioma("NoMoreFreeSignals"), ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                 }
                 // iodw copies the source into the row, then the Symbol cell is set through the
                 // grid so the view shows the new value.
                 pdbSrc.iodw(src, true, true);
                 gv.SetRowCellValue(pos, gv.Columns["Symbol"], pdbSrc.Symbol);
                 pos++;
                
                 // If no prompt was shown earlier, the question is asked once, the first time the
                 // next row turns out to be occupied. Cancel keeps the signals already placed.
                 if (!ioverwriteSet)
                 {
                    if (!IsRowFree(gv, pos))
                    {
                       ioverwriteSet = true;
                       DialogResult diaRes = MessageBox.Show(ParentForm, iomf.ioma("BrowserOverwiteSignals"), ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                       if (diaRes == DialogResult.No)
                          iDontOverwrite = false;
                       else if (diaRes == DialogResult.Yes)
                          iDontOverwrite = true;
                       else if (diaRes == DialogResult.Cancel)
                          return;
                    }
                 }

                 // When not overwriting, pos jumps to the next free row, or to -1 when none is
                 // left.
                 if (!iDontOverwrite)
                    pos = FindFreeRow(gv, pos);

                 if (digi)
                    iDigiStartPos = pos;
                 else
                    iAnaStartPos = pos;
               
                 // Reaching one past the last row sets that grid's append flag, so the next batch
                 // continues after the end.
                 if (pos == gv.DataRowCount)
                    iombl[digi? 1: 0] = true;
              }
              #endregion
              if (gv == null)
                 return;
              // Shows the tab of the last signal's type.
              iomcv.SelectedTab = digi ? iomdc : iomdb;

              // Focus moves to the next write position, clamped to the last row; with 10 rows and
              // a position of 10, focus goes to row 9. Because iomcm is still set, the focus
              // handler ignores these changes.
              if (gvAna != null)
                 gvAna.FocusedRowHandle = Math.Min(iAnaStartPos, gvAna.DataRowCount - 1);

              if (gvDigi != null)
                 gvDigi.FocusedRowHandle = Math.Min(iDigiStartPos, gvDigi.DataRowCount - 1);
              gv.LayoutChanged();
           }
           finally
           {
              iomcm = false;
           }
        }

       /// <summary>
       /// Rounds each shortage up to a multiple of 16: 5 gives 16, 17 gives 32, and 0 gives 0. Only
       /// modules implementing IVariableNrSignalsModule grow.
       /// </summary>
       protected virtual void ioon(int iNrNewAnalogs, int iNrNewDigis)
       {
           bool PlusOnFullLines = false;
           IVariableNrSignalsModule varMod = iomcz as IVariableNrSignalsModule;
           if (varMod == null)
               return;
           iNrNewAnalogs = 16 * ((iNrNewAnalogs + 15) / 16);
           iNrNewDigis = 16 * ((iNrNewDigis + 15) / 16);
           int iNewAnas = varMod.NrAnalogSignals + iNrNewAnalogs;
           int iNewDigis = varMod.NrDigitalSignals + iNrNewDigis;

           if (iNrNewAnalogs > 0)
           {
               // When a count was zero, the tabs are rebuilt through iomag before the refresh.
               if (varMod.NrAnalogSignals == 0)
                   PlusOnFullLines = true;
               varMod.NrAnalogSignals = iNewAnas;
               // New empty rows now follow the old end, so appending past the end is no longer
               // needed.
               iombl[0] = false;
           }
           if (iNrNewDigis > 0)
           {
               if (varMod.NrDigitalSignals == 0)
                   PlusOnFullLines = true;
               varMod.NrDigitalSignals = iNewDigis;
               iombl[1] = false;
           }
           if(PlusOnFullLines)
               iomag();
           iomai();
           iomcx.Refresh();
        }
       /// <summary>
       /// First row index that filling and editing may use; the base returns 0 and derived classes
       /// can raise it.
       /// </summary>
       protected virtual int iool(GridView a)
       {
           return 0;
       }

       /// <summary>
       /// A row counts as free when the grid has no Symbol column or when its cell is null or an
       /// empty string.
       /// </summary>
       private bool IsRowFree(GridView a, int iIndex)
       {
           DevExpress.XtraGrid.Columns.GridColumn symbol = a.Columns["Symbol"];
           if(symbol != null)
           {
               object o = a.GetRowCellValue(iIndex, symbol);
               if (o != null && o.ToString() != "")
                   return false;
           }
           return true;
       }

       /// <summary>
       /// A negative index starts the search at iool. The result is the first row from there whose
       /// Symbol cell is blank, or -1 when there is none.
       /// </summary>
       private int FindFreeRow(GridView a, int iIndex = -1)
       {
           if (a == null)
               return iIndex;
           DevExpress.XtraGrid.Columns.GridColumn symbol = a.Columns["Symbol"];
           if (iIndex < 0)
               iIndex = iool(a);
           for (int i = iIndex; i < a.DataRowCount; i++)
           {
               if(symbol != null)
               {
                   object o = a.GetRowCellValue(i, symbol);
                   if (o != null && o.ToString() != "")
                       continue;
               }
               return i;
           }
           return -1;
       }

       /// <summary>
       /// Counts free rows from iIndex to the end, and treats the rest as overwritable. Example: 10
       /// rows, start 4 and 2 free rows give 10-4-2 = 4 overwritable rows. A start past the end
       /// gives 0 through Math.Max.
       /// </summary>
       private void CountFreeRows(GridView a, out int iEnabledRows, out int iOverwritable,int iIndex=-1)
       {
           iEnabledRows = 0;
           DevExpress.XtraGrid.Columns.GridColumn symbol = a.Columns["Symbol"];
           if (iIndex < 0)
               iIndex = iool(a);
           for (int i = iIndex; i < a.DataRowCount; i++)
           {
               if(symbol != null)
               {
                   object o = a.GetRowCellValue(i, symbol);
                   if (o != null && o.ToString() != "")
                       continue;
               }
               iEnabledRows++;
           }
           iOverwritable = Math.Max(0,a.DataRowCount-iIndex-iEnabledRows);
       }
       /// <summary>
       /// Growth is allowed only when the module implements IVariableNrSignalsModule.
       /// </summary>
       protected virtual bool ioom()
       {
            return iomcz is IVariableNrSignalsModule;
       }

       /// <summary>
       /// For each type, scans the sources from iool for the first blank symbol and remembers the
       /// last symbol before it as the browser's start text. Example: A, B, "" gives index 2 and
       /// text B. When no blank exists, focus goes to the last row and the append flag is set, so
       /// iorg starts past the end.
       /// </summary>
       private void OnEditSymbolsClick(object a, EventArgs @as)
       {
          int iEnabledAna = -1;
          string strAnaSymbol = "";
          iocck[] srcs = iomcz.iocj(iocahb.ioxk, true) as iocck[];
          int l = iool(iomdd.iomb);
          // With no sources past iool, the index stays -1 and the text stays empty.
          if (srcs.Length > l)
          {
             strAnaSymbol = srcs[l].Symbol;

             for (int i = l; i < srcs.Length; i++)
             {
                if (srcs[i].Symbol == "")
                {
                   iEnabledAna = i;
                   break;
                }
                strAnaSymbol = srcs[i].Symbol;
             }
          }

          int iEnabledDigi = -1;
          string strDigiSymbol = "";
          srcs = iomcz.iocl(iocahb.ioxk, true) as iocck[];
          l = iool(iomde.iomb);
          if (srcs.Length > l)
          {
              strDigiSymbol = srcs[l].Symbol;

             for (int i = l; i < srcs.Length; i++)
             {
                if (srcs[i].Symbol == "")
                {
                   iEnabledDigi = i;
                   break;
                }
                strDigiSymbol = srcs[i].Symbol;
             }
          }

          // The digital tab is chosen only when analog has no blank row but digital has one.
          bool digi = iEnabledAna < 0 && (iEnabledDigi >= 0);

          if (iEnabledAna < 0)
          {
              iEnabledAna = iomdd.iomb.DataRowCount - 1;
              iombl[0] = true;
          }

          if (iEnabledDigi < 0)
          {
              iEnabledDigi = iomde.iomb.DataRowCount - 1;
              iombl[1] = true;
          }

          iomdd.iomb.FocusedRowHandle = iEnabledAna;
          iomde.iomb.FocusedRowHandle = iEnabledDigi;

          this.iomcv.SelectedTab = digi ? iomdc : iomdb;

          // Show is non-modal, so the grids stay usable; later focus changes update the browser's
          // text.
          DTBoxSymbolBrowser dlg = egx();
          dlg.Mode = DTBoxSymbolBrowser.BrowserMode.Add;
          dlg.DataTypeMode = DataTypeMode.Auto;
          dlg.SymbolText = digi ? strDigiSymbol : strAnaSymbol;
          dlg.Show();
          dlg.Activate();
       }

       public void iook()
       {
          if (m_symbolBrowser != null)
             m_symbolBrowser.RefreshSymbols();
       }
       public void iory(qualelia.IQualeliaCallback3 a)
       {
           
       }

        /// <summary>
        /// The browser is disposed only when iodx accepts the flag, so the names are rebuilt after
        /// construction or after a configuration is applied. Clearing the flag afterwards limits
        /// this to the first call.
        /// </summary>
        public override void iomax(object a, object @as)
        {
           base.iomax(a, @as);
           
           //Recreate names edit
           if (iomajm.ioma.iodx(m_bRecreateNames))
              iomb();

           ioma();
           m_bRecreateNames = false;
        }
       private void OnNamesChanged(object a, EventArgs @as)
       {
          m_bRecreateNames = true;
       }

       /// <summary>
       /// Any non-null selected tab triggers ioml. Selecting iomcw also refreshes its group and the
       /// link.
       /// </summary>
       protected virtual void ionr(Crownwood.DotNetMagic.Controls.TabControl a, Crownwood.DotNetMagic.Controls.TabPage iopp, Crownwood.DotNetMagic.Controls.TabPage b) 
       {
          if (b != null)
             ioml();
          
          if (b == iomcw)
          {
             this.iomcx.Refresh();
             ioma();
          }
       }
       
       /// <summary>
       /// Skipped while iorg runs. A focus change by the user clears that grid's append flag. A
       /// visible browser receives the row's symbol, or the previous row's symbol when the row's is
       /// blank, or an empty string for the first row.
       /// </summary>
       private void OnGridFocusedRowChanged(object a, FocusedRowChangedEventArgs @as)
       {
          if (iomcm)
             return;

          GridView gv = a as GridView;
          if (gv == null)
              return;

          if (gv == iomdd.iomb)
            iombl[0] = false;
          else if (gv == iomde.iomb)
            iombl[1] = false;


          iocck source = gv.GetRow(@as.FocusedRowHandle) as iocck;
          if (source == null)
             return;

          if (m_symbolBrowser != null)
          {
             if (m_symbolBrowser.Visible)
             {
                if (source.Symbol != "")
                   m_symbolBrowser.SymbolText = source.Symbol;
                else
                {
                   string strPrevSymoble = "";
                   int iRow = @as.FocusedRowHandle - 1;
                   if (iRow >= 0)
                   {
                      iocck prevSource = gv.GetRow(iRow) as iocck;
                      if (prevSource != null && prevSource.Symbol != "")
                         strPrevSymoble = prevSource.Symbol;
                   }
                   m_symbolBrowser.SymbolText = strPrevSymoble;
                }
               m_symbolBrowser.Activate();
            }
         }
       }

       /// <summary>
       /// Removes the handler from iomjp.ape's event, because the subscription would otherwise keep
       /// this control referenced.
       /// </summary>
       protected override void Dispose(bool a)
       {
          if (a)
          {
             if (components != null)
                components.Dispose();
             iomjp.ape?.ConfigurationApplied -= new EventHandler(this.OnNamesChanged);
          }
          base.Dispose(a);
       }

        /// <summary>
        /// Adds the link panel to the iomcw tab, hooks tab selection to ionr and the link click to
        /// OnEditSymbolsClick. The designer text is later replaced by the localized text.
        /// </summary>
        private void InitializeComponent()
        {
            this.addPanel = new iomw();
            this.iombm = new System.Windows.Forms.LinkLabel();
            this.iomcv.SuspendLayout();
            this.iomcw.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
            this.iomdb.SuspendLayout();
            this.iomdc.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pdbEdit
            // 
            this.iomcv.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.ionr);
            // 
            // m_pdbTab
            // 
            this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
            // 
            // m_pdbNoRightsLabel
            // 
            this.iomcw.Controls.Add(this.addPanel);
            // 
            // m_pdbGroupBox
            // 
            this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
            // 
            // m_pdbReadGrid
            // 
            this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
            this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
            // 
            // m_pdbReadGrid
            // 
            this.iomcx.Size = new System.Drawing.Size(338, 468);
            // 
            // addPanel
            // 
            this.addPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.addPanel.ioma = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.iombm);
            this.addPanel.Location = new System.Drawing.Point(16, 481);
            this.addPanel.Name = "addPanel";
            this.addPanel.Size = new System.Drawing.Size(338, 32);
            this.addPanel.TabIndex = 2;
            // 
            // linkEditSymbols
            // 
            this.iombm.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.iombm.Location = new System.Drawing.Point(5, 8);
            this.iombm.Name = "linkEditSymbols";
            this.iombm.Size = new System.Drawing.Size(100, 23);
            this.iombm.TabIndex = 0;
            this.iombm.TabStop = true;
            this.iombm.Text = "Select symbols";
            this.iombm.UseCompatibleTextRendering = true;
            this.iombm.Click += new System.EventHandler(this.OnEditSymbolsClick);
            // 
            // DTBoxReqModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "DTBoxReqModuleControl";
            this.iomcv.ResumeLayout(false);
            this.iomcw.ResumeLayout(false);
            this.iomcw.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
            this.iomdb.ResumeLayout(false);
            this.iomdc.ResumeLayout(false);
            this.addPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
