/*
 * Replaces the base control's analog page grid with a DataExchangeGrid and registers itself as
 * ActiveSlavesEditor.SlavesForm while a model is loaded, clearing that on close. Editor locking,
 * the BusNr reset check and warning info follow the same rules as SlavesGenericModuleControl, but
 * the warning type is 3.
 */
using System;
using System.Collections.Generic;

using qualelia;
using qualelia.IoConfiguration;
using qualelia.Controls;

using DevExpress.XtraGrid.Columns;

namespace qualelia.Data
{
   internal class SlavesGenericModuleControl2 : GenericModuleControl, IDataExchange
   {
      public SlavesGenericModuleControl2() : base()
      {
         // The RowsChanged handler is unhooked before the old grid is disposed and then attached
         // to the new grid. ShowingEditor is hooked only on the new grid.
         m_grid_Analog.RowsChanged -= new EventHandler<RowsChangedEventArgs>(OnGridRowsChanged);
         m_pageAnalog.Controls.Remove(m_grid_Analog);
         m_grid_Analog.Dispose();
         m_grid_Analog = new DataExchangeGrid();
         m_grid_Analog.Dock = System.Windows.Forms.DockStyle.Fill;
         m_pageAnalog.Controls.Add(m_grid_Analog);
         m_grid_Analog.RowsChanged += new EventHandler<RowsChangedEventArgs>(OnGridRowsChanged);

         m_grid_Analog.View.ShowingEditor += new System.ComponentModel.CancelEventHandler(OnShowingEditor);
      }

      public override void OnModelChanged(object sender, object type)
      {
         base.OnModelChanged(sender, type);
         ActiveSlavesEditor.SlavesForm = this;
      }

      public override void OnClosed()
      {
         base.OnClosed();
         ActiveSlavesEditor.SlavesForm = null;
      }

      public string AddSignalName(string name)
      {
         AddSignal dlg = new AddSignal(name);
         dlg.ShowDialog(MainForm.Instance);
         name = dlg.FormsName;
         dlg.Dispose();
         return name;
      }

      protected void OnShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
      {
         DevExpress.XtraGrid.Views.Grid.GridView gv = sender as DevExpress.XtraGrid.Views.Grid.GridView;
         if (gv == null)
            return;

         string sColName = gv.FocusedColumn.FieldName;
         DPDirection direction = DPDirections.FromString(gv.GetRowCellValue(gv.FocusedRowHandle, "DPDirAsString") as string);
         // Error directions lock Address and BitNr, and InputError rows also lock BusNr.
         if (direction == DPDirection.InputError || direction == DPDirection.OutputError || direction == DPDirection.ExtConfigError || direction == DPDirection.ParamError)
         {
            if (sColName == "Address" || sColName == "BitNr" || (direction == DPDirection.InputError && sColName == "BusNr"))
               e.Cancel = true;
            return;
         }

         SlavesConfig sds = m_config as SlavesConfig;
         // In redundancy mode, BusNr can be edited only on ModuleDiag rows. The cast expects a
         // SlavesConfig.
         if (sds.Parent.RedundancyMode && sColName == "BusNr" && direction != DPDirection.ModuleDiag)
            e.Cancel = true;
      }

      protected override void UpdatePropertyGridControls(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
      {
         // Link 1 is checked while the Output tab is active, otherwise link 0, and the check runs
         // before the base handler.
         if (e.ChangedItem.PropertyDescriptor.Name == "BusNr")
            MainForm.Instance.CheckForReset(m_config.Links[m_activeTab == ConfigLink.Output ? 1 : 0]);
         base.UpdatePropertyGridControls(sender, e);
      }

      protected override void ComposeModuleWarningInfo(ModuleWarningInfoEventArgs info,
                                                      ConfigLink configLink, bool isReadOnly)
      {
         base.ComposeModuleWarningInfo(info, configLink, isReadOnly);

         // The type is always 3, with ".Redundancy" added for redundant parents.
         info.warningType = 3;

         var cs = m_config as SlavesConfig;
         if (cs != null)
         {
            if (cs.Parent.RedundancyMode)
               info.warningText = info.warningText + ".Redundancy";
         }
      }
   }
}
