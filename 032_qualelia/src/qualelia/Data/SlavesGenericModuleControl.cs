/*
 * Edits the signal grids of a slave module: rows whose data type is ioTBit go to m_grid_Analog on
 * m_pageAnalog (flag index 1), and every other type goes to m_grid on m_pageDigital (flag index
 * 0). Two floating forms can be opened from the link labels: a ProfibusPlcForm that sends browse
 * picks back through SetBrowseData and EnterIntoGridView, and a MessageForm; each link handler
 * does nothing while the other form is visible. Before either form opens, HideMessageForm(bool)
 * moves each grid's focus to the first inactive row, and imports then fill rows from the focus
 * onward while m_b_empty_rows records whether the grid has run out of free rows. Diagnose requests
 * and their results go only to whichever of the two forms is visible, matched by m_diagnoseToken.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.ControlApplet;
using DevExpress.XtraGrid.Columns;

using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraEditors.Repository;

namespace qualelia.Data
{
   internal class SlavesGenericModuleControl: GenericModuleControl, IDiagnoseReceiver, IDataExchange
   {
      /// <summary>
      /// m_b_empty_rows needs its two slots before any handler runs, and InitializeComponent must
      /// create the link labels before their text is replaced with resource strings.
      /// </summary>
      public SlavesGenericModuleControl() : base()
      {
         m_bIsShowPanel = true;

         m_b_empty_rows = new bool[2];

         InitializeComponent();

         linkEditSymbols.Text = qualelia.Properties.Resources.BrowseProfibus;
         // The designer sets the link area to 30 characters, so it is widened to the full length
         // of the resource text so the whole label stays clickable.
         linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);
         linkEditSnifferSymbols.Text = qualelia.Properties.Resources.BrowseProfibusSymbols;
         linkEditSnifferSymbols.LinkArea = new LinkArea(0, linkEditSnifferSymbols.Text.Length);

         // Both grids share these handlers, so each handler works out its grid from the sender or
         // the row model.
         m_grid.CellValueChanged += new qualelia.Controls.RepositoryCellValueChangedEventHandler(OnCellValueChanged);
         m_grid.View.ShowingEditor += new System.ComponentModel.CancelEventHandler(OnShowingEditor);
         m_grid_Analog.CellValueChanged += new qualelia.Controls.RepositoryCellValueChangedEventHandler(OnCellValueChanged);
         m_grid_Analog.View.ShowingEditor += new System.ComponentModel.CancelEventHandler(OnShowingEditor);

         // One hex editor item is added to both grid repositories so m_Grid_CustomRowCellEdit can
         // assign it in either grid.
         m_crepo_hex = new SimpleButtonHexEditor();
         m_crepo_hex.ShowText = true;
         m_crepo_hex.ShowDropDown = true;
         m_crepo_hex.Name = "HexEdit";
         m_crepo_hex.AllowFocused = false;
         m_crepo_hex.AutoHeight = false;
         m_crepo_hex.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
         m_grid.CRepository.RepositoryItems.Add(m_crepo_hex);
         m_grid_Analog.CRepository.RepositoryItems.Add(m_crepo_hex);

         m_grid.View.CustomRowCellEdit += m_Grid_CustomRowCellEdit;
         m_grid_Analog.View.CustomRowCellEdit += m_Grid_CustomRowCellEdit;
      }

      #region UserControl overrides
      protected override void Dispose(bool disposing)
      {
         if(disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }

            // Dispose on each form raises its Disposed handler, which clears the field and
            // unregisters the form from the main form.
            CloseProfibusWebAPI();
            CloseMessageForm();
         }
         base.Dispose(disposing);
      }
      protected override void UpdateInterface()
      {
         base.UpdateInterface();

         // Both links are disabled for read-only configurations, so no browse or import can write
         // into the grids.
         linkEditSymbols.Enabled = !m_config.IsReadOnly;
         linkEditSnifferSymbols.Enabled = !m_config.IsReadOnly;
      }
      public override void Diagnose(IDiagnoseProvider dp)
      {
         // System modules and an unloaded control send no requests. Requests come from the
         // Profibus form first and from the message form only when the Profibus form is hidden;
         // either form may change the 200 ms default store interval.
         if (m_config == null || m_config.IsSystemModule())
            return;
         try
         {
            int iStoreInterval = 200;
            List<DiagnoseRequest> listRequests = new List<DiagnoseRequest>();
            if (m_formProfibus != null && m_formProfibus.Visible)
               m_formProfibus.Diagnose(dp, listRequests, ref iStoreInterval);
            else if (m_formMessage != null && m_formMessage.Visible)
               m_formMessage.Diagnose(dp, listRequests, ref iStoreInterval);

            // When no requests were collected, the previous token is kept, and exceptions thrown
            // while building requests are swallowed.
            if (listRequests.Count == 0)
               return;
            m_diagnoseToken = dp.SetRequests(listRequests.ToArray(), iStoreInterval);
         }
         catch (Exception) { }
      }
      public override void OnDiagnoseResult(string what, int token, object[] results)
      {
         // Results carrying any other token come from an older request set and are dropped.
         if (token != m_diagnoseToken)
            return;

         if (m_formProfibus != null && m_formProfibus.Visible)
            m_formProfibus.OnDiagnoseResult(results);
         else if (m_formMessage != null && m_formMessage.Visible)
            m_formMessage.OnDiagnoseResult(results);
      }
      public override void OnModelChanged(object sender, object type)
      {
         // The old config is kept so row grids are refreshed only when the base call kept the same
         // config object and the sub module type is DpmSlaveMidRange or CurrentSlaveSystem.
         IoModuleConfig previousConfig = m_config;
         base.OnModelChanged(sender, type);

         if (previousConfig == m_config)
         {
            if (m_config.SubModuleType == ModuleType.DpmSlaveMidRange ||
                m_config.SubModuleType == ModuleType.CurrentSlaveSystem)
            {
               if (m_grid_Analog != null) m_grid_Analog.UpdateRows();
               if (m_grid != null) m_grid.UpdateRows();
            }
         }

         var configSel = m_config as ActiveSlavesConfig;
         // The sniffer link is shown for every config except ActiveSlavesConfig.
         showPanel(configSel == null);

         // S7Operand.English is static, so this setting decides the language of the operand names
         // GetModuleShort builds for every later row.
         S7Operand.English = m_config.IocConfiguration.Language;

         ActiveSlavesEditor.SlavesForm = this;
      }
      public override void OnClosed()
      {
         // The forms are only hidden here and stay alive for reuse; Dispose is what closes them.
         HideProfibusWebAPI();
         HideMessageForm();

         base.OnClosed();

         ActiveSlavesEditor.SlavesForm = null;
      }
      private void showPanel(bool show)
      {
         // Repeated calls with the same state do nothing, which keeps the panel heights from
         // shifting twice. With the designer height of 17, hiding shrinks m_panelAdd from 49 to
         // 32, moves its top from 461 to 478 and grows m_panelSlaves from 451 to 468; showing
         // reverses each step.
         if (m_bIsShowPanel == show)
            return;
         m_bIsShowPanel = show;

         int hdelta = m_bIsShowPanel ? -linkEditSnifferSymbols.Height : linkEditSnifferSymbols.Height;
         m_panelAdd.Height -= hdelta;
         m_panelAdd.Top += hdelta;
         m_panelSlaves.Height += hdelta;
         linkEditSnifferSymbols.Visible = m_bIsShowPanel;
      }

      protected override void UpdatePropertyGridControls(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
      {
         // A BusNr change triggers a reset check on link 1 while the Output tab is active and on
         // link 0 otherwise, and this check runs before the base handler.
         if (e.ChangedItem.PropertyDescriptor.Name == "BusNr")
            MainForm.Instance.CheckForReset(m_config.Links[m_activeTab == ConfigLink.Output ? 1 : 0]);
         base.UpdatePropertyGridControls(sender, e);
      }
      #endregion

      #region Functionality

      #region OPC

      public void OpenProfibusDeviceProperties()
      {
         ShowModuleProperties();
      }

      public string ProfibusHost
      {
         get
         {
            // This cast assumes the loaded config is a SlavesConfig.
            var config = m_config as SlavesConfig;
            return config.Parent.IpAddress;
         }
      }
      public bool ProfibusHostNameOk
      {
         get
         {
            // This always returns true; no host name is checked.
            return true;
         }
      }

      public bool SetBrowseData(OpcProfibusDevice.sOpcProfibusBrowseData bd)
      {
         // Each browse pick is written into the focused row of the matching grid; false means no
         // row was written.
         return EnterIntoGridView(bd.busnr, bd.slavenr, bd.direction, bd.address, bd.bitnr, bd.datatype);
      }
      public ProfibusServerConfig ControlBlockResultView
      {
         get { return ((SlavesConfig)m_config).Parent as ProfibusServerConfig; }
      }

      #endregion

      #region form profibus

      public ProfibusPlcForm ShowProfibusWebAPI()
      {
         // The form is created on the first call only and placed 10 pixels right of and below the
         // parent form. The caller must show it, because this method only returns it.
         if (m_formProfibus == null)
         {
            m_formProfibus = new ProfibusPlcForm(this);

            Point pt = this.ParentForm.Location;
            pt.Offset(10, 10);
            m_formProfibus.Location = pt;

            m_formProfibus.Disposed += new EventHandler(OnDisposedProfibusForm);
            MainForm.Instance.AddOwnedForm(m_formProfibus);
         }
         return m_formProfibus;
      }
      public void CloseProfibusWebAPI()
      {
         // Disposing runs OnDisposedProfibusForm first, and that handler already clears the field.
         if (m_formProfibus != null)
         {
            m_formProfibus.Dispose();
            m_formProfibus = null;
         }
      }
      private void OnDisposedProfibusForm(object sender, EventArgs e)
      {
         // The handler removes ownership and unsubscribes before clearing the field, then gives
         // focus back to the main window when it still exists.
         if (m_formProfibus != null)
         {
            MainForm main = MainForm.Instance;
            if (main != null)
               main.RemoveOwnedForm(m_formProfibus);
            m_formProfibus.Disposed -= new EventHandler(OnDisposedProfibusForm);
            m_formProfibus = null;
            // Sets foqus to main window
            if (main != null && !main.IsDisposed)
               main.Activate();
         }
      }
      private void HideProfibusWebAPI()
      {
         if (m_formProfibus != null)
            m_formProfibus.Hide();
      }
      private void linkEditSymbols_Click(object sender, EventArgs e)
      {
         // This handler does nothing while the message form is visible.
         if (m_formMessage != null && m_formMessage.Visible)
            return;
         // This call moves each grid's focus to its first inactive row so browse picks land there.
         HideMessageForm(true);

         ProfibusPlcForm frm = ShowProfibusWebAPI();

         ActiveSlavesConfig cs = m_config as ActiveSlavesConfig;
         // An ActiveSlavesConfig passes its bus and active slave. A SlavesBusConfig under a
         // CurrentSlaveBus passes its bus with slave -1, and any other config passes false, 0, 0.
         if (cs != null)
            frm.SetBusNr(true, ((SlavesConfig)cs).BusNr, cs.ActiveSlave);
         else
         {
            SlavesBusConfig csb = m_config as SlavesBusConfig;
            if (csb != null && csb.Parent.SubModuleType == ModuleType.CurrentSlaveBus)
               frm.SetBusNr(true, csb.BusNr, -1);
            else
               frm.SetBusNr(false, 0, 0);
         }

         if (!frm.Visible)
            frm.Show();
         frm.Activate();
      }

      private void HideMessageForm(bool b)
      {
         // For each grid this focuses the first row whose Active cell is false. When no such row
         // exists, it focuses the last row and marks the grid full. Example: Active values true,
         // true, false give focus 2 and flag false. All true over 3 rows give focus 2 and flag
         // true. An empty grid gives focus -1 and flag true. Without an Active column, the flag
         // only records whether the grid is empty.
         for (int i = 0; i < 2; i++)
         {
            DevExpress.XtraGrid.Views.Grid.GridView gridview = (i == 0) ? m_grid.View : m_grid_Analog.View;

            m_b_empty_rows[i] = (gridview.DataRowCount == 0);

            GridColumn col_active = gridview.Columns["Active"];
            if (col_active != null)
            {
               gridview.FocusedRowHandle = -1;
               for (int j = 0; j < gridview.DataRowCount; j++)
               {
                  // The cell value is unboxed directly, so the Active column must hold bool
                  // values.
                  if (!((bool)(gridview.GetRowCellValue(j, col_active))))
                  {
                     gridview.FocusedRowHandle = j;
                     break;
                  }
               }
               if (gridview.FocusedRowHandle == -1)
               {
                  gridview.FocusedRowHandle = gridview.DataRowCount - 1;
                  m_b_empty_rows[i] = true;
               }
               else
                  m_b_empty_rows[i] = false;
            }
         }
         if (b)
         {
            // The tab switch happens only when the caller asks for it and tab 0 is selected; the
            // digital page is preferred over the analog page.
            if (m_tabs.SelectedIndex == 0)
            {
               if (m_tabs.TabPages.Contains(m_pageDigital))
                  m_tabs.SelectedTab = m_pageDigital;
               else if (m_tabs.TabPages.Contains(m_pageAnalog))
                  m_tabs.SelectedTab = m_pageAnalog;
            }
         }
      }

      public bool EnterIntoGridView(int busnr, int slavenr, DPDirection direction, int address, int bitnr, DataType datatype)
      {
         DevExpress.XtraGrid.Views.Grid.GridView gridview;
         int iEmpty;
         // ioTBit picks go to the analog page. When the target page is absent, nothing is written
         // and the method returns false.
         if (datatype == DataType.ioTBit)
         {
            if (!m_tabs.TabPages.Contains(m_pageAnalog))
               return false;

            m_pageAnalog.Selected = true;
            gridview = m_grid_Analog.View;
            iEmpty = 1;
         }
         else
         {
            if (!m_tabs.TabPages.Contains(m_pageDigital))
               return false;

            m_pageDigital.Selected = true;
            gridview = m_grid.View;
            iEmpty = 0;
         }

         int irow = gridview.FocusedRowHandle;
         if (irow < 0)
         {  // Because DataRowCount can be zero
            irow = 0;
            gridview.FocusedRowHandle = irow;
         }
         // The flag together with focus on the last row means the last row is already filled, so
         // the user is told that no free signals are left.
         if (m_b_empty_rows[iEmpty] && irow == (gridview.DataRowCount - 1))
         {
            MessageBox.Show(this.ParentForm, qualelia.Properties.Resources.NoMoreFreeSignals, this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         string rowSymbol = GetNameOfModule(gridview.GetRow(irow));
         string rowName = gridview.GetRowCellValue(irow, gridview.Columns["NameWithoutPrefix"]) as string;
         // The name is overwritten only when it is empty or still equals the name generated from
         // the row's current values, so names the user typed survive. For example, a row on bus 1,
         // slave 3 whose name is "1.3 " followed by its operand name gets a new generated name.
         if (string.Compare(rowSymbol, rowName, true) == 0 || string.IsNullOrEmpty(rowName))
         {
            // enter if just advanced to not yet configured row
            string s = GetModuleShort(busnr, slavenr, direction == DPDirection.Output, address, bitnr, datatype);
            gridview.SetRowCellValue(irow, gridview.Columns["NameWithoutPrefix"], s);
         }

         gridview.SetRowCellValue(irow, gridview.Columns["BusNr"], busnr);
         gridview.SetRowCellValue(irow, gridview.Columns["SlaveNr"], slavenr);
         // The direction is stored as its display name, indexed by the enum value.
         gridview.SetRowCellValue(irow, gridview.Columns["DPDirAsString"], DPDirections.Names[(int)direction]);
         gridview.SetRowCellValue(irow, gridview.Columns["Address"], address);
         if (datatype != DataType.ioTBit)
         {
            // The data type is set on the row object first, and its string form is then written
            // through the cell so the grid records the change.
            SlaveAnalogSignal cs = gridview.GetRow(irow) as SlaveAnalogSignal;
            cs.RawDataType = datatype;
            gridview.SetRowCellValue(irow, gridview.Columns["RawDataTypeString"], cs.RawDataTypeString);
         }
         else
         {
            gridview.SetRowCellValue(irow, gridview.Columns["BitNr"], bitnr);
         }

         // re-check for free signals in grid
         m_b_empty_rows[iEmpty] = false;
         // Focus moves to the next row. Example: with 4 rows, writing row 1 focuses row 2, while
         // writing row 3 stays on row 3 and sets the grid's flag to true.
         ++irow;
         if (irow >= gridview.DataRowCount) // Make DataRowCount can be zero
         {
            m_b_empty_rows[iEmpty] = true;
            irow = gridview.DataRowCount - 1;
         }
         gridview.FocusedRowHandle = irow;
         return true;
      }

      private string GetNameOfModule(object row)
      {
         // Analog rows are named with bit -1 and their raw type, digital rows with their bit and
         // ioTBit, and any other row object yields "".
         SlaveAnalogSignal css = row as SlaveAnalogSignal;
         if (css != null)
            return GetModuleShort(css.BusNr, css.SlaveNr, (css.DPDirection == DPDirection.Output), css.Address, -1, css.RawDataType);

         SlaveDigitalSignal cst = row as SlaveDigitalSignal;
         if (cst != null)
            return GetModuleShort(cst.BusNr, cst.SlaveNr, (cst.DPDirection == DPDirection.Output), cst.Address, cst.BitNr, DataType.ioTBit);

         return "";
      }

      private string GetModuleShort(int busnr, int slavenr, bool output, int address, int bitnr, DataType datatype)
      {
         // The result has the form "bus.slave operand", for example "1.3 " followed by the
         // operand's localized name.
         S7Operand s = new S7Operand(output, address, bitnr, datatype);
         return string.Format("{0}.{1} {2}", busnr, slavenr, s.GetLocalizedName());
      }
      #endregion

      #region form message

      public MessageForm ShowMessageForm()
      {
         // This works like ShowProfibusWebAPI: the form is created once, offset 10 pixels from the
         // parent form, and the caller must show it.
         if (m_formMessage == null)
         {
            m_formMessage = new MessageForm(this);

            Point pt = this.ParentForm.Location;
            pt.Offset(10, 10);
            m_formMessage.Location = pt;

            m_formMessage.Disposed += new EventHandler(OnDisposedMessageForm);
            MainForm.Instance.AddOwnedForm(m_formMessage);
         }
         return m_formMessage;
      }

      private void OnDisposedMessageForm(object sender, EventArgs e)
      {
         // Unlike the Profibus handler, this handler does not remove the form from the main form's
         // owned forms.
         if (m_formMessage != null)
         {
            m_formMessage.Disposed -= new EventHandler(OnDisposedMessageForm);
            m_formMessage = null;
            MainForm main = MainForm.Instance;
            if (main != null && !main.IsDisposed)
               main.Activate();
         }
      }

      public void CloseMessageForm()
      {
         if (m_formMessage != null)
            m_formMessage.Dispose();
         m_formMessage = null;
      }

      private void HideMessageForm()
      {
         if (m_formMessage != null)
            m_formMessage.Hide();
      }

      private void linkEditSnifferSymbols_Click(object sender, EventArgs e)
      {
         // This handler does nothing while the Profibus form is visible. The cast passes null for
         // any config that is not a SlavesConfig.
         if (m_formProfibus != null && m_formProfibus.Visible)
            return;
         HideMessageForm(true);

         MessageForm form = ShowMessageForm();
         form.ShowStateMessage(m_config as SlavesConfig);

         if (!form.Visible)
            form.Show(MainForm.Instance.Owner as IWin32Window);
         form.Activate();
      }

      #endregion

      #region add/import datapoints

      public bool AddSlaveSet(List<DHPlcBlockInfoEntry> rows, int busnr, bool importsymbols)
      {
         // bAsked and bRequestNew carry the user's expand answer across all entries, so the
         // question is asked at most once per call. The grid chosen for the last entry decides
         // which tab is selected at the end.
         bool bAsked = false;
         bool bRequestNew = false;

         DevExpress.XtraGrid.Views.Grid.GridView gridview = null;
         Crownwood.DotNetMagic.Controls.TabPage tabpage = null;
         foreach (DHPlcBlockInfoEntry entry in rows)
         {
            bool digital = (entry.datatype == DataType.ioTBit);

            if (digital)
            {
               tabpage = m_pageAnalog;
               gridview = m_grid_Analog.View;
            }
            else
            {
               tabpage = m_pageDigital;
               gridview = m_grid.View;
            }

            // When the page is missing, signals are requested so the page can appear; a refusal
            // ends the import with false.
            if (!m_tabs.TabPages.Contains(tabpage))
               if (!AddSlaveSet_RequestNew(digital, ref bAsked, ref bRequestNew))
                  return false;

            int irow = gridview.FocusedRowHandle;
            if (irow < 0)
            {  // Because DataRowCount can be zero
               irow = 0;
               gridview.FocusedRowHandle = irow;
            }
            // A full grid whose focus is on its last row is expanded, and writing continues at the
            // focus the expansion set, the first of the new rows.
            if (m_b_empty_rows[digital ? 1 : 0] && irow == (gridview.DataRowCount - 1))
            {
               if (!AddSlaveSet_RequestNew(digital, ref bAsked, ref bRequestNew))
                  return false;
               irow = gridview.FocusedRowHandle;
            }

            if (digital)
            {
               SlaveDigitalSignal css = gridview.GetRow(irow) as SlaveDigitalSignal;
               if(css == null)
                  return false;
               // With importsymbols and a non-empty symbol, the symbol becomes the name and the
               // name becomes the comment; otherwise the two are swapped the other way.
               if (importsymbols && !string.IsNullOrEmpty(entry.symbol))
               {
                  css.NameWithoutPrefix = entry.symbol;
                  css.Comment1 = entry.name;
               }
               else
               {
                  css.NameWithoutPrefix = entry.name;
                  css.Comment1 = entry.symbol;
               }
               css.BusNr = busnr;
               css.SlaveNr = entry.slavenr;
               css.DPDirection = entry.direction ? DPDirection.Output : DPDirection.Input;
               // entry.offset counts bits. Offset 13 gives address 1 and bit 5.
               css.Address = entry.offset / 8;
               css.BitNr = entry.offset % 8;
               css.Active = true;
            }
            else
            {
               SlaveAnalogSignal css = gridview.GetRow(irow) as SlaveAnalogSignal;
               if(css == null)
                  return false;
               if (importsymbols && !string.IsNullOrEmpty(entry.symbol))
               {
                  css.NameWithoutPrefix = entry.symbol;
                  css.Comment1 = entry.name;
               }
               else
               {
                  css.NameWithoutPrefix = entry.name;
                  css.Comment1 = entry.symbol;
               }
               css.BusNr = busnr;
               css.SlaveNr = entry.slavenr;
               css.DPDirection = entry.direction ? DPDirection.Output : DPDirection.Input;
               // Analog rows keep only the byte address; offset 16 gives address 2.
               css.Address = entry.offset / 8;
               css.RawDataType = entry.datatype;
               css.Active = true;
            }

            // re-check for free signals in grid
            m_b_empty_rows[digital ? 1 : 0] = false;
            ++irow;
            if (irow >= gridview.DataRowCount)  // Make DataRowCount can be zero
            {
               m_b_empty_rows[digital ? 1 : 0] = true;
               irow = gridview.DataRowCount - 1;
            }
            gridview.FocusedRowHandle = irow;
         }

         // An empty entry list leaves gridview null and returns false without touching the layout.
         if (gridview == null)
            return false;

         (m_grid.View as DevExpress.XtraGrid.Views.Base.BaseView).LayoutChanged();
         (m_grid_Analog.View as DevExpress.XtraGrid.Views.Base.BaseView).LayoutChanged();

         if (m_tabs.SelectedTab != tabpage)
            m_tabs.SelectedTab = tabpage;
         return true;
      }

      private bool AddSlaveSet_RequestNew(bool digital, ref bool bAsked, ref bool bRequest)
      {
         // Only the first call shows the dialog. After "No", this and every later call in the same
         // import return false without asking again.
         if (!bAsked)
         {
            bAsked = true;
            DialogResult res = MessageBox.Show(this.ParentForm, qualelia.Properties.Resources.NoMoreFreeSignalsExpand, this.ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (res == DialogResult.No)
            {
               bRequest = false;
               return false;
            }
            bRequest = true;
         }
         if (!bRequest)
            return false;

         SlavesConfig css = m_config as SlavesConfig;
         if(css == null)
            return false;

         bool bRequestNew = false;
         if (digital)
         {
            // The ioTBit case, which fills m_grid_Analog, grows NrDigitalSignals; the other case
            // grows NrAnalogSignals. Each expansion adds 32 signals, and going up from 0 also
            // triggers a template change.
            bRequestNew = (css.NrDigitalSignals == 0);
            css.NrDigitalSignals += 32;
         }
         else
         {
            bRequestNew = (css.NrAnalogSignals == 0);
            css.NrAnalogSignals += 32;
         }
         if (bRequestNew)
            OnModelTemplateChanged();
         UpdateData();

         DevExpress.XtraGrid.Views.Grid.GridView gridview = digital ? m_grid_Analog.View : m_grid.View;
         // Focus moves to the first of the 32 new rows, for example row 32 when the grid now has
         // 64 rows.
         gridview.FocusedRowHandle = gridview.DataRowCount - 32;
         return true;
      }

      public string AddSignalName(string name)
      {
         // The dialog's FormsName is returned whatever the dialog result was.
         AddSignal dlg = new AddSignal(name);
         dlg.ShowDialog(MainForm.Instance);
         name = dlg.FormsName;
         dlg.Dispose();
         return name;
      }

      #endregion

      #region events

      private void OnCellValueChanged(object obj, qualelia.Controls.RepositoryCellValueChangedEventArgs e)
      {
         if (e.RowModel == null)
            return;

         // workaround: setting on Editing, we need to trigger setting Address also if RawDataTypeString is set
         if (e.Column == "RawDataTypeString")
         {
            // Address is reassigned on RawDataTypeString changes even when the row is being
            // deleted.
            SlaveAnalogSignal cs = e.RowModel as SlaveAnalogSignal;
            if (cs != null)
            {
               int iaddress = cs.Address;
               cs.Address = iaddress;
            }
         }

         if (e.IsDeleting)
            return;
         // Editing any addressing column marks the row Active.
         if (e.Column == "BusNr" || e.Column == "SlaveNr" || e.Column == "DPDirAsString" || e.Column == "Address" || e.Column == "RawDataTypeString" || e.Column == "BitNr")
            e.RowModel.Active = true;
      }

      protected void OnShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
      {
         DevExpress.XtraGrid.Views.Grid.GridView gv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
         if (gv == null)
            return;

         string sColName = gv.FocusedColumn.FieldName;
         DPDirection direction = DPDirections.FromString(gv.GetRowCellValue(gv.FocusedRowHandle, "DPDirAsString") as string);
         // Rows in an error direction lock Address and BitNr, and InputError rows also lock BusNr.
         // The redundancy rule below does not apply to these rows.
         if (direction == DPDirection.InputError || direction == DPDirection.OutputError || direction == DPDirection.ExtConfigError || direction == DPDirection.ParamError)
         {
            if (sColName == "Address" || sColName == "BitNr" || (direction == DPDirection.InputError && sColName == "BusNr"))
               e.Cancel = true;
            return;
         }

         SlavesBusConfig sds = m_config as SlavesBusConfig;
         // In redundancy mode, BusNr can be edited only on ModuleDiag rows, and only for
         // SlavesBusConfig.
         if (sds != null && sds.Parent.RedundancyMode && sColName == "BusNr" && direction != DPDirection.ModuleDiag)
            e.Cancel = true;
      }

      private void m_Grid_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
      {
         DevExpress.XtraGrid.Views.Grid.GridView gridview = sender as DevExpress.XtraGrid.Views.Grid.GridView;
         if (gridview == null)
            return;

         if (e.Column.FieldName != "Address")
            return;

         SlaveSignal mc = gridview.GetRow(e.RowHandle) as SlaveSignal;
         if (mc == null)
            return;

         // Only the Address cell of ModuleDiag, SlaveStatus23 and SlaveStatus23_Text rows gets the
         // hex editor; all other cells keep their default editor.
         if (mc.DPDirection == DPDirection.ModuleDiag || mc.DPDirection == DPDirection.SlaveStatus23 ||
            mc.DPDirection == DPDirection.SlaveStatus23_Text)
         e.RepositoryItem = m_crepo_hex;
      }

      protected override void ComposeModuleWarningInfo(ModuleWarningInfoEventArgs info,
                                                      ConfigLink configLink, bool isReadOnly)
      {
         base.ComposeModuleWarningInfo(info, configLink, isReadOnly);

         // Warning type 4 applies to every config. ".Redundancy" is added for redundant parents.
         info.warningType = 4;

         var cs = m_config as SlavesConfig;
         if (cs != null)
         {
            if (cs.Parent.RedundancyMode)
               info.warningText = info.warningText + ".Redundancy";

            var csj = m_config as ActiveSlavesConfig;
            // Only the output link of a DpmSlaveMidRange ActiveSlavesConfig under an
            // ActiveSlavesServerConfig gets type 5.
            if(configLink == ConfigLink.Output && csj != null && m_config.SubModuleType == ModuleType.DpmSlaveMidRange)
            {
               var active = ((SlavesConfig)csj).Parent as ActiveSlavesServerConfig;
               if (active != null)
               {
                  info.warningType = 5;
                  // Bus 0 reads the bus 0 flag; any other bus number reads the bus 1 flag.
                  if (((SlavesConfig)csj).BusNr == 0 ? active.EnableDefaultValuesOutputBus0 : active.EnableDefaultValuesOutputBus1)
                     info.warningText = info.warningText + ".WithDefaults";
               }
            }
         }
      }
      #endregion
      
      #region component designer generated code

      private System.ComponentModel.IContainer components = null;
      private qualelia.Controls.StatusLabel m_panelAdd;
      private System.Windows.Forms.LinkLabel linkEditSnifferSymbols;
      private System.Windows.Forms.LinkLabel linkEditSymbols;

      /// <summary>
      /// The link texts set here are replaced by resource strings in the constructor. m_panelAdd is
      /// moved to child index 0 of m_panelMain.
      /// </summary>
      private void InitializeComponent()
      {
         this.m_panelAdd = new qualelia.Controls.StatusLabel();
         this.linkEditSnifferSymbols = new System.Windows.Forms.LinkLabel();
         this.linkEditSymbols = new System.Windows.Forms.LinkLabel();
         this.m_tabs.SuspendLayout();
         this.m_panelMain.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.m_ProRot)).BeginInit();
         this.m_pageDigital.SuspendLayout();
         this.m_pageAnalog.SuspendLayout();
         this.m_panelAdd.SuspendLayout();
         this.SuspendLayout();
         // 
         // m_tabs
         // 
         this.m_tabs.Controls.SetChildIndex(this.m_panelMain, 0);
         // 
         // m_panelMain
         // 
         this.m_panelMain.Controls.Add(this.m_panelAdd);
         this.m_panelMain.Controls.SetChildIndex(this.m_panelSlaves, 0);
         this.m_panelMain.Controls.SetChildIndex(this.m_ProRot, 0);
         this.m_panelMain.Controls.SetChildIndex(this.m_panelAdd, 0);
         // 
         // m_panelSlaves
         // 
         this.m_panelSlaves.Size = new System.Drawing.Size(338, 451);
         // 
         // m_panelAdd
         // 
         this.m_panelAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.m_panelAdd.BorderColor = System.Drawing.SystemColors.ControlDark;
         this.m_panelAdd.Controls.Add(this.linkEditSnifferSymbols);
         this.m_panelAdd.Controls.Add(this.linkEditSymbols);
         this.m_panelAdd.Location = new System.Drawing.Point(16, 461);
         this.m_panelAdd.Name = "addPanel";
         this.m_panelAdd.Size = new System.Drawing.Size(338, 49);
         this.m_panelAdd.TabIndex = 7;
         // 
         // linkEditSnifferSymbols
         // 
         this.linkEditSnifferSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.linkEditSnifferSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
         this.linkEditSnifferSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
         this.linkEditSnifferSymbols.Location = new System.Drawing.Point(3, 25);
         this.linkEditSnifferSymbols.Name = "linkEditSnifferSymbols";
         this.linkEditSnifferSymbols.Size = new System.Drawing.Size(325, 17);
         this.linkEditSnifferSymbols.TabIndex = 1;
         this.linkEditSnifferSymbols.TabStop = true;
         this.linkEditSnifferSymbols.Text = "Browse PROFIBUS symbols";
         this.linkEditSnifferSymbols.UseCompatibleTextRendering = true;
         this.linkEditSnifferSymbols.Click += new System.EventHandler(this.linkEditSnifferSymbols_Click);
         // 
         // linkEditSymbols
         // 
         this.linkEditSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.linkEditSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
         this.linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
         this.linkEditSymbols.Location = new System.Drawing.Point(3, 8);
         this.linkEditSymbols.Name = "linkEditSymbols";
         this.linkEditSymbols.Size = new System.Drawing.Size(325, 17);
         this.linkEditSymbols.TabIndex = 0;
         this.linkEditSymbols.TabStop = true;
         this.linkEditSymbols.Text = "Browse PROFIBUS";
         this.linkEditSymbols.UseCompatibleTextRendering = true;
         this.linkEditSymbols.Click += new System.EventHandler(this.linkEditSymbols_Click);
         // 
         // SlavesGenericModuleControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Name = "DpmsGenericModuleControl";
         this.m_tabs.ResumeLayout(false);
         this.m_panelMain.ResumeLayout(false);
         this.m_panelMain.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.m_ProRot)).EndInit();
         this.m_pageDigital.ResumeLayout(false);
         this.m_pageAnalog.ResumeLayout(false);
         this.m_panelAdd.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion
      #endregion

      #region fields

      private SimpleButtonHexEditor m_crepo_hex;

      /// <summary>
      /// This flag matches whether the sniffer link is visible; it starts true, as in the designer
      /// layout.
      /// </summary>
      private bool m_bIsShowPanel;

      /// <summary>
      /// Index 0 is m_grid and index 1 is m_grid_Analog. True means no free row is left and focus
      /// sits on a row that is already used.
      /// </summary>
      private bool[] m_b_empty_rows;

      /// <summary>
      /// This field is null until ShowProfibusWebAPI runs and is cleared again when the form is
      /// disposed.
      /// </summary>
      private qualelia.ControlApplet.ProfibusPlcForm m_formProfibus;

      /// <summary>
      /// This field is null until ShowMessageForm runs and is cleared again when the form is
      /// disposed.
      /// </summary>
      private qualelia.ControlApplet.MessageForm m_formMessage;
     
      #endregion
   }
}
