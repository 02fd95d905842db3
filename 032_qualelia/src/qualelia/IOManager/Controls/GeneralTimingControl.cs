/*
 * Shows the modules of the active configuration in a grid with an editable timebase in
 * milliseconds, next to read-only global, ticker, output and trigger times. ActivatedConfig must
 * run first, because the list and the refresh both read m_config. Editing a cell starts a 10 ms
 * timer. Its tick calls RefreshList, which reads the timings again and asks SettingsViewer whether
 * to accept them, then either commits or restores each row's saved timebase. The two check boxes
 * rebuild the filtered list and store their state in the profile. The module column is ordered by
 * ModuleTimingInfo.CompareTo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Utility.Win32;
using qualelia.View.Utility;

namespace qualelia.IOManager.Controls
{
	/// <summary>
	/// Summary description for GeneralTimingControl.
	/// </summary>
	public class GeneralTimingControl : UserControl
	{
		/// <summary>
		/// Wraps one module as a grid row. It exposes the name, the timebase in ms, the icon
		/// indexes and the sort order, and keeps a saved timebase so an edit can be undone.
		/// </summary>
		class ModuleTimingInfo : IComparable<ModuleTimingInfo>
		{
			private bool bEditable;
			private iocalv module;

			public ModuleTimingInfo(iocalv mod)
			{
				module = mod;
				PropertyDescriptorCollection coll = mod.GetProperties();
				// When no "Timebase" property exists, the indexer returns null and IndexOf gives
				// -1, so the row is not editable.
				int ind = coll.IndexOf(coll["Timebase"]);
				if (ind >= 0)
					bEditable = !coll[ind].IsReadOnly;
				else
					bEditable = false;
				// The constructor takes this snapshot, so RestoreTimebase reverts to the value
				// seen when the list was built or last committed.
				SavedTimebase = module.Timebase;
			}

			public string Name
			{
				get { return module.DisplayName; }
			}

			public double TimebaseInMs
			{
				// Timebase is held in units of 1/10000 ms. For example, 25000 shows as 2.5 ms and
				// setting 2.5 stores 25000. The set rounds, so 1.001 ms stores 10010.
				get { return (double)module.Timebase / 10000; }
				set { module.Timebase = (int)Math.Round(value * 10000.0); }
			}

			public int SavedTimebase { get; set; }
			public void CommitTimebase() { SavedTimebase = module.Timebase; }
			public void RestoreTimebase() { module.Timebase = SavedTimebase; }

			public int ImageIndex
			{
				get { return module.ImageIndex; }
			}

			/// <summary>
			/// Precedence is disabled, then invalid, then locked; 0 means no overlay.
			/// </summary>
			public int OverlayImageIndex
			{ 
				get
				{ 
					if (!module.Enabled)
						return SignalTreeImageList.OverlayDisabled;
					
					if (!module.IsValid)
						return SignalTreeImageList.OverlayInvalid;
					
					if (module.IsReadOnly)
						return SignalTreeImageList.OverlayLocked;
					
					// default
					return 0;
				}
			}

			public bool IsTimebaseEditable
			{
				get { return bEditable; }
			}

			public bool IsEnabled
			{
				get { return module.Enabled; }
			}

			public iocalv Module
			{
				get { return module; }
			}

			public override string ToString()
			{
				return Name;
			}

			/// <summary>
			/// For an iocahf, or an iocahh through its iodi, returns the smallest ModuleNr among
			/// its iodr entries. For entries 7, 3 and 9 that is 3. With no entries, or for other
			/// modules, it returns the module's own ModuleNr.
			/// </summary>
			protected int GetModuleNrForCompare()
			{
				var ag = module as iocahf;
				if (module is iocahh)
					ag = ((iocahh)module).iodi;

				if (ag != null)
				{
					int min = Int32.MaxValue;
					foreach (var f in ag.iodr)
					{
						if (f.ModuleNr < min)
							min = f.ModuleNr;
					}
					if (min < Int32.MaxValue)
						return min;
				}

				return module.ModuleNr;
			}

			/// <summary>
			/// Orders rows by the group number first, then puts the iocahf ahead of modules with
			/// the same key, then orders by the module's own ModuleNr. A device whose lowest entry
			/// is 3 and module 3 both have key 3, and the device sorts first.
			/// </summary>
			public int CompareTo(ModuleTimingInfo other)
			{
				int a = GetModuleNrForCompare();
				int b = other.GetModuleNrForCompare();
				int res = a - b;
				if (res != 0)
					return res;

				bool as1 = module is iocahf;
				bool as2 = other.module is iocahf;
				if (as1 != as2)
				{
					// device always before its modules
					if (as1)
						return -1;
					else
						return 1;
				}
				// default sort based on modulenr
				return module.ModuleNr - other.module.ModuleNr;
			}
		}

		private ioCfgGlobalx m_config;
		private List<ModuleTimingInfo> m_modules;
		/// <summary>
		/// Last values from GetAllTimingInfo; RefreshList compares them with the new values to
		/// judge an edit.
		/// </summary>
		private int OutputTimeInNs, TriggerTimeInNs;
		private DevExpress.XtraGrid.GridControl grid;
		private GridView gridView;
		private GridColumn colModule;
		private GridColumn colTimebase;
		private Label label1;
		private TextBox tbGlobalTime;
		private TextBox tbTickerTime;
		private Label label2;
		private TextBox tbOutputTime;
		private Label label3;
		private TextBox tbClientTime;
		private Label label4;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repTextEdit;
		private Timer timerRefreshTimings;
		private CheckBox ckHideReadonly;
		private GridColumn colImage;
		private CheckBox ckHideDisabled;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public GeneralTimingControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			new GridMultiSelectionEditHelper(gridView);
			// Defaults when the profile has no entry: read-only modules are shown and disabled
			// modules are hidden. Setting Checked here fires the CheckedChanged handlers while
			// m_config is still null.
			ckHideReadonly.Checked = Utility.Profiler.ReadProfileBool("IOManager", "TimingHideReadOnly", false);
			ckHideDisabled.Checked = Utility.Profiler.ReadProfileBool("IOManager", "TimingHideDisabled", true);
		}

		public void ActivatedConfig(ioCfgGlobalx cfg)
		{
			m_config = cfg;
            // TimingMode is static, so this setting applies to every iocalv, not only to this
            // configuration.
            iocalv.TimingMode = iocalv.ModuleTimingMode.OldDevice;

			FillModuleList();
			OnRefreshTimings();
		}


		public void CloseConfig()
		{
		}

		private void FillModuleList()
		{
			// Each flag is true when its box is unchecked, which means those rows are allowed, not
			// hidden. With both boxes checked, only editable, enabled modules are kept. Expression
			// modules are always left out.
			bool optHideReadOnly = !ckHideReadonly.Checked;
			bool optHideDisabled = !ckHideDisabled.Checked;
			List<ModuleTimingInfo> list = new List<ModuleTimingInfo>(m_config.ioccm.Count);
			foreach (iocalv m in m_config.ioccm)
			{
				if (!m.IsExpressionModule)
				{
					var info = new ModuleTimingInfo(m);
					if ((info.IsTimebaseEditable || optHideReadOnly) && (info.IsEnabled || optHideDisabled))
						list.Add(info);
				}
			}

			m_modules = list;
			// CustomColumnSort indexes m_modules by list-source row, so m_modules must stay the
			// same list that the grid is bound to.
			grid.DataSource = m_modules;
		}

		private void OnRefreshTimings()
		{
			SettingsViewer.Instance.GetAllTimingInfo(out OutputTimeInNs, out TriggerTimeInNs);
			tbGlobalTime.Text = TimebaseToString(m_config.TimeBase);
			tbTickerTime.Text = TimebaseToString(m_config.TickerTimebase);
			tbOutputTime.Text = TimebaseToString(OutputTimeInNs);
			tbClientTime.Text = TimebaseToString(TriggerTimeInNs);
		}

		private void RefreshList()
		{
			int oldOutputTimeInNs = OutputTimeInNs;
			int oldTriggerTimeInNs = TriggerTimeInNs;
			OnRefreshTimings();

			// If SettingsViewer accepts the change, the current timebases become the new saved
			// values. Otherwise every row is reverted, the grid is redrawn, and the timings are
			// read again to match the reverted modules.
			if (SettingsViewer.Instance.AreAllTimebasesChanged(oldOutputTimeInNs, OutputTimeInNs, oldTriggerTimeInNs, TriggerTimeInNs))
				m_modules.ForEach(info => info.CommitTimebase());
			else
			{
				// undo changes
				m_modules.ForEach(info => info.RestoreTimebase());
				gridView.LayoutChanged();
				OnRefreshTimings();
			}
		}

		private string TimebaseToString(int timebaseInNs)
		{
			// Divides by 10000, the same 1/10000 ms unit as Timebase: 25000 gives "2.5 ms". The
			// number is formatted with the current culture.
			return (timebaseInNs / 10000.0).ToString() + " ms";
		}

		void timerRefreshTimings_Tick(object sender, EventArgs e)
		{
			// Stopping the timer first makes each burst of edits, such as a multi-cell edit that
			// lands before the tick, trigger only one RefreshList.
			timerRefreshTimings.Enabled = false;
			RefreshList();
		}

		private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			timerRefreshTimings.Enabled = true;
		}

		#region component designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralTimingControl));
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colImage = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colModule = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTimebase = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.label1 = new System.Windows.Forms.Label();
			this.tbGlobalTime = new System.Windows.Forms.TextBox();
			this.tbTickerTime = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbOutputTime = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbClientTime = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.timerRefreshTimings = new System.Windows.Forms.Timer(this.components);
			this.ckHideReadonly = new System.Windows.Forms.CheckBox();
			this.ckHideDisabled = new System.Windows.Forms.CheckBox();
		((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.repTextEdit)).BeginInit();
		this.SuspendLayout();
		// 
		// grid
		// 
		resources.ApplyResources(this.grid, "grid");
		this.grid.MainView = this.gridView;
		this.grid.Name = "grid";
		this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repTextEdit});
		this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
		// 
		// gridView
		// 
		this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colImage,
            this.colModule,
            this.colTimebase});
		this.gridView.GridControl = this.grid;
		this.gridView.Name = "gridView";
		this.gridView.OptionsCustomization.AllowColumnMoving = false;
		this.gridView.OptionsCustomization.AllowFilter = false;
		this.gridView.OptionsCustomization.AllowGroup = false;
		this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
		this.gridView.OptionsMenu.EnableColumnMenu = false;
		this.gridView.OptionsMenu.EnableFooterMenu = false;
		this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
		this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
		this.gridView.OptionsSelection.MultiSelect = true;
		this.gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
		this.gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
		this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.gridView.OptionsView.ShowGroupPanel = false;
		this.gridView.OptionsView.ShowIndicator = false;
		this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colModule, DevExpress.Data.ColumnSortOrder.Ascending)});
		this.gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView_CustomDrawCell);
		this.gridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_ShowingEditor);
		this.gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_CellValueChanged);
		this.gridView.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gridView_CustomColumnSort);
		this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
		// 
		// colImage
		// 
		this.colImage.FieldName = "Image";
		this.colImage.MaxWidth = 22;
		this.colImage.Name = "colImage";
		this.colImage.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		this.colImage.OptionsColumn.FixedWidth = true;
		this.colImage.OptionsColumn.ReadOnly = true;
		this.colImage.OptionsColumn.ShowCaption = false;
		resources.ApplyResources(this.colImage, "colImage");
		// 
		// colModule
		// 
		resources.ApplyResources(this.colModule, "colModule");
		this.colModule.FieldName = "Name";
		this.colModule.Name = "colModule";
		this.colModule.OptionsColumn.AllowEdit = false;
		this.colModule.OptionsColumn.ReadOnly = true;
		this.colModule.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
		// 
		// colTimebase
		// 
		this.colTimebase.AppearanceCell.Options.UseTextOptions = true;
		this.colTimebase.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.colTimebase, "colTimebase");
		this.colTimebase.ColumnEdit = this.repTextEdit;
		this.colTimebase.FieldName = "TimebaseInMs";
		this.colTimebase.Name = "colTimebase";
		this.colTimebase.OptionsColumn.FixedWidth = true;
		// 
		// repTextEdit
		// 
		this.repTextEdit.Appearance.Options.UseTextOptions = true;
		this.repTextEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		resources.ApplyResources(this.repTextEdit, "repTextEdit");
		this.repTextEdit.Name = "repTextEdit";
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// tbGlobalTime
		// 
		resources.ApplyResources(this.tbGlobalTime, "tbGlobalTime");
		this.tbGlobalTime.Name = "tbGlobalTime";
		this.tbGlobalTime.ReadOnly = true;
		// 
		// tbTickerTime
		// 
		resources.ApplyResources(this.tbTickerTime, "tbTickerTime");
		this.tbTickerTime.Name = "tbTickerTime";
		this.tbTickerTime.ReadOnly = true;
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// tbOutputTime
		// 
		resources.ApplyResources(this.tbOutputTime, "tbOutputTime");
		this.tbOutputTime.Name = "tbOutputTime";
		this.tbOutputTime.ReadOnly = true;
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// tbClientTime
		// 
		resources.ApplyResources(this.tbClientTime, "tbClientTime");
		this.tbClientTime.Name = "tbClientTime";
		this.tbClientTime.ReadOnly = true;
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// timerRefreshTimings
		// 
		this.timerRefreshTimings.Interval = 10;
		this.timerRefreshTimings.Tick += new System.EventHandler(this.timerRefreshTimings_Tick);
		// 
		// ckHideReadonly
		// 
		resources.ApplyResources(this.ckHideReadonly, "ckHideReadonly");
		this.ckHideReadonly.Name = "ckHideReadonly";
		this.ckHideReadonly.UseVisualStyleBackColor = true;
		this.ckHideReadonly.CheckedChanged += new System.EventHandler(this.ckHide_CheckedChanged);
		// 
		// ckHideDisabled
		// 
		resources.ApplyResources(this.ckHideDisabled, "ckHideDisabled");
		this.ckHideDisabled.Name = "ckHideDisabled";
		this.ckHideDisabled.UseVisualStyleBackColor = true;
		this.ckHideDisabled.CheckedChanged += new System.EventHandler(this.ckHideDisabled_CheckedChanged);
		// 
		// GeneralTimingControl
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.ckHideDisabled);
		this.Controls.Add(this.ckHideReadonly);
		this.Controls.Add(this.tbClientTime);
		this.Controls.Add(this.label4);
		this.Controls.Add(this.tbOutputTime);
		this.Controls.Add(this.label3);
		this.Controls.Add(this.tbTickerTime);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.tbGlobalTime);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.grid);
		this.Name = "GeneralTimingControl";
		((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.repTextEdit)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			var info = gridView.GetRow(e.RowHandle) as ModuleTimingInfo;
			if (info == null)
				return;
			
			// Rows whose timebase cannot be edited are drawn gray in every column.
			if (!info.IsTimebaseEditable)
			{
				e.Appearance.BackColor = Color.Gainsboro;
				e.Appearance.ForeColor = Color.Black;
			}
			
			if (e.Column == colImage) 
			{
				// Widens the cell by one pixel on each side so the background covers the grid
				// lines around the icon cell.
				Rectangle r = e.Bounds;
				r.X -= 1;
				r.Y -= 1;
				r.Width += 2;
				r.Height += 2;
				e.Appearance.DrawBackground(e.Cache, r);
				
				int iImage = info.ImageIndex;
				
				if (iImage >= 0 && iImage < SignalTreeImageList.List.Images.Count)
				{
					int iOverlayMask = 0;
					int iOverlay = info.OverlayImageIndex;
					if (iOverlay > 0)
						iOverlayMask = WindowsAPI.INDEXTOOVERLAYMASK(iOverlay);
					
					int fStyle = 0; // ILD_NORMAL
					fStyle |= iOverlayMask;
					
					// Centers the 16x16 icon. For example, a 22-pixel cell widened to 24 gives x =
					// r.X + 4.
					int x = r.X + (r.Width - 16) / 2;
					int y = r.Y + (r.Height - 16) / 2;
					// The device context from GetHdc must be released before GDI+ drawing on this
					// Graphics can go on.
					IntPtr hdc = e.Graphics.GetHdc();
					WindowsAPI.ImageList_Draw(SignalTreeImageList.List.Handle, iImage, hdc, x, y, fStyle);
					e.Graphics.ReleaseHdc(hdc);
				}
				
				// Marked handled even when the index is out of range, so that only the background
				// is drawn and the grid does not draw its own content.
				e.Handled = true;
			}
		}

		private void ckHide_CheckedChanged(object sender, EventArgs e)
		{
			// Skips the rebuild, and the profile write, while no configuration is active, as
			// happens during construction.
			if (m_config != null)
			{
				FillModuleList();
				Utility.Profiler.WriteProfileBool("IOManager", "TimingHideReadOnly", ckHideReadonly.Checked);
			}
		}

		private void ckHideDisabled_CheckedChanged(object sender, EventArgs e)
		{
			if (m_config != null)
			{
				FillModuleList();
				Utility.Profiler.WriteProfileBool("IOManager", "TimingHideDisabled", ckHideDisabled.Checked );
			}
		}

		private void gridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Allows editing only in the timebase column, and only for rows whose Timebase
			// property is writable.
			if (gridView.FocusedColumn != colTimebase)
			{
				e.Cancel = true;
				return;
			}
			var info = gridView.GetRow(gridView.FocusedRowHandle) as ModuleTimingInfo;
			if (info != null && !info.IsTimebaseEditable)
				e.Cancel = true;
		}

		private void gridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			if (e.Column == colModule)
			{
				// The row indexes are positions in the data source, which is m_modules.
				e.Result = m_modules[e.ListSourceRowIndex1].CompareTo(m_modules[e.ListSourceRowIndex2]);
				e.Handled = true;
			}
		}

		private void gridView_DoubleClick(object sender, EventArgs e)
		{
			// check if doubleclicking on cell
			Point pt = grid.PointToClient(System.Windows.Forms.Cursor.Position);
			var hit = gridView.CalcHitInfo(pt);
			// Only double-clicks on a row open the module; headers and empty space are ignored.
			if (!hit.IsValid || !hit.InRow)
				return;
			var info = gridView.GetRow(hit.RowHandle) as ModuleTimingInfo;
			if (info != null && info.Module != null)
				SettingsViewer.Instance.ModuleDoubleClicked(info.Module);
		}
	}
}
