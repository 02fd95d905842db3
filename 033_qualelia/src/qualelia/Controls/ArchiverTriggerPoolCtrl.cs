/*
 * Lets the user choose which digital output signals and external triggers make up the start or
 * stop trigger pool of an archiver configuration, shown in a grid grouped by module. iomax picks
 * the pool from its argument and rebuilds the row list from the IO configuration and the archiver
 * configuration; the grid is bound to that same list, so grid edits change the rows' Active flags
 * in place. iomay copies the edge or level choice and the active rows back into the pool through
 * ApplyChanges. The module name lookup is static, so every instance shares it and each rebuild
 * refills it.
 */
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.Utility;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace qualelia.Controls
{
    public partial class ArchiverTriggerPoolCtrl : UserControl, ibagl, iomeg
    {
        /// <summary>
        /// One grid row; the designer binds columns to its properties by FieldName, and Active is
        /// the only one the grid writes to.
        /// </summary>
        private class TriggerSignal : IComparable<TriggerSignal>
        {
            protected bool bActive;
            protected bool bAvailable;
            protected SignalId id;
            protected CSignal signal;

            public TriggerSignal(CSignal signal, bool bActive )
            {
                this.bActive = bActive;
                this.signal = signal;
				id = signal.Id;
				bAvailable = signal.Valid;

            }

			/// <summary>
			/// Row for a pool id with no matching signal in the IO configuration: it counts as
			/// active but unavailable, and its Name and Comment are empty because there is no
			/// signal.
			/// </summary>
			public TriggerSignal(SignalId id)
			{
				bActive = true;
				signal = null;
				this.id = id;
				bAvailable = false;
			}

			public bool Active
			{
				get { return bActive; }
				set { bActive = value; }
			}

			public bool Available
			{
				get { return bAvailable; }
			}

		    public virtual bool IsExternal { get { return false; } }

            public virtual bool IsUnSynchronized { get { return false; } }

            public SignalId Id
			{
				get { return id; }
			}

			public virtual string IdString
			{
				get { return id.ToString(); }
			}

			public virtual string Name
			{
				get	{ return signal == null ? "" : signal.Name;	}
			}

			public  string Comment
			{
				get	{ return signal == null ? "" : signal.Comment1;	}
			}

			/// <summary>
			/// Filled by GetAllActiveSignals with keys of module number, e.g. module 3 named "Out"
			/// gives "(3) Out"; ids from modules not in it get an empty Module and so share one
			/// group.
			/// </summary>
			internal static Dictionary<uint, string> ModuleNames = new Dictionary<uint, string>();

			public virtual string Module
			{
				get
				{
					string sRes;
					if (ModuleNames.TryGetValue(id.ModuleNr, out sRes))
						return sRes;
					return "";
				}
			}

			/// <summary>
			/// External rows sort before internal ones; among external rows synchronized ones come
			/// first, then by Module text, then by Id. Only SetupExternalSignals sorts, and it
			/// sorts external rows only.
			/// </summary>
			public int CompareTo(TriggerSignal other)
			{
			    if (IsExternal != other.IsExternal)
			    {
                    if (!IsExternal)
                        return 1;
                    return -1;
			    }
                if (IsExternal)
                {
                    if (IsUnSynchronized != other.IsUnSynchronized)
                    {
                        if (!IsUnSynchronized)
                            return -1;
                        return 1;
                    }
                    int res = Module.CompareTo(other.Module);
                    if (res != 0)
                        return res;
                }
                return Id.CompareTo(other.Id);
			}
        }

        /// <summary>
        /// Row standing for all signals of one external module, so IdString shows "[5.*]" for
        /// module 5. Its Module text is built once here from the slave name, with a different key
        /// for unsynchronized triggers.
        /// </summary>
        private class ExternalTriggerSignal : TriggerSignal
        {
            protected ExternalTrigger trigger;
            private string modName;
            public ExternalTriggerSignal(ExternalTrigger trigger, bool bActive, bool bAvailable)
                : base(new SignalId(trigger.ModuleNr, 0, true))
            {
                this.trigger = trigger;
                this.bActive = bActive;
                this.bAvailable = bAvailable;
                modName = ibalm.ibaa(trigger.IsUnSynchronized ? "MS_UnSyncedStation" : "MS_Station", trigger.SlaveName);
            }

            public ExternalTrigger Trigger { get { return trigger; } }

            public override bool IsExternal { get { return true; } }

            public override bool IsUnSynchronized { get { return trigger.IsUnSynchronized; } }

            public override string Name
            {
                get { return trigger.ModuleName; }
            }

            public override string IdString
            {
                get { return "[" + id.ModuleNr + ".*]"; }
            }

            public override string Module
            {
                get { return modName; }
            }
        }

        /// <summary>
        /// Only modules of this type supply signals in GetAllActiveSignals.
        /// </summary>
        private const int AnalogDigOutModuleType = 119;

        private TriggerPoolConfiguration triggerPool;
        private CIoConfig ioConfig;
        private List<TriggerSignal> signals;
        private ArchiverConfiguration archiverConfig;
        private bool bAddressesChanged;
        private bool bLocked;
        /// <summary>
        /// Set after a group row double click so that OnGridRowAllowEvent refuses the next group
        /// collapse once.
        /// </summary>
        private bool bTempIgnoreEvents;
		public ArchiverTriggerPoolCtrl()
		{
			InitializeComponent();
			signals = new List<TriggerSignal>();
			// The list object is never replaced, only cleared and refilled, so RefreshDataSource
			// is enough to show changes.
			grid.DataSource = signals;
		}
	    #region IControl implementation



        public void iomax(object o)
        {
            ibagr args = (ibagr)o;
            TriggerPoolConfiguration triggerPool = args.ibae ? args.ibac.StopTrigger.TriggerPool : args.ibac.StartTrigger.TriggerPool;
            bLocked = args.ibac.Locked;
            archiverConfig = args.ibab;
            ioConfig = args.amk;

            // Reloads only when locked or when a different pool object arrives; a repeated call
            // with the same pool while unlocked keeps the user's unsaved grid edits.
            if (!(bLocked || triggerPool != this.triggerPool))
                return;

            this.triggerPool = triggerPool;
            rbRising.Checked = !this.triggerPool.LevelTrigger;
            rbLevel.Checked = this.triggerPool.LevelTrigger;

            SetupSignals(ioConfig, archiverConfig);
	        grid.RefreshDataSource();
		}

        /// <summary>
        /// Does nothing while locked, so a locked configuration is never written back.
        /// </summary>
        public void iomay()
        {
            if (bLocked)
                return;
            triggerPool.LevelTrigger = rbLevel.Checked;
            ApplyChanges();
        }

        #endregion

        /// <summary>
        /// Locking disables both the top panel buttons and grid editing.
        /// </summary>
        public void ibaby()
        {
            pnlTop.Enabled = !bLocked;
            gridView.OptionsBehavior.Editable = !bLocked;
        }
        #region Data manipulation

		/// <summary>
		/// Merges the IO signals and the pool's ids, and the merge assumes both lists are ordered
		/// by id. Example with ids A&lt;B&lt;C&lt;D, signals [A,B,C] and pool [B,D]: A is added
		/// inactive, B matches and is added active, C inactive, then the signal list runs out and D
		/// is added as an id-only unavailable row. Unmatched invalid signals are dropped, while a
		/// matched invalid one still appears, unavailable.
		/// </summary>
		private void SetupSignals(CIoConfig config, ArchiverConfiguration archiverConfig)
		{
			// fill the list 
			signals.Clear();
			List<CSignal> allActiveSignals = GetAllActiveSignals(config);
			List<SignalId> checkedSignalIds = triggerPool.Signals;
			int i = 0, j = 0;
			while (i < allActiveSignals.Count || j < checkedSignalIds.Count)
			{
				if (i >= allActiveSignals.Count)
				{
					for (; j < checkedSignalIds.Count; j++)
						signals.Add(new TriggerSignal(checkedSignalIds[j]));
					break;
				}
				if (j >= checkedSignalIds.Count)
				{
					for (; i < allActiveSignals.Count; i++)
					{
						if (allActiveSignals[i].Valid)
							signals.Add(new TriggerSignal(allActiveSignals[i], false));
					}
					break;
				}
				// Pool ids below the current signal have no signal and become unavailable rows.
				while (j < checkedSignalIds.Count && checkedSignalIds[j] < allActiveSignals[i].Id)
					signals.Add(new TriggerSignal(checkedSignalIds[j++]));
				if (j >= checkedSignalIds.Count)
					continue;
				while (i < allActiveSignals.Count && allActiveSignals[i].Id < checkedSignalIds[j])
				{
					if (allActiveSignals[i].Valid)
						signals.Add(new TriggerSignal(allActiveSignals[i], false));
					i++;
				}
				if (i >= allActiveSignals.Count)
					continue;
				// Equal ids give an active row; its availability follows the signal's Valid flag.
				while (i < allActiveSignals.Count && j < checkedSignalIds.Count && checkedSignalIds[j] == allActiveSignals[i].Id)
				{
					signals.Add(new TriggerSignal(allActiveSignals[i], true));
					i++; j++;
				}
			}

			// External rows always follow the internal ones in the list.
			SetupExternalSignals(archiverConfig);
		}



		/// <summary>
		/// Every known external trigger first becomes an inactive, available row; each pool trigger
		/// then either marks its IsSame match active or is appended as active and unavailable.
		/// </summary>
		private void SetupExternalSignals(ArchiverConfiguration arch)
		{
			int totalCount = arch.ExternalTriggers.Count + arch.UnSyncedExternalTriggers.Count + triggerPool.ExternalTriggers.Count;
			if (totalCount == 0)
				return;

			// create a list that contains all possible external triggers
			List<ExternalTrigger> allExternalSignals = GetAllExternalTriggers(arch.ExternalTriggers, arch.UnSyncedExternalTriggers);

            // Capacity is only a size hint; the list may grow past it when pool triggers are
            // appended.
            List<TriggerSignal> extSigs = new List<TriggerSignal>(Math.Max(allExternalSignals.Count, triggerPool.ExternalTriggers.Count));
            // compare with triggers in triggerPool
		    foreach (ExternalTrigger t in allExternalSignals)
		        extSigs.Add(new ExternalTriggerSignal(t, false, true));

		    bool bUnsorted = false;
            foreach (ExternalTrigger et in triggerPool.ExternalTriggers)
            {
                bool bSame = false;
                foreach (ExternalTriggerSignal eas in extSigs)
                {
                    if (et.IsSame(eas.Trigger))
                    {
                        eas.Active = true;
                        bSame = true;
                        break;
                    }
                }
                if (!bSame)
                {
                    extSigs.Add(new ExternalTriggerSignal(et, true, false));
                    bUnsorted = true;
                }
            }
            // Sorting happens only when unavailable rows were appended, so otherwise the order
            // stays synchronized first, then unsynchronized, as merged.
            if (bUnsorted)
                extSigs.Sort();
            signals.AddRange(extSigs);
            
		}

		
		/// <summary>
		/// Keeps every synchronized trigger, and adds an unsynchronized one only if IsSame matches
		/// nothing already in the list, including unsynchronized triggers added before it.
		/// </summary>
		private List<ExternalTrigger> GetAllExternalTriggers(List<ExternalTrigger> synced, List<ExternalTrigger> unSynced)
		{
			List<ExternalTrigger> allExternalSignals = new List<ExternalTrigger>(synced.Count + unSynced.Count);
			allExternalSignals.AddRange(synced);
			foreach (var t in unSynced)
			{
				bool bSame = false;
				foreach (var ot in allExternalSignals)
				{
					if (t.IsSame(ot))
					{
						bSame = true;
						break;
					}
				}
				if (!bSame)
					allExternalSignals.Add(t);
			}
			return allExternalSignals;
		}

		/// <summary>
		/// Clears and refills the shared module names as a side effect, so Module values of
		/// existing rows change with each rebuild.
		/// </summary>
		private List<CSignal> GetAllActiveSignals(CIoConfig config)
		{
            TriggerSignal.ModuleNames.Clear();
			List<CSignal> allActiveSignals = new List<CSignal>();
			foreach (CModule mod in config.Modules)
			{
				if (mod.ModuleType == AnalogDigOutModuleType)
				{
					allActiveSignals.AddRange(mod.Digital);
					TriggerSignal.ModuleNames.Add((uint)mod.ModuleNr, string.Format("({0}) {1}", mod.ModuleNr, mod.Name));
				}
			}
			return allActiveSignals;
		}
		
		#endregion

		#region Update

		/// <summary>
		/// Rewrites both pool lists from scratch in row order, so rows removed by the Remove button
		/// drop out of the pool here.
		/// </summary>
		private void ApplyChanges()
		{

			triggerPool.Signals.Clear();
			triggerPool.ExternalTriggers.Clear();
			foreach (TriggerSignal p in signals)
			{
				if (p.Active)
				{
					if (p.IsExternal)
					{
                        var ets = (ExternalTriggerSignal)p;
						triggerPool.ExternalTriggers.Add(ets.Trigger);
					}
					else
						triggerPool.Signals.Add(p.Id);
				}
			}
		}

		/// <summary>
		/// Blocks the check editor on unavailable rows, so their Active value cannot be changed by
		/// typing or clicking into the cell.
		/// </summary>
		private void OnGridEditorShowing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (gridView.FocusedColumn != colActive)
				return;

			var row = gridView.GetRow(gridView.FocusedRowHandle) as TriggerSignal;
			if (row != null && !row.Available)
				e.Cancel = true;
		}

        /// <summary>
        /// Left click on the Active column, only with the default cursor and when unlocked. A cell
        /// click sets every selected, available data row to the inverse of the focused row's value;
        /// a header click copies the focused row's value to the visible rows after it.
        /// </summary>
        protected void OnGridMouseUp(object sender, MouseEventArgs e) 
        { 
            var view = sender as GridView;
            if (view == null || e.Button != MouseButtons.Left || Cursor.Current != Cursors.Default) 
                return; 
            
            GridHitInfo info = view.CalcHitInfo(new Point(e.X, e.Y)); 
            GridColumn column = info.Column; 
            if (column != colActive) 
                return; 
            
            if (bLocked) 
                return;
            
            int iRow = view.FocusedRowHandle; 
            // int.MinValue is the grid's handle for no focused row; the auto filter row has no
            // signal behind it.
            if (iRow == int.MinValue || view.IsFilterRow(iRow)) 
                return; 
            
            object signalAvailable = view.GetRowCellValue(iRow, colAvailable); 
            if ((signalAvailable is bool) && !(bool)signalAvailable) 
                return;
            
            if (info.InRowCell) 
            { 
                object o = view.GetRowCellValue(iRow, column); 
                bool b = !(bool)o; 
                view.BeginUpdate(); 
                foreach (int row in view.GetSelectedRows()) 
                { 
                    if (view.IsDataRow(row) && ((bool)view.GetRowCellValue(row, colAvailable))) 
                    { 
                        view.SetRowCellValue(row, column, b); 
                    } 
                } 
                view.EndUpdate(); 
                return;
            }
            
            if (info.InColumn)
            { 
                object o = view.GetRowCellValue(iRow, column); 
                view.BeginUpdate(); 
                // The loop ends at the first row that is not a data row, such as the next group
                // row, so a header click only reaches the rest of the focused row's group.
                for (int row = view.GetNextVisibleRow(iRow); view.IsDataRow(row); row = view.GetNextVisibleRow(row)) 
                { 
                    if ((bool)view.GetRowCellValue(row, colAvailable)) 
                        view.SetRowCellValue(row, column, o); 
                } 
                view.EndUpdate(); 
            } 
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift rows still to be checked; the pool itself
        /// changes only when ApplyChanges runs.
        /// </summary>
        private void OnRemoveUnavailableSignalsClick(object sender, EventArgs e)
        {
            for (int i = signals.Count-1 ; i >= 0; i--)
            {
                if (!signals[i].Available)
                    signals.RemoveAt(i);
            }
	        grid.RefreshDataSource();
        }

        /// <summary>
        /// Toggles all available rows of the double clicked module group: the new value is the
        /// inverse of the first such row's Active, so a mixed group becomes uniform.
        /// </summary>
        private void OnGridDoubleClick(object sender, EventArgs e)
		{
            var view = sender as GridView;
            if (view == null)
				return;

			if (bLocked)
				return;

			Point pt = grid.PointToClient(Cursor.Position);
			GridHitInfo info = view.CalcHitInfo(pt);
			if (!view.IsGroupRow(info.RowHandle))
				return;
			string module = view.GetGroupRowValue(info.RowHandle) as string;
			if (String.IsNullOrEmpty(module))
				return;
			bool bFirst = true;
			bool bSelected = false;
            foreach (TriggerSignal ts in signals)
			{
				if (ts.Available && ts.Module == module)
				{
					if(bFirst) 
					{
						bSelected = !ts.Active;
						bFirst = false;
					}
					ts.Active = bSelected;
				}
			}
			grid.RefreshDataSource();
			// The double click also asks the grid to collapse the group; this flag makes the
			// collapse handler refuse that one request.
			bTempIgnoreEvents = true;
		}

		/// <summary>
		/// Allows the collapse unless the flag is set, and clears the flag either way so only one
		/// collapse is refused.
		/// </summary>
		private void OnGridRowAllowEvent(object sender, RowAllowEventArgs e) 
		{
			e.Allow = !bTempIgnoreEvents;
			bTempIgnoreEvents = false;
		}
		#endregion

		/// <summary>
		/// For groups whose first child is an external row, replaces the default group caption with
		/// the bare group value.
		/// </summary>
		private void OnCustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
		{
            int iChildRowHandle = gridView.GetChildRowHandle(e.RowHandle, 0);
			if (gridView.GetRow(iChildRowHandle) is ExternalTriggerSignal)
			{
				GridGroupRowInfo info = e.Info as GridGroupRowInfo;
				if (info != null)
					info.GroupText = info.EditValue as string;
			}
		}

        /// <summary>
        /// Colours only data rows that are neither selected nor focused: red for unavailable, lime
        /// for active, default otherwise.
        /// </summary>
        private void OnRowStyle(object sender, RowStyleEventArgs e)
        {
            if ((e.State & GridRowCellState.Selected) != GridRowCellState.Selected && (e.State & GridRowCellState.Focused) != GridRowCellState.Focused && !gridView.IsGroupRow(e.RowHandle))
            {
                var row = gridView.GetRow(e.RowHandle) as TriggerSignal;
                if (row == null) return;
                if (!row.Available)
                    e.Appearance.BackColor = Color.Red;
                else if (row.Active)
                    e.Appearance.BackColor = Color.Lime;
            }
        }

        /// <summary>
        /// Asks the diagnose provider for the current external triggers; a null provider or a
        /// result that is not a trigger list leaves everything unchanged. Errors are logged and
        /// shown with the button's text as title.
        /// </summary>
        private void OnClicked(object sender, EventArgs e)
        {
            try
            {
                IArchiverDiagnoseProvider p = ibagn.Instance.CreateDiagnoseProvider();
                if (p == null) return;

                using (new WaitCursor())
                {
                    List<ExternalTrigger> triggers = p.DoCommandEx(ArchiverDiagCommandType.Triggers, 3000) as List<ExternalTrigger>;
                    if (triggers == null) return;
                    // Saves the current grid choices into the pool first, because the rebuild
                    // below reloads the rows from the pool.
                    ApplyChanges();
                    archiverConfig.UnSyncedExternalTriggers = triggers;
                    SetupSignals(ioConfig, archiverConfig);
                    grid.RefreshDataSource();
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Failed to get unsynchronized external triggers: {0}", ex.ToString());
                MessageBox.Show(this, ex.Message, btUpdateTriggers.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
