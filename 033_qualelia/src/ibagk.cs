/*
 * Shows archiver performance diagnostics in a DevExpress banded grid, one row per store, grouped
 * by thread name. ibat registers a performance request with a diagnose provider. Results that come
 * back through ibau are synced by position into a BindingList of view models. The grid's
 * custom-draw handlers then read each cell, row icon and group caption from those view models,
 * using the shared actualValues flag and speedFactor. The context menu changes those two settings
 * and saves them to the profile. The Reset button asks a fresh provider to reset the counters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia;
using qualelia.Server.Archiver;
using qualelia.Utility;

public class ibagk : UserControl, ibagm, iomeg
{
	/// <summary>
	/// Wraps one StorePerformanceDiag and turns its numbers into display strings. Each property
	/// reads the current diag on every call, so swapping the diag in Update is enough to refresh
	/// what a repaint shows.
	/// </summary>
	private class StorePerformanceViewModel
	{
		private StorePerformanceDiag diag;

		public DataStoreType StoreType => diag.StoreType;

		public string Name => diag.Name;

		public string Disk => diag.Disk;

		public string ThreadName => diag.ThreadName;

		public string WriterThreadLoadAvg
		{
			get
			{
				// A NaN writer load gives an empty string, and gridView_CustomDrawGroupRow then
				// falls back to the acquisition load text.
				if (!float.IsNaN(diag.WriterThreadLoadAvg))
				{
					return diag.WriterThreadLoadAvg.ToString("f2") + "%";
				}
				return "";
			}
		}

		public string WriterThreadLoadAct
		{
			get
			{
				if (!float.IsNaN(diag.WriterThreadLoadAct))
				{
					return diag.WriterThreadLoadAct.ToString("f2") + "%";
				}
				return "";
			}
		}

		public string AcqThreadLoadAvg => diag.AcqThreadLoadAvg.ToString("f2") + "%";

		public string AcqThreadLoadAct => diag.AcqThreadLoadAct.ToString("f2") + "%";

		public float WriteSpeedMax => diag.WriteSpeedMax;

		public float WriteSpeedAvg => diag.WriteSpeedAvg;

		public float WriteSpeedAct => diag.WriteSpeedAct;

		public string BufferSizeMax => diag.BufferSizeMax.ToString("f2");

		public string BufferSizeAvg => diag.BufferSizeAvg.ToString("f2");

		public string BufferSizeAct => diag.BufferSizeAct.ToString("f2");

		/// <summary>
		/// The second-level buffer columns stay blank for stores where HasSecondLevelBuffer is
		/// false.
		/// </summary>
		public string SecondLevelBufferSizeMax => diag.HasSecondLevelBuffer ? diag.SecondLevelBufferSizeMax.ToString("f2") : string.Empty;

		public string SecondLevelBufferSizeAvg => diag.HasSecondLevelBuffer ? diag.SecondLevelBufferSizeAvg.ToString("f2") : string.Empty;

		public string SecondLevelBufferSizeAct => diag.HasSecondLevelBuffer ? diag.SecondLevelBufferSizeAct.ToString("f2") : string.Empty;

		public StorePerformanceViewModel(StorePerformanceDiag diag)
		{
			this.diag = diag;
		}

		/// <summary>
		/// Returns true only when StoreType or ThreadName changed. Those two values drive grouping
		/// and group order, so a true result makes ibau rebuild the grid instead of just repainting
		/// it.
		/// </summary>
		public bool Update(StorePerformanceDiag newDiag)
		{
			bool result = diag.StoreType != newDiag.StoreType || diag.ThreadName != newDiag.ThreadName;
			diag = newDiag;
			return result;
		}
	}

	/// <summary>
	/// Id returned by provider.SetRequests; it starts at -1, and until ibat sets it, ibau ignores
	/// every result.
	/// </summary>
	private int reqId;

	private BindingList<StorePerformanceViewModel> model;

	private bool actualValues;

	private string speedUnit;

	/// <summary>
	/// Multiplier applied to raw write speeds when drawing; it is taken from the Tag of the
	/// selected speed menu item.
	/// </summary>
	private float speedFactor;

	/// <summary>
	/// Base sort keys per store type for ordering thread groups; DS_Scv, DS_Xdr and DS_Ihd share
	/// one base, so their order falls back to row index.
	/// </summary>
	private Dictionary<DataStoreType, int> storeTypeSortOrder;

	private IContainer components;

	protected GridControl grid;

	private BandedGridView gridView;

	private BandedGridColumn colStoreName;

	private BandedGridColumn colDisk;

	private BandedGridColumn colWriteAvg;

	private BandedGridColumn colWriteMax;

	private BandedGridColumn colBufMax;

	private BandedGridColumn colLoad;

	private BandedGridColumn colBufAvg;

	private TextBox tbAcqLoad;

	private Label label1;

	private Button btReset;

	private BandedGridColumn colThread;

	private ContextMenuStrip gridMenu;

	private ToolStripMenuItem miActual;

	private ToolStripMenuItem miAverage;

	private ToolStripMenuItem speedUnitToolStripMenuItem;

	private ToolStripMenuItem miSpeed_kBs;

	private ToolStripMenuItem miSpeed_MBs;

	private ToolStripMenuItem miSpeed_MBh;

	private GridBand gridBand1;

	private GridBand bandWriteSpeed;

	private GridBand gridBand3;

	private GridBand gridBand2;

	private BandedGridColumn colSecBufAvg;

	private BandedGridColumn colSecBufMax;

	private GridBand gridBand4;

	internal bool ShowActualValues
	{
		get
		{
			return actualValues;
		}
		// Updates the three column captions and shows only the menu item for the other mode.
		// InvalidateRows is needed because cell text is produced at draw time from this flag.
		set
		{
			actualValues = value;
			colBufAvg.Caption = ibalm.ibaa((!actualValues) ? "Average" : "Actual");
			colSecBufAvg.Caption = ibalm.ibaa((!actualValues) ? "Average" : "Actual");
			colWriteAvg.Caption = ibalm.ibaa((!actualValues) ? "Average" : "Actual");
			miActual.Available = !actualValues;
			miAverage.Available = actualValues;
			gridView.InvalidateRows();
		}
	}

	internal string SpeedUnit
	{
		get
		{
			return speedUnit;
		}
		// Text that matches neither the MB/h nor the MB/s item falls back to the kB/s item, so
		// speedFactor is always set from a Tag.
		set
		{
			speedUnit = value;
			if (speedUnit == miSpeed_MBh.Text)
			{
				speedFactor = (float)miSpeed_MBh.Tag;
			}
			else if (speedUnit == miSpeed_MBs.Text)
			{
				speedFactor = (float)miSpeed_MBs.Tag;
			}
			else
			{
				speedUnit = miSpeed_kBs.Text;
				speedFactor = (float)miSpeed_kBs.Tag;
			}
			// Keeps the band caption before the first '(' (only when that '(' is past index 0) and
			// appends the unit. For example, "Speed (a)" becomes "Speed (b)".
			string text = bandWriteSpeed.Caption;
			int num = text.IndexOf('(');
			if (num > 0)
			{
				text = text.Substring(0, num);
			}
			text = text.Trim() + " (" + speedUnit + ")";
			bandWriteSpeed.Caption = text;
			gridView.InvalidateRows();
		}
	}

	public ibagk()
	{
		reqId = -1;
		storeTypeSortOrder = new Dictionary<DataStoreType, int>
		{
			[DataStoreType.DS_Dat] = 1000000,
			[DataStoreType.DS_Dta] = 2000000,
			[DataStoreType.DS_Scv] = 3000000,
			[DataStoreType.DS_Xdr] = 3000000,
			[DataStoreType.DS_Ihd] = 3000000,
			[DataStoreType.DS_Hdd] = 4000000,
			[DataStoreType.DS_Swm] = 5000000,
			[DataStoreType.DS_Mxm] = 6000000,
			[DataStoreType.DS_Convert] = 7000000
		};
		// The menu Tags must be set after InitializeComponent creates the items and before the
		// SpeedUnit setter, which unboxes them as float. A raw speed of 2048 times 0.0009765625
		// draws as 2.00.
		InitializeComponent();
		miSpeed_kBs.Tag = 1f;
		miSpeed_MBs.Tag = 0.0009765625f;
		miSpeed_MBh.Tag = 3.515625f;
		ShowActualValues = Profiler.ReadProfileBool("Archiver", "ShowActValues", actualValues);
		SpeedUnit = Profiler.ReadProfileString("Archiver", "SpeedUnit", miSpeed_kBs.Text);
		model = new BindingList<StorePerformanceViewModel>();
		grid.DataSource = model;
		// Gives each thread group a custom summary that gridView_CustomSummaryCalculate fills in,
		// and sorts groups ascending by it instead of alphabetically by thread name.
		GridGroupSummaryItem gridGroupSummaryItem = gridView.GroupSummary.Add(SummaryItemType.Custom, "Name");
		GroupSummarySortInfo[] groupSummaryItems = new GroupSummarySortInfo[1]
		{
			new GroupSummarySortInfo(gridGroupSummaryItem, colThread, ColumnSortOrder.Ascending)
		};
		gridView.GroupSummarySortInfo.ClearAndAddRange(groupSummaryItems);
		gridView.CustomSummaryCalculate += gridView_CustomSummaryCalculate;
	}

	public void ibat(IArchiverDiagnoseProvider provider)
	{
		ArchiverDiagnoseRequest[] requests = new ArchiverDiagnoseRequest[1]
		{
			new ArchiverDiagnoseRequest
			{
				RequestType = ArchiverDiagnoseRequestType.ArchiverPerformance
			}
		};
		// Asks for a single ArchiverPerformance result, passing 500 as the provider's interval
		// argument.
		reqId = provider.SetRequests(requests, 500);
	}

	public void ibau(string source, int requestId, object[] results)
	{
		// Results for any other request id, including stale ones, are dropped.
		if (requestId != reqId)
		{
			return;
		}
		ArchiverPerformanceDiag archiverPerformanceDiag = ((results != null && results.Length != 0) ? (results[0] as ArchiverPerformanceDiag) : null);
		// With no data, the load box shows "-" and the grid is emptied.
		if (archiverPerformanceDiag == null || archiverPerformanceDiag.Status == ArchiverDiagnoseStatus.NoData)
		{
			TBHelper.Update(tbAcqLoad, "-");
			if (model.Count > 0)
			{
				model.Clear();
			}
			return;
		}
		float value = (actualValues ? archiverPerformanceDiag.AcqThreadLoadAct : archiverPerformanceDiag.AcqThreadLoadAvg);
		TBHelper.Update(tbAcqLoad, value.ToString("f2") + "%");
		bool flag = false;
		int i;
		// Updates existing rows in place by index, appends new stores, then trims surplus rows
		// from the end. For example, 3 rows and 2 stores updates rows 0 and 1 and removes row 2.
		for (i = 0; i < archiverPerformanceDiag.Stores.Count; i++)
		{
			StorePerformanceDiag diag = archiverPerformanceDiag.Stores[i];
			if (i < model.Count)
			{
				if (model[i].Update(diag))
				{
					flag = true;
				}
			}
			else
			{
				model.Add(new StorePerformanceViewModel(diag));
				flag = true;
			}
		}
		while (model.Count > archiverPerformanceDiag.Stores.Count)
		{
			model.RemoveAt(model.Count - 1);
			flag = true;
		}
		// Structural changes need a data-source refresh to regroup and re-sort, plus re-expanding
		// the groups. Otherwise a repaint alone picks up the new values through the view models.
		if (flag)
		{
			grid.RefreshDataSource();
			gridView.ExpandAllGroups();
		}
		else
		{
			gridView.InvalidateRows();
		}
	}

	public void iomax(object parameter)
	{
		// Acts only while Shift is held.
		if (Control.ModifierKeys.HasFlag(Keys.Shift))
		{
			ibagn.Instance.ShowPerformanceNode();
		}
	}

	public void iomay()
	{
	}

	/// <summary>
	/// Store types missing from the table get 100000000, which sorts them after all listed types.
	/// </summary>
	private int GetStoreTypeSortOrder(DataStoreType storeType)
	{
		if (storeTypeSortOrder.TryGetValue(storeType, out var value))
		{
			return value;
		}
		return 100000000;
	}

	private void gridView_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
	{
		// TotalValue is set only while it is still null, so each group's key comes from the first
		// row calculated for it. That key is the type base plus the data-source index; for
		// example, DS_Dta at row 3 gives 2000003.
		if (e.SummaryProcess == CustomSummaryProcess.Calculate && e.TotalValue == null)
		{
			StorePerformanceViewModel obj = e.Row as StorePerformanceViewModel;
			e.TotalValue = GetStoreTypeSortOrder(obj.StoreType) + gridView.GetDataSourceRowIndex(e.RowHandle);
		}
	}

	private void gridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
	{
		if (!gridView.IsGroupRow(e.RowHandle))
		{
			StorePerformanceViewModel storePerformanceViewModel = gridView.GetRow(e.RowHandle) as StorePerformanceViewModel;
			if (storePerformanceViewModel != null)
			{
				// Paints the default indicator background without text or image, then draws the
				// store-type icon on top. Handled is set even when no icon matches, so the default
				// indicator is not drawn again.
				e.Info.DisplayText = null;
				e.Info.ImageIndex = -1;
				e.Painter.DrawObject(e.Info);
				Image image = null;
				switch (storePerformanceViewModel.StoreType)
				{
				case DataStoreType.DS_Dta:
					image = ibagn.Instance.TreeImages.Images[ibai.ibav];
					break;
				case DataStoreType.DS_Dat:
					image = ibagn.Instance.TreeImages.Images[ibai.ibaah];
					break;
				case DataStoreType.DS_Scv:
					image = ibagn.Instance.TreeImages.Images[ibai.ibaas];
					break;
				case DataStoreType.DS_Ihd:
					image = ibagn.Instance.TreeImages.Images[ibai.ibaat];
					break;
				case DataStoreType.DS_Xdr:
					image = ibagn.Instance.TreeImages.Images[ibai.ibaax];
					break;
				case DataStoreType.DS_Hdd:
					image = ibagn.Instance.TreeImages.Images[ibai.ibaay];
					break;
				case DataStoreType.DS_Swm:
					image = ibagn.Instance.TreeImages.Images[ibai.ibaaz];
					break;
				case DataStoreType.DS_Mxm:
					image = ibagn.Instance.TreeImages.Images[ibai.ibabb];
					break;
				case DataStoreType.DS_Convert:
					image = ibagn.Instance.TreeImages.Images[ibai.ibabd];
					break;
				}
				if (image != null)
				{
					Rectangle bounds = e.Bounds;
					// Centres the icon; with the 24-pixel indicator width and a 16-pixel image, x
					// = X + 4.
					int x = bounds.X + (bounds.Width - image.Width) / 2;
					int y = bounds.Y + (bounds.Height - image.Height) / 2;
					e.Graphics.DrawImageUnscaled(image, x, y);
				}
				e.Handled = true;
			}
		}
	}

	private void gridView_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
	{
		if (e.Info is GridGroupRowInfo gridGroupRowInfo)
		{
			StorePerformanceViewModel storePerformanceViewModel = gridView.GetRow(e.RowHandle) as StorePerformanceViewModel;
			if (storePerformanceViewModel != null)
			{
				// The group caption is the thread name plus the writer load in the current mode,
				// or the acquisition load box text when the writer load is blank.
				string text = (actualValues ? storePerformanceViewModel.WriterThreadLoadAct : storePerformanceViewModel.WriterThreadLoadAvg);
				if (string.IsNullOrEmpty(text))
				{
					gridGroupRowInfo.GroupText = storePerformanceViewModel.ThreadName + " (" + tbAcqLoad.Text + ")";
				}
				else
				{
					gridGroupRowInfo.GroupText = storePerformanceViewModel.ThreadName + " (" + text + ")";
				}
			}
			else
			{
				// When no view model is found for the group row, the raw group value is shown
				// instead.
				gridGroupRowInfo.GroupText = gridGroupRowInfo.EditValue.ToString();
			}
		}
	}

	private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
	{
		// Display text for every bound column is replaced here, so mode and unit changes need only
		// a repaint. Write speeds are scaled by speedFactor and formatted to two decimals.
		StorePerformanceViewModel storePerformanceViewModel = gridView.GetRow(e.RowHandle) as StorePerformanceViewModel;
		if (storePerformanceViewModel != null)
		{
			if (e.Column == colStoreName)
			{
				e.DisplayText = storePerformanceViewModel.Name;
			}
			else if (e.Column == colDisk)
			{
				e.DisplayText = storePerformanceViewModel.Disk;
			}
			else if (e.Column == colWriteAvg)
			{
				e.DisplayText = ((actualValues ? storePerformanceViewModel.WriteSpeedAct : storePerformanceViewModel.WriteSpeedAvg) * speedFactor).ToString("f2");
			}
			else if (e.Column == colWriteMax)
			{
				e.DisplayText = (storePerformanceViewModel.WriteSpeedMax * speedFactor).ToString("f2");
			}
			else if (e.Column == colBufAvg)
			{
				e.DisplayText = (actualValues ? storePerformanceViewModel.BufferSizeAct : storePerformanceViewModel.BufferSizeAvg);
			}
			else if (e.Column == colBufMax)
			{
				e.DisplayText = storePerformanceViewModel.BufferSizeMax;
			}
			else if (e.Column == colLoad)
			{
				e.DisplayText = (actualValues ? storePerformanceViewModel.AcqThreadLoadAct : storePerformanceViewModel.AcqThreadLoadAvg);
			}
			else if (e.Column == colSecBufAvg)
			{
				e.DisplayText = (actualValues ? storePerformanceViewModel.SecondLevelBufferSizeAct : storePerformanceViewModel.SecondLevelBufferSizeAvg);
			}
			else if (e.Column == colSecBufMax)
			{
				e.DisplayText = storePerformanceViewModel.SecondLevelBufferSizeMax;
			}
		}
	}

	private void btReset_Click(object sender, EventArgs e)
	{
		// The provider may be null, in which case nothing is sent.
		IArchiverDiagnoseProvider obj = ibagn.Instance.CreateDiagnoseProvider();
		obj?.DoCommandEx(ArchiverDiagCommandType.ResetPerformanceDiagnose, null);
	}

	private void miActualAverage_Click(object sender, EventArgs e)
	{
		// Shared by both mode menu items; which item was clicked decides the mode.
		ShowActualValues = (sender == miActual);
		Profiler.WriteProfileBool("Archiver", "ShowActValues", ShowActualValues);
	}

	private void miSpeed_Click(object sender, EventArgs e)
	{
		if (sender is ToolStripMenuItem toolStripMenuItem)
		{
			SpeedUnit = toolStripMenuItem.Text;
			Profiler.WriteProfileString("Archiver", "SpeedUnit", SpeedUnit);
		}
	}

	private void speedUnitToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
	{
		// Ticks only the item whose text equals the current unit. Every drop-down item must be a
		// ToolStripMenuItem for this cast.
		foreach (ToolStripMenuItem dropDownItem in speedUnitToolStripMenuItem.DropDownItems)
		{
			dropDownItem.Checked = dropDownItem.Text == speedUnit;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the controls and grid layout. GroupCount = 1 together with the colThread sort is what
	/// groups the rows by ThreadName, and each column's FieldName binds it to a view-model
	/// property.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibagk));
		this.grid = new DevExpress.XtraGrid.GridControl();
		this.gridMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.miActual = new System.Windows.Forms.ToolStripMenuItem();
		this.miAverage = new System.Windows.Forms.ToolStripMenuItem();
		this.speedUnitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.miSpeed_kBs = new System.Windows.Forms.ToolStripMenuItem();
		this.miSpeed_MBs = new System.Windows.Forms.ToolStripMenuItem();
		this.miSpeed_MBh = new System.Windows.Forms.ToolStripMenuItem();
		this.gridView = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridView();
		this.colStoreName = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colDisk = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colWriteAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colWriteMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colBufAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colBufMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colLoad = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colThread = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.tbAcqLoad = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.btReset = new System.Windows.Forms.Button();
		this.colSecBufAvg = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.colSecBufMax = new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn();
		this.gridBand1 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.bandWriteSpeed = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.gridBand3 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.gridBand2 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		this.gridBand4 = new DevExpress.XtraGrid.Views.BandedGrid.GridBand();
		((System.ComponentModel.ISupportInitialize)this.grid).BeginInit();
		this.gridMenu.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.gridView).BeginInit();
		this.SuspendLayout();
		resources.ApplyResources(this.grid, "grid");
		this.grid.ContextMenuStrip = this.gridMenu;
		this.grid.MainView = this.gridView;
		this.grid.Name = "grid";
		this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[1]
		{
			this.gridView
		});
		this.gridMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[3]
		{
			this.miActual,
			this.miAverage,
			this.speedUnitToolStripMenuItem
		});
		this.gridMenu.Name = "gridMenu";
		resources.ApplyResources(this.gridMenu, "gridMenu");
		this.miActual.Name = "miActual";
		resources.ApplyResources(this.miActual, "miActual");
		this.miActual.Click += miActualAverage_Click;
		this.miAverage.Name = "miAverage";
		resources.ApplyResources(this.miAverage, "miAverage");
		this.miAverage.Click += miActualAverage_Click;
		this.speedUnitToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[3]
		{
			this.miSpeed_kBs,
			this.miSpeed_MBs,
			this.miSpeed_MBh
		});
		this.speedUnitToolStripMenuItem.Name = "speedUnitToolStripMenuItem";
		resources.ApplyResources(this.speedUnitToolStripMenuItem, "speedUnitToolStripMenuItem");
		this.speedUnitToolStripMenuItem.DropDownOpening += speedUnitToolStripMenuItem_DropDownOpening;
		this.miSpeed_kBs.Name = "miSpeed_kBs";
		resources.ApplyResources(this.miSpeed_kBs, "miSpeed_kBs");
		this.miSpeed_kBs.Click += miSpeed_Click;
		this.miSpeed_MBs.Name = "miSpeed_MBs";
		resources.ApplyResources(this.miSpeed_MBs, "miSpeed_MBs");
		this.miSpeed_MBs.Click += miSpeed_Click;
		this.miSpeed_MBh.Name = "miSpeed_MBh";
		resources.ApplyResources(this.miSpeed_MBh, "miSpeed_MBh");
		this.miSpeed_MBh.Click += miSpeed_Click;
		this.gridView.Appearance.Row.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.Row.BackColor")));
		this.gridView.Appearance.Row.Options.UseBackColor = true;
		this.gridView.Appearance.Row.Options.UseTextOptions = true;
		this.gridView.Appearance.Row.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
		this.gridView.Bands.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.GridBand[5]
		{
			this.gridBand1,
			this.bandWriteSpeed,
			this.gridBand3,
			this.gridBand2,
			this.gridBand4
		});
		this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn[10]
		{
			this.colStoreName,
			this.colDisk,
			this.colWriteAvg,
			this.colWriteMax,
			this.colBufAvg,
			this.colBufMax,
			this.colSecBufAvg,
			this.colSecBufMax,
			this.colLoad,
			this.colThread
		});
		this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
		this.gridView.GridControl = this.grid;
		this.gridView.GroupCount = 1;
		this.gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
		this.gridView.IndicatorWidth = 24;
		this.gridView.Name = "gridView";
		this.gridView.OptionsBehavior.AutoPopulateColumns = false;
		this.gridView.OptionsBehavior.AutoSelectAllInEditor = false;
		this.gridView.OptionsBehavior.AutoUpdateTotalSummary = false;
		this.gridView.OptionsBehavior.Editable = false;
		this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.gridView.OptionsCustomization.AllowColumnMoving = false;
		this.gridView.OptionsCustomization.AllowFilter = false;
		this.gridView.OptionsCustomization.AllowGroup = false;
		this.gridView.OptionsCustomization.AllowSort = false;
		this.gridView.OptionsDetail.AllowZoomDetail = false;
		this.gridView.OptionsDetail.EnableMasterViewMode = false;
		this.gridView.OptionsMenu.EnableColumnMenu = false;
		this.gridView.OptionsMenu.EnableFooterMenu = false;
		this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
		this.gridView.OptionsNavigation.AutoMoveRowFocus = false;
		this.gridView.OptionsNavigation.UseTabKey = false;
		this.gridView.OptionsPrint.AutoWidth = false;
		this.gridView.OptionsPrint.ExpandAllGroups = false;
		this.gridView.OptionsPrint.PrintFooter = false;
		this.gridView.OptionsPrint.PrintGroupFooter = false;
		this.gridView.OptionsPrint.PrintHeader = false;
		this.gridView.OptionsPrint.PrintHorzLines = false;
		this.gridView.OptionsPrint.PrintVertLines = false;
		this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
		this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
		this.gridView.OptionsSelection.EnableAppearanceHideSelection = false;
		this.gridView.OptionsView.ShowDetailButtons = false;
		this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.gridView.OptionsView.ShowGroupPanel = false;
		this.gridView.ScrollStyle = DevExpress.XtraGrid.Views.Grid.ScrollStyleFlags.LiveVertScroll;
		this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[1]
		{
			new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colThread, DevExpress.Data.ColumnSortOrder.Ascending)
		});
		this.gridView.CustomDrawRowIndicator += gridView_CustomDrawRowIndicator;
		this.gridView.CustomDrawCell += gridView_CustomDrawCell;
		this.gridView.CustomDrawGroupRow += gridView_CustomDrawGroupRow;
		this.colStoreName.AppearanceCell.Options.UseTextOptions = true;
		this.colStoreName.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
		resources.ApplyResources(this.colStoreName, "colStoreName");
		this.colStoreName.FieldName = "Name";
		this.colStoreName.Name = "colStoreName";
		this.colDisk.AppearanceCell.Options.UseTextOptions = true;
		this.colDisk.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
		resources.ApplyResources(this.colDisk, "colDisk");
		this.colDisk.FieldName = "Disk";
		this.colDisk.Name = "colDisk";
		resources.ApplyResources(this.colWriteAvg, "colWriteAvg");
		this.colWriteAvg.FieldName = "WriteSpeedAvg";
		this.colWriteAvg.Name = "colWriteAvg";
		this.colWriteAvg.UnboundType = DevExpress.Data.UnboundColumnType.String;
		resources.ApplyResources(this.colWriteMax, "colWriteMax");
		this.colWriteMax.FieldName = "WriteSpeedMax";
		this.colWriteMax.Name = "colWriteMax";
		resources.ApplyResources(this.colBufAvg, "colBufAvg");
		this.colBufAvg.FieldName = "BufferSizeAvg";
		this.colBufAvg.Name = "colBufAvg";
		resources.ApplyResources(this.colBufMax, "colBufMax");
		this.colBufMax.FieldName = "BufferSizeMax";
		this.colBufMax.Name = "colBufMax";
		this.colBufMax.UnboundType = DevExpress.Data.UnboundColumnType.String;
		resources.ApplyResources(this.colLoad, "colLoad");
		this.colLoad.FieldName = "AcqThreadLoad";
		this.colLoad.Name = "colLoad";
		this.colLoad.UnboundType = DevExpress.Data.UnboundColumnType.String;
		resources.ApplyResources(this.colThread, "colThread");
		this.colThread.FieldName = "ThreadName";
		this.colThread.Name = "colThread";
		resources.ApplyResources(this.tbAcqLoad, "tbAcqLoad");
		this.tbAcqLoad.Name = "tbAcqLoad";
		this.tbAcqLoad.ReadOnly = true;
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		resources.ApplyResources(this.btReset, "btReset");
		this.btReset.Name = "btReset";
		this.btReset.UseVisualStyleBackColor = true;
		this.btReset.Click += btReset_Click;
		resources.ApplyResources(this.colSecBufAvg, "colSecBufAvg");
		this.colSecBufAvg.FieldName = "SecondLevelBufferSizeAvg";
		this.colSecBufAvg.Name = "colSecBufAvg";
		resources.ApplyResources(this.colSecBufMax, "colSecBufMax");
		this.colSecBufMax.FieldName = "SecondLevelBufferSizeMax";
		this.colSecBufMax.Name = "colSecBufMax";
		resources.ApplyResources(this.gridBand1, "gridBand1");
		this.gridBand1.Columns.Add(this.colStoreName);
		this.gridBand1.Columns.Add(this.colDisk);
		this.gridBand1.OptionsBand.AllowMove = false;
		this.gridBand1.VisibleIndex = 0;
		resources.ApplyResources(this.bandWriteSpeed, "bandWriteSpeed");
		this.bandWriteSpeed.Columns.Add(this.colWriteAvg);
		this.bandWriteSpeed.Columns.Add(this.colWriteMax);
		this.bandWriteSpeed.OptionsBand.AllowMove = false;
		this.bandWriteSpeed.VisibleIndex = 1;
		resources.ApplyResources(this.gridBand3, "gridBand3");
		this.gridBand3.Columns.Add(this.colBufAvg);
		this.gridBand3.Columns.Add(this.colBufMax);
		this.gridBand3.OptionsBand.AllowMove = false;
		this.gridBand3.VisibleIndex = 2;
		resources.ApplyResources(this.gridBand2, "gridBand2");
		this.gridBand2.Columns.Add(this.colSecBufAvg);
		this.gridBand2.Columns.Add(this.colSecBufMax);
		this.gridBand2.OptionsBand.AllowMove = false;
		this.gridBand2.VisibleIndex = 3;
		resources.ApplyResources(this.gridBand4, "gridBand4");
		this.gridBand4.Columns.Add(this.colLoad);
		this.gridBand4.OptionsBand.AllowMove = false;
		this.gridBand4.VisibleIndex = 4;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.btReset);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.tbAcqLoad);
		this.Controls.Add(this.grid);
		base.Name = "ArchiverDiagControl";
		((System.ComponentModel.ISupportInitialize)this.grid).EndInit();
		this.gridMenu.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)this.gridView).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
