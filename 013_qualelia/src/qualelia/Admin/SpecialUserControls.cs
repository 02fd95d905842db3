/*
 * Provides admin WinForms controls: an event-log grid, a group box painted with a colored caption
 * and line, a grid memo editor whose tooltip shows its full text, and a tree view that colors its
 * own items. The event log binds its grid to a CEventHistory built on load and forwards an
 * IEventHistory to it, holding any value assigned earlier until then. Its source changes and grid
 * resizes both recompute column widths, so the description column fills whatever space the type
 * and time columns leave. The tree view intercepts the native control's custom-draw notifications
 * and writes item colors back into them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Runtime.InteropServices;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors;

using qualelia.Client;
using qualelia.Data;
using qualelia.Logging;
using qualelia.Utility;
using qualelia.Utility.Controls;


namespace qualelia.Admin
{
	#region Event log control

	[ToolboxItem(false)]
	public class CEventLog : UserControl
	{
		DevExpress.XtraGrid.GridControl grid;
		DevExpress.XtraGrid.Views.Grid.GridView gView;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private MemoExWithFullTooltip repositoryItemMemoEdit1;
		private System.ComponentModel.IContainer components;

		public CEventLog()
		{
			InitializeComponent();
			TypeIcons = qualelia.IoConfiguration.SignalTreeImageList.List;
			// The designer captions act as localization keys: the loop replaces each caption with
			// the text looked up under it.
			stripClear = new ToolStripMenuItem(LocalizedStrings.Get("evClear"), null, new EventHandler(ClearClick));
			foreach (GridColumn column in gView.Columns)
			{
				column.Caption = LocalizedStrings.Get(column.Caption);
			}
			PopupMenu.Items.Add(stripClear);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Goes through the property setter, so once loaded the data source's Source is set
                // to null; before load it only drops the pending value.
                EventHistory = null;
				if (components != null) 
                    components.Dispose();
			}
			base.Dispose( disposing );
		}

        private ContextMenuStrip PopupMenu;
        private ToolStripMenuItem stripClear;
        private ImageList TypeIcons;
        private GridColumn colType;
        private GridColumn colTime;
        private GridColumn colDescription;

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colTime = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemMemoEdit1 = new qualelia.Admin.MemoExWithFullTooltip();
			this.PopupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.EmbeddedNavigator.Name = "";
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.MainView = this.gView;
			this.grid.Name = "grid";
			this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemMemoEdit1});
			this.grid.Size = new System.Drawing.Size(629, 397);
			this.grid.TabIndex = 4;
			this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gView});
			this.grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.grid.Resize += new System.EventHandler(this.OnColumnWidthChanged);
			// 
			// gView
			// 
			this.gView.Appearance.ColumnFilterButton.BackColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.ColumnFilterButton.BorderColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.ColumnFilterButton.ForeColor = System.Drawing.SystemColors.ControlText;
			this.gView.Appearance.ColumnFilterButton.Options.UseBackColor = true;
			this.gView.Appearance.ColumnFilterButton.Options.UseBorderColor = true;
			this.gView.Appearance.ColumnFilterButton.Options.UseForeColor = true;
			this.gView.Appearance.Empty.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gView.Appearance.Empty.Options.UseForeColor = true;
			this.gView.Appearance.Empty.Options.UseTextOptions = true;
			this.gView.Appearance.Empty.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.gView.Appearance.FocusedCell.Options.UseTextOptions = true;
			this.gView.Appearance.FocusedCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.gView.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gView.Appearance.FocusedRow.Options.UseBackColor = true;
			this.gView.Appearance.FocusedRow.Options.UseForeColor = true;
			this.gView.Appearance.FocusedRow.Options.UseTextOptions = true;
			this.gView.Appearance.FocusedRow.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.gView.Appearance.FooterPanel.BackColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.FooterPanel.BorderColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.FooterPanel.Options.UseBackColor = true;
			this.gView.Appearance.FooterPanel.Options.UseBorderColor = true;
			this.gView.Appearance.GroupButton.BackColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.GroupButton.BorderColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.GroupButton.Options.UseBackColor = true;
			this.gView.Appearance.GroupButton.Options.UseBorderColor = true;
			this.gView.Appearance.GroupFooter.BackColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.GroupFooter.BorderColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.GroupFooter.Options.UseBackColor = true;
			this.gView.Appearance.GroupFooter.Options.UseBorderColor = true;
			this.gView.Appearance.GroupRow.BackColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.GroupRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gView.Appearance.GroupRow.Options.UseBackColor = true;
			this.gView.Appearance.GroupRow.Options.UseForeColor = true;
			this.gView.Appearance.HideSelectionRow.BackColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gView.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.gView.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.gView.Appearance.Row.Options.UseTextOptions = true;
			this.gView.Appearance.Row.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.gView.Appearance.SelectedRow.BackColor = System.Drawing.SystemColors.Window;
			this.gView.Appearance.SelectedRow.ForeColor = System.Drawing.SystemColors.WindowText;
			this.gView.Appearance.SelectedRow.Options.UseBackColor = true;
			this.gView.Appearance.SelectedRow.Options.UseForeColor = true;
			this.gView.Appearance.SelectedRow.Options.UseTextOptions = true;
			this.gView.Appearance.SelectedRow.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.gView.BestFitMaxRowCount = 0;
			this.gView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.gView.ColumnPanelRowHeight = 0;
			this.gView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colType,
            this.colTime,
            this.colDescription});
			this.gView.DetailHeight = 50;
			this.gView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gView.GridControl = this.grid;
			this.gView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.Hidden;
			this.gView.GroupFormat = "{0}: {1} {2}";
			this.gView.GroupPanelText = "Drag a column header here to group by that column";
			this.gView.GroupRowHeight = 0;
			this.gView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
			this.gView.Name = "gView";
			this.gView.OptionsBehavior.AutoPopulateColumns = false;
			this.gView.OptionsBehavior.AutoSelectAllInEditor = false;
			this.gView.OptionsBehavior.AutoUpdateTotalSummary = false;
			this.gView.OptionsBehavior.Editable = false;
			this.gView.OptionsBehavior.KeepFocusedRowOnUpdate = false;
			this.gView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.gView.OptionsBehavior.SmartVertScrollBar = true;
			this.gView.OptionsCustomization.AllowColumnMoving = false;
			this.gView.OptionsCustomization.AllowFilter = false;
			this.gView.OptionsCustomization.AllowGroup = false;
			this.gView.OptionsDetail.AllowZoomDetail = false;
			this.gView.OptionsDetail.EnableMasterViewMode = false;
			this.gView.OptionsFilter.ColumnFilterPopupMaxRecordsCount = 0;
			this.gView.OptionsFilter.ColumnFilterPopupRowCount = 4;
			this.gView.OptionsMenu.EnableColumnMenu = false;
			this.gView.OptionsMenu.EnableFooterMenu = false;
			this.gView.OptionsMenu.EnableGroupPanelMenu = false;
			this.gView.OptionsNavigation.AutoFocusNewRow = true;
			this.gView.OptionsNavigation.UseTabKey = false;
			this.gView.OptionsPrint.AutoWidth = false;
			this.gView.OptionsPrint.ExpandAllGroups = false;
			this.gView.OptionsPrint.PrintFooter = false;
			this.gView.OptionsPrint.PrintGroupFooter = false;
			this.gView.OptionsPrint.PrintHeader = false;
			this.gView.OptionsPrint.PrintHorzLines = false;
			this.gView.OptionsPrint.PrintVertLines = false;
			this.gView.OptionsView.ColumnAutoWidth = false;
			this.gView.OptionsView.RowAutoHeight = true;
			this.gView.OptionsView.ShowDetailButtons = false;
			this.gView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gView.OptionsView.ShowGroupPanel = false;
			this.gView.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gView.OptionsView.ShowIndicator = false;
			this.gView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gView.RowHeight = 0;
			this.gView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.Default;
			this.gView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colTime, DevExpress.Data.ColumnSortOrder.Descending)});
			this.gView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnDrawTypeCell);
			this.gView.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.OnCalcRowHeight);
			// 
			// colType
			// 
			this.colType.Caption = "Type";
			this.colType.ColumnEdit = this.repositoryItemTextEdit1;
			this.colType.FieldName = "Type";
			this.colType.Name = "colType";
			this.colType.Visible = true;
			this.colType.VisibleIndex = 0;
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.Appearance.Options.UseTextOptions = true;
			this.repositoryItemTextEdit1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.ReadOnly = true;
			// 
			// colTime
			// 
			this.colTime.Caption = "DateAndTime";
			this.colTime.ColumnEdit = this.repositoryItemTextEdit1;
			this.colTime.DisplayFormat.FormatString = "G";
			this.colTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.colTime.FieldName = "Time";
			this.colTime.Name = "colTime";
			this.colTime.Visible = true;
			this.colTime.VisibleIndex = 1;
			// 
			// colDescription
			// 
			this.colDescription.Caption = "Description";
			this.colDescription.ColumnEdit = this.repositoryItemMemoEdit1;
			this.colDescription.FieldName = "Description";
			this.colDescription.Name = "colDescription";
			this.colDescription.Visible = true;
			this.colDescription.VisibleIndex = 2;
			// 
			// repositoryItemMemoEdit1
			// 
			this.repositoryItemMemoEdit1.AcceptsTab = true;
			this.repositoryItemMemoEdit1.Appearance.Options.UseTextOptions = true;
			this.repositoryItemMemoEdit1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
			this.repositoryItemMemoEdit1.ReadOnly = true;
			// 
			// PopupMenu
			// 
			this.PopupMenu.Name = "PopupMenu";
			this.PopupMenu.Size = new System.Drawing.Size(61, 4);
			// 
			// CEventLog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.grid);
			this.Name = "CEventLog";
			this.Size = new System.Drawing.Size(629, 397);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
			this.ResumeLayout(false);

        }
		#endregion

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

		protected CEventHistory EventHistoryData
		{
			get
			{
				// Null until OnLoad assigns the data source, so callers before load must handle
				// null.
				return (CEventHistory)grid.DataSource;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// The data source needs the control itself, so it is created on load rather than in
			// the constructor.
			grid.DataSource = new CEventHistory(this);

		    OnColumnWidthChanged();
			// Subscribed before the pending source is assigned, so any SourceChanged raised by
			// that assignment refreshes the grid.
			EventHistoryData.SourceChanged += EventHistoryControl_SourceChanged;
			// From here on the EventHistory property reads and writes the data source instead of
			// _ceh.
			_bInited = true;

		    if (_ceh != null)
		    {
		        EventHistoryData.Source = _ceh;
		    }
            // Cleared so the pending reference is not kept alive once the data source owns the
            // value.
            _ceh = null;
			
            base.OnLoad(e);
		}


	    protected IEventHistory _ceh;
        protected bool _bInited;

	    /// <summary>
        /// Sets the event history handler
        /// </summary>
	    public IEventHistory EventHistory
	    {
	        get 
            {
	            // Before load the getter returns whatever was stored while waiting.
	            return _bInited ? EventHistoryData.Source : _ceh;
	        }
	        set
	        {
                if (!_bInited)
                {
                    _ceh = value;
                    return;
                }

	            // Assigns only a different source, so setting the same value again causes no extra
	            // source change.
	            if (value != EventHistoryData.Source)
	            {
	                EventHistoryData.Source = value;
	            }
	        }
	    }
		/// <summary>
		/// calculate column widths.
		/// </summary>
		protected void CalcColWidths()
		{
			Font fColumns = gView.Appearance.Row.Font;
			Graphics graph = CreateGraphics();
			SizeF sz;
            //calc type col width

		    sz = graph.MeasureString(colType.Caption, fColumns);
            // Type column fits the larger of its caption and an icon, plus 20 pixels of padding: a
            // 30-pixel caption and a 16-pixel icon give 50.
            _colsWidths[0] = Math.Max((int) sz.Width, TypeIcons.ImageSize.Width) + 20;

            //calc time col width
		    sz = graph.MeasureString(DateTime.Now.ToString("G"), fColumns);
		    _colsWidths[1] = (int) (sz.Width + 8); 
		    
			graph.Dispose();
		}

		/// <summary>
		/// Maps a Type cell value (0 to 3) to an image index in TypeIcons; any other value throws
		/// inside the try below and the cell keeps the default drawing.
		/// </summary>
		private readonly int[] _iconIndices = new[] { 55,
															54,
															53,
															52,
														    };

		private void OnDrawTypeCell(object sender, RowCellCustomDrawEventArgs e)
		{
            if (e.CellValue == null) return;
			try
			{
				if (e.Column.FieldName == "Type")
				{
					e.Appearance.FillRectangle(e.Cache, e.Bounds);
					
					// Centers the icon horizontally: bounds X 0 and width 50 with a 16-pixel icon
					// give x = 17; the top is raised by one pixel.
					Point drawpoint = new Point(e.Bounds.X + (e.Bounds.Width - TypeIcons.ImageSize.Width) / 2, e.Bounds.Top-1);
                    int index;
						// The cell value must be a boxed int; any other type throws an invalid
						// cast, which the empty catch swallows.
						index = _iconIndices[(int)e.CellValue];
					TypeIcons.Draw(e.Graphics, drawpoint, index );
					// Marks the cell as drawn so the grid does not also paint the numeric text.
					e.Handled = true;
				}
			}
			catch {}
		}

        #region menu stuff

        private void ClearClick(object sender, EventArgs e)
        {
            IEventHistory ceh = EventHistory;
            if (ceh != null)
            {
                // The default button is No, so pressing Enter keeps the history.
                if (MessageBox.Show(this, LocalizedStrings.Get("evClearWarning"),
                    "cytaRio", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // Clears the underlying history first, then the local rows, then refreshes the
                    // grid so the emptied list is shown.
                    ceh.ClearEventHistory();
                    if (EventHistoryData != null)
                        EventHistoryData.Clear();
                    grid.RefreshDataSource();
                }
            }
        }

		#endregion

	    private void OnColumnWidthChanged(object sender, EventArgs e)
		{
			OnColumnWidthChanged();
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Mouse coordinates are relative to the grid, so they are converted to screen
				// coordinates for the menu.
				PopupMenu.Show(grid.PointToScreen(new Point(e.X,  e.Y)));
			}
		}

		/// <summary>
		/// Starting widths, replaced by CalcColWidths on each layout pass.
		/// </summary>
		private readonly int[] _colsWidths = new int[] { 40, 40 };
		private void OnColumnWidthChanged()
		{
		    try
		    {
                //check if this is not called too early
                if (gView.Columns.Count == 0 
                    || grid.Width == 0)
                    return;

                CalcColWidths();

                // Leaves room for a vertical scrollbar and a 2-pixel margin: a 629-pixel grid with
                // a 17-pixel scrollbar gives 610.
                int w = grid.Width - SystemInformation.VerticalScrollBarWidth - 2;
			    int columnsWidth = 0;

                gView.OptionsView.ColumnAutoWidth = false;
                gView.BeginUpdate();

			    // first column - icon
                colType.Width = _colsWidths[0];
			    columnsWidth += _colsWidths[0];

                // second column
                colTime.Width = _colsWidths[1];
                columnsWidth += _colsWidths[1];

                // third column with the rest

                int colWidth = Math.Max(20, w - columnsWidth);
                colDescription.Width = colWidth;

                gView.EndUpdate();
                // Auto width is turned back on after the widths are set, so the grid fits the
                // columns to its view, scaling from those widths.
                gView.OptionsView.ColumnAutoWidth = true;
		    }
		    catch (Exception e)
		    {
		        // Layout errors are logged at debug level and not rethrown, so a failed resize
		        // leaves the previous widths.
		        qualeliaLogger.DebugFormat("Error when layouting columns of event log: {0}", e);
		    }
		}

		private void EventHistoryControl_SourceChanged(object sender, EventArgs e)
		{
			// Rows may have changed with the new source, so the data is refreshed before widths
			// are recomputed.
			grid.RefreshDataSource();
			OnColumnWidthChanged();
		}

		internal void OnCultureChanged()
		{
            colTime.Caption = LocalizedStrings.Get("DateAndTime");
			colDescription.Caption = LocalizedStrings.Get("Description");
			stripClear.Text = LocalizedStrings.Get("evClear");
		}

        private void OnCalcRowHeight(object sender, RowHeightEventArgs e)
        {
            GridViewInfo viewInfo = gView.GetViewInfo() as GridViewInfo;
            // Auto row height is on, so a long description could make one row taller than the
            // view; this caps each row 10 pixels below the row area's height.
            e.RowHeight = Math.Min(e.RowHeight, viewInfo.ViewRects.Rows.Height - 10);
            
        }
	}
	#endregion

    #region Designable groupbox (with colored text)
    [Designer(typeof(NoPasteGroupBoxDesigner))]
    public class ColoredGroupBox : GroupBox
    {
        protected Color _lineColor;
        protected Color _textColor;
        private System.ComponentModel.Container components;

        /// <summary>
        /// The color of the line in the groupbox.
        /// </summary>
        [Description("The line color."), Category("Appearance")]
        public Color LineColor
        {
            get
            {
                return _lineColor;
            }

            set
            {
                _lineColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The color of the text in the groupbox.
        /// </summary>
        [Description("The text color."), Category("Appearance")]
        public Color TextColor
        {
            get
            {
                return _textColor;
            }

            set
            {
                _textColor = value;
                Invalidate();
            }
        }

        public ColoredGroupBox()
            : base()
        {
            // Default caption color is a fixed blue; the line uses the system dark-dark control
            // color.
            _textColor = Color.FromArgb(0, 70, 213);
            _lineColor = SystemColors.ControlDarkDark;
        }

        /// <summary>
        /// Base painting is not called, so the standard group box frame is replaced by the caption
        /// at the top-left and one line beside it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;

            SolidBrush brush = new SolidBrush(_textColor);
            Pen pen = new Pen(_lineColor);
            SizeF s = g.MeasureString(Text, Font);
            PointF p = new PointF(0, 0);

            g.DrawString(Text, Font, brush, p);
            // The line starts where the caption ends and runs at half the caption height: a 60x13
            // caption gives a line from x 60 to the right edge at y 6.5.
            g.DrawLine(pen, s.Width, s.Height / 2, Width, s.Height / 2);

            brush.Dispose();
            pen.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// GroupBox designer that hides FlatStyle and draws a dashed border
    /// </summary>
    public class NoPasteGroupBoxDesigner : ParentControlDesigner
    {
        protected override void PostFilterProperties(IDictionary properties)
        {
            // Hides FlatStyle from the designer's property grid.
            properties.Remove("FlatStyle");

            base.PostFilterProperties(properties);
        }

        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            DrawControlBorders(pe.Graphics);

            base.OnPaintAdornments (pe);
        }

        /// <summary>
        /// Draws a dashed line around user control (in Design mode)
        /// </summary>
        /// <param name="g"></param>
        private void DrawControlBorders(Graphics g)
        {
            Control control = Control;
            Rectangle frame = control.ClientRectangle;

            //set the line color depending on the groupbox' backcolor
            Color dashColor;
            Color backgroundColor = control.BackColor;
            // Dark backgrounds get a lighter dash and light ones a darker dash, so the border
            // stays visible either way.
            if (backgroundColor.GetBrightness() < .5)
            {
                dashColor = ControlPaint.Light(control.BackColor);
            }
            else
            {
                dashColor = ControlPaint.Dark(control.BackColor);
            }

            Pen dash_pen = new Pen(dashColor);
            dash_pen.DashPattern = new float[] { 3, 1 };

            // DrawRectangle covers width + 1 pixels, so shrinking by one keeps the right and
            // bottom edges inside the client area.
            frame.Width--;
            frame.Height--;

            g.DrawRectangle(dash_pen, frame);
            dash_pen.Dispose();
        }
    }
    #endregion

    #region Tooltip-Memo
    class MemoExWithFullTooltip : DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit
    {
        public MemoExWithFullTooltip()
        {
        }

        public override string EditorTypeName
        {
            // Must match the name registered in the static constructor, since DevExpress finds the
            // editor classes by this name.
            get { return "MemoEditWithFullTooltip"; }
        }

        #region Initialization
        static MemoExWithFullTooltip()
        {
          // Registers the name once per type load, tying it to the edit class, this repository
          // item, the view info that supplies tooltips, and the standard memo painter.
          EditorRegistrationInfo.Default.Editors.Add(
            new EditorClassInfo("MemoEditWithFullTooltip",
              typeof(MemoExWithFullTooltipObj), typeof(MemoExWithFullTooltip), 
              typeof(MemoExViewInfo), new DevExpress.XtraEditors.Drawing.MemoEditPainter(),
              true, DevExpress.XtraEditors.Registrator.EditImageIndexes.MemoEdit, 
              typeof(DevExpress.Accessibility.TextEditAccessible)));

        }
        #endregion

    }

    class MemoExWithFullTooltipObj : DevExpress.XtraEditors.MemoEdit
    {
        public MemoExWithFullTooltipObj() { }
        public override string EditorTypeName { get { return "MemoEditWithFullTooltip"; } }
        
    }

    class MemoExViewInfo : DevExpress.XtraEditors.ViewInfo.MemoEditViewInfo
    {
        public MemoExViewInfo(RepositoryItem item) : base(item) { }

        protected override string GetToolTipText()
        {
            // The tooltip is the cell's whole display text, or empty when there is none.
            return (DisplayText == null) ? "" : DisplayText;
        }
    }
    #endregion

    #region Skinny TreeView (no tooltips)
    public class TreeViewNoTooltips : TreeViewBase
    {
        /// <summary>
        /// WinForms reflects the native control's WM_NOTIFY back to the control under this message
        /// number.
        /// </summary>
        private const int OCM_NOTIFY = 0x204E;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == OCM_NOTIFY)
            {
                Win32.NMHDR nmhdr = (Win32.NMHDR)m.GetLParam(typeof(Win32.NMHDR));         // Get WM_NOTIFY message header info
                if (nmhdr.code == (int)Win32.TreeViewNotifyMessages.NM_CUSTOMDRAW)        // Capture Custom Draw notify messages
                {
                    // Custom-draw notifications are answered here and never reach the base
                    // handler; other notifications pass through.
                    CustomDraw(ref m);
                    return;
                }
            }

            base.WndProc(ref m);
        }

        private bool CustomDraw(ref Message m)
        {
            // Zero means default drawing, so unhandled stages and foreign handles draw normally.
            m.Result = IntPtr.Zero;
            //Get Custom Draw structure information from the message
            Win32.NMTVCUSTOMDRAW nmtvcd = (Win32.NMTVCUSTOMDRAW)m.GetLParam(typeof(Win32.NMTVCUSTOMDRAW));

            // Only notifications from this control's own window are handled.
            if ((nmtvcd.nmcd.hdr.hwndFrom == this.Handle))
            {
                switch (nmtvcd.nmcd.dwDrawStage)
                {
                    case (int)Win32.CustomDrawDrawStage.CDDS_PREPAINT:
                        // Asks the native control to send a notification for each item, which
                        // triggers the item prepaint stage below.
                        m.Result = (IntPtr)Win32.CustomDrawReturnFlags.CDRF_NOTIFYITEMDRAW;
                        break;
                    case (int)Win32.CustomDrawDrawStage.CDDS_ITEMPREPAINT:
                        ItemPrePaint(ref m);
                        break;

                    default:        // Other Custom Draw state, for example CDDS_ITEMPOSTPAINT, no need to worry about these
                        break;
                }
            }

            return false;
        }

        private void ItemPrePaint(ref Message m)
        {
            Win32.NMTVCUSTOMDRAW nmtvcd = (Win32.NMTVCUSTOMDRAW)m.GetLParam(typeof(Win32.NMTVCUSTOMDRAW));

            bool bSelected = false;
            if ((nmtvcd.nmcd.uItemState & (int)Win32.CustomDrawItemState.CDIS_SELECTED) != 0)
                bSelected = true;

            
            IntPtr hItem = (IntPtr)nmtvcd.nmcd.dwItemSpec;

            if (bSelected)
            {
                Color selectedForeColor = SystemColors.Highlight;
                Color selectedBackColor = SystemColors.HighlightText;

                // Selected items get highlight-text colored text on a highlight-colored
                // background.
                nmtvcd.clrText = ColorUtil.RGB(selectedBackColor.R, selectedBackColor.G, selectedBackColor.B);
                nmtvcd.clrTextBk = ColorUtil.RGB(selectedForeColor.R, selectedForeColor.G, selectedForeColor.B);
                // Copies the edited structure back into the message memory, because the native
                // control reads colors from there, not from the local copy.
                Marshal.StructureToPtr(nmtvcd, m.LParam, true);
            }
            else
            {
                // Unselected items use their node's ForeColor; if no node matches the handle, the
                // structure is written back unchanged.
                TreeNode tn = TreeNode.FromHandle(this, hItem);
                if (tn != null)
                {
                    Color color = tn.ForeColor;
                    nmtvcd.clrText = ColorUtil.RGB(color.R, color.G, color.B);
                }
                Marshal.StructureToPtr(nmtvcd, m.LParam, true);
            }
            // The control then draws the item itself, using the colors written above.
            m.Result = (IntPtr)Win32.CustomDrawReturnFlags.CDRF_DODEFAULT;
        }
    }
    #endregion

}
