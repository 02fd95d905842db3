/*
 * Provides the settings panel for a multi-state label: an overall signal, update time, text
 * alignment, font, tooltip and number format, plus a grid of state rows. Each row holds Min, Max,
 * foreground, background and border colours, a Type and a Source. The grid edits a cloned
 * List<StateLabelInfo> whose first two entries are the no-state and default-state rows, and
 * SaveProperties splits them back out. Call LoadProperties before SaveProperties. Without settings
 * the control edits defaults: both fixed rows show, the signal combo is disabled, and saving
 * writes to the registry. With settings, list entry 0 is hidden, so grid row handles sit one below
 * list indexes.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI.GridEdit;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Menu;
using System.Collections.Generic;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;

namespace qualelia.Client.View.Plr.ViewObjects.NStateLabel
{
    using static qualelia.Client.View.Plr.ViewObjects.NStateLabel.NStateLabel;

    using Label = System.Windows.Forms.Label;

	[ToolboxItem(false)]
	internal class NStateLabelSettingsControl : UserControl, IViewPropertyControl
	{
		/// <summary>
		/// Target of LoadProperties and SaveProperties; either the caller's object or a fresh
		/// default instance.
		/// </summary>
		private NStateLabelSettings settings;

		/// <summary>
		/// True when no settings were passed, in which case both fixed rows are visible. The
		/// row-offset arithmetic in InsertRow, RemoveRow, MoveRow and FocusedRowChanged depends on
		/// it.
		/// </summary>
		private readonly bool showingDefaults;
		private readonly FontDialog fDiag;
		private readonly PopupContainerControl channelPopupControl;
		private readonly IChannelTree channelTree;
		/// <summary>
		/// Context menu reused by gridView_ShowGridMenu, which clears and refills its items each
		/// time it opens.
		/// </summary>
		private readonly GridViewMenu menu;
		/// <summary>
		/// Most recently created menu items; OnMenuClick compares the sender against itemAdd to
		/// pick insert or remove.
		/// </summary>
		private DXMenuItem itemAdd;
		private DXMenuItem itemRemove;
		/// <summary>
		/// One delegate shared by both menu items so that a single handler, OnMenuClick, serves
		/// them.
		/// </summary>
		private readonly EventHandler eHandler;
        private readonly ChannelTreeCombobox comboSignal;
        private readonly GenericValueEditor edTextAlign;
        private readonly UserStringRepositoryItem userStringRepositoryItem;

        private IContainer components;
        private GridControl gridControl;
        private GridView gridView;
        private GridColumn ColMin;
        private GridColumn ColFore;
        private GridColumn ColBack;
        private GridColumn ColSource;
        private RepositoryItemButtonColorPickEdit repositoryItemEditColor;
        private Button btn_font;
        private TextBox tb_font;
        private RepositoryItemSpinEdit repositoryItemSpinEdit;
        private Button btn_remove;
        private Button btn_add;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private Panel panel2;
        private Label label1;
        private GroupBox groupBox1;
        private GridColumn colBord;
        private Label lblSignal;
        private GridColumn ColType;
        private RepositoryItemImageComboBox repositoryItemComboType;
        private RepositoryItemPopupContainerEdit repositoryTechnoEditor;
        private RepositoryItemTextEdit repositoryItemEditText;
        private Label label2;
        private NumericUpDown udUpdateTime;
        private Label label3;
        private GridColumn colMax;
        private TextBox tbTextAlign;
        private Label label4;
        private ComboBox cbSourceTemp;
        private CheckBox ckShowTooltip;
        private Button btnUp;
        private Button btnDown;
        private NumberFormatterControl numberFormatterControl;

		public NStateLabelSettingsControl(IViewHost3 viewHost3) : this(null, viewHost3)
		{
		}

		public NStateLabelSettingsControl(NStateLabelSettings settings, IViewHost3 viewHost3)
		{
			InitializeComponent();

			fDiag = new FontDialog();
            fDiag.ShowEffects = true;
            fDiag.ScriptsOnly = false;
			menu = new GridViewMenu(gridView);

            eHandler = OnMenuClick;

            // The designer placeholder cbSourceTemp is swapped for a channel combo that copies its
            // size, position, tab order and anchoring, and the placeholder is then detached from
            // its parent.
            comboSignal = new ChannelTreeCombobox(viewHost3);
            comboSignal.Size = cbSourceTemp.Size;
            comboSignal.Location = cbSourceTemp.Location;
            comboSignal.TabIndex = cbSourceTemp.TabIndex;
            comboSignal.Anchor = cbSourceTemp.Anchor;
            comboSignal.MultiSource = true;
            comboSignal.Tree.Filter = ChannelTreeFilter.SignalInput | ChannelTreeFilter.MathExpression | ChannelTreeFilter.General;
            // The special "unassigned" node stands for an empty SignalID; LoadProperties maps an
            // empty ID to it.
            comboSignal.AddSpecialNode("unassigned", Resources.Unassigned, global::qualelia.Client.View.Plr.Properties.Resources.Delete);
            cbSourceTemp.Parent.Controls.Add(comboSignal);
            cbSourceTemp.Parent = null;

            // The alignment text box is replaced the same way by an editor over ContentAlignment
            // values.
            edTextAlign = new GenericValueEditor(typeof(ContentAlignment));
            edTextAlign.Location = tbTextAlign.Location;
            edTextAlign.Size = tbTextAlign.Size;
            edTextAlign.Anchor = tbTextAlign.Anchor;
            edTextAlign.TabIndex = tbTextAlign.TabIndex;
            tbTextAlign.Parent.Controls.Add(edTextAlign);
            tbTextAlign.Parent = null;
            
            // ------------- [types] ------------
            ImageList imgList = new ImageList();
            // Image index 0 and 1 line up with combo values 0 (static) and 1 (dynamic), the same
            // Type values used in CustomRowCellEdit and ValidateRow.
            imgList.Images.Add(qualelia.View.Utility.Properties.Resources.staticValueImage);
            imgList.Images.Add(qualelia.View.Utility.Properties.Resources.signal_trans);
            repositoryItemComboType.SmallImages = imgList;
            repositoryItemComboType.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(Resources.Static, 0, 0));
            repositoryItemComboType.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(Resources.Dynamic, 1, 1));
            repositoryItemComboType.SelectedValueChanged += repositoryItemComboType_SelectedValueChanged;

			// Channel tree shown in the Source popup for dynamic rows; double-clicking a channel
			// writes its id into the focused row.
			channelTree = viewHost3.CreateChannelTree();
			channelTree.MultiSelect = false;
			channelTree.AllowDrag = false;
			IChannelTree2 tree2 = channelTree as IChannelTree2;
			if (tree2 != null)
				tree2.Providers = DataProviderType.HDServer | DataProviderType.LocalMemory;
			channelTree.Filter = ChannelTreeFilter.General | ChannelTreeFilter.Analysis | ChannelTreeFilter.MathExpression;
			channelTree.DoubleClick += channelTree_DoubleClick;

			channelPopupControl = new PopupContainerControl
			{
				ClientSize = channelTree.Control.Size,
			};
			channelPopupControl.Controls.Add(channelTree.Control);
			channelPopupControl.Resize += channelPopupControl_Resize;
			repositoryTechnoEditor.PopupControl = channelPopupControl;
			// The popup stays open on outside clicks, so it closes through a double-click
			// selection or the editor's own button.
			repositoryTechnoEditor.CloseOnOuterMouseClick = false;

			//user strings
			userStringRepositoryItem = UserStringRepositoryItem.AttachRepositoryItem(gridView, ColSource, viewHost3, true);

            // A null settings object means defaults are being edited, and the overall signal
            // choice is then locked.
            if (settings == null)
            {
                this.settings = new NStateLabelSettings();
                this.showingDefaults = true;
                comboSignal.Enabled = false;
            }
            else
            {
                this.settings = settings;
                this.showingDefaults = false;
            }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (fDiag != null)
				{
					fDiag.Dispose();
				}

				if (menu != null)
				{
					menu.Dispose();
				}

				// Only the last menu items built by gridView_ShowGridMenu are still referenced
				// here.
				if (itemAdd != null)
				{
					itemAdd.Dispose();
				}

				if (itemRemove != null)
				{
					itemRemove.Dispose();
                }

                if(comboSignal != null)
                {
                    comboSignal.Dispose();
                }

                if(edTextAlign != null)
                {
                    edTextAlign.Dispose();
                }

                if (userStringRepositoryItem != null)
                {
                    userStringRepositoryItem.Dispose();
                }

                channelPopupControl?.Dispose();

                components?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void channelPopupControl_Resize(object sender, EventArgs e)
		{
			// Keeps the channel tree filling the popup whenever the popup is resized.
			channelTree.Control.ClientSize = channelPopupControl.ClientSize;
		}
		private void channelTree_DoubleClick(IChannelTree sender, string id)
		{
			gridView.SetRowCellValue(gridView.FocusedRowHandle, ColSource, id);
		}

        private void repositoryItemComboType_SelectedValueChanged(object sender, EventArgs e)
        {
            // Switching a row between static and dynamic clears its Source, because a user string
            // and a channel id are not interchangeable.
            gridView.SetRowCellValue(gridView.FocusedRowHandle, ColSource, string.Empty);
        }
        
        private void btn_font_Click(object sender, EventArgs e)
		{
			fDiag.ShowDialog(this);
			// The text box is rebuilt from the dialog's current font as "name - size" plus the
			// point suffix.
			tb_font.Text = fDiag.Font.Name + " - " + fDiag.Font.Size.ToString() + Resources.pt;
		}

		private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if(e.Column == ColBack || e.Column == ColFore)
			{
				// A transparent pick for foreground or background is replaced with white.
				if((Color)gridView.GetRowCellValue(e.RowHandle, e.Column) == Color.Transparent)
				{
					gridView.SetRowCellValue(e.RowHandle, e.Column, Color.White);
				}
			}
		}

		private void gridView_ShowingEditor(object sender, CancelEventArgs e)
		{
			// Min and Max are locked on the fixed rows: handle 0 always, and handle 1 as well when
			// both fixed rows are visible.
			if((gridView.FocusedColumn == ColMin || gridView.FocusedColumn == colMax))
			{
				if(gridView.FocusedRowHandle == 0 || (showingDefaults && gridView.FocusedRowHandle == 1))
				{
					e.Cancel = true;
					return;
				}
			}
            if(gridView.FocusedColumn == ColType)
            {
                // The Type of the no-state row cannot be changed while defaults are shown.
                if(showingDefaults && gridView.FocusedRowHandle == 0)
                {
                    e.Cancel = true;
                    return;
                }
            }
		}

		private void gridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			if(e.Column == ColMin || e.Column == colMax)
			{
				// Uses list indexes rather than row handles, so the fixed rows get their labels
				// whether or not row 0 is hidden.
				if(e.ListSourceRowIndex == 0)
				{
					e.DisplayText = Resources.NoChannel;
					return;
				}

				if(e.ListSourceRowIndex == 1)
				{
					e.DisplayText = Resources.Default;
					return;
				}
			}
		}

		private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// First movable row handle: 2 when both fixed rows show, 1 when only the default row
			// shows.
			int min = showingDefaults ? 2 : 1;
			if(e.FocusedRowHandle < min)
			{
				btn_remove.Enabled = false;
				btnUp.Enabled = false;
				btnDown.Enabled = false;
			}
			else
			{
				btn_remove.Enabled = true;
				// Up is disabled on the first movable row so that a state can never be swapped
				// into a fixed row.
				btnUp.Enabled = e.FocusedRowHandle > min;
				btnDown.Enabled = e.FocusedRowHandle < gridView.DataRowCount - 1;
			}
		}

        private void gridView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            // A dynamic row (Type 1) must name a source; an empty Source marks the Source column
            // with an error and rejects the row.
            if((int)gridView.GetRowCellValue(e.RowHandle, ColType) == 1)
            {
                if((string)gridView.GetRowCellValue(e.RowHandle, ColSource) == string.Empty)
                {
                    gridView.SetColumnError(ColSource, Resources.NoTechno);
                    e.Valid = false;
                }
            }
        }

		private void gridView_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
		{
			// Suppresses the grid's error dialog for rows rejected in gridView_ValidateRow.
			e.ExceptionMode = ExceptionMode.Ignore;
		}

		private void InsertRow(int position)
		{
			// Converts a row handle to a list index by adding 1 when list entry 0 is hidden.
			position += showingDefaults ? 0 : 1;
            List<StateLabelInfo> lst = (List<StateLabelInfo>)gridControl.DataSource;
            float minMax = 0;
            // The new row's Min and Max start at the previous row's Max + 1 when inserting after
            // at least one real state, and at 0 otherwise. Example: list [none, default, A(Max
            // 10)], add at the end gives position 3, so Min = Max = 11.
            if(lst.Count > 2 && position > 2 && position <= lst.Count)
            {
                minMax = lst[position - 1].Max + 1;
            }
			// Colours are copied from the list entry just above the insertion point.
			lst.Insert(position, new StateLabelInfo(minMax, minMax, lst[position - 1].Foreground, lst[position - 1].Background, lst[position-1].Border));
			gridView.RefreshData();
            gridControl.Focus();
		}

		private void RemoveRow(int position)
		{
			((List<StateLabelInfo>)gridControl.DataSource).RemoveAt(showingDefaults ? position : (position + 1));
			// If the last visible row was focused, focus moves up one so it does not point past
			// the shortened list.
			if(gridView.FocusedRowHandle == gridView.RowCount - 1)
			{
				gridView.FocusedRowHandle--;
			}
			gridView.RefreshData();
            gridControl.Focus();
		}

		private void MoveRow(int position, bool bUp)
		{
			List<StateLabelInfo> lst = (List<StateLabelInfo>)gridControl.DataSource;
			// Swaps the entry with its neighbour in list-index terms, and focus follows the moved
			// row. The Up/Down buttons are enabled only where the neighbour is a movable row.
			position = (showingDefaults ? position : (position + 1));
            int dest = bUp ? position - 1 : position + 1;
			StateLabelInfo temp = lst[dest];
			lst[dest] = lst[position];
            lst[position] = temp;
            gridView.FocusedRowHandle = bUp ? gridView.FocusedRowHandle - 1 : gridView.FocusedRowHandle + 1;
			gridView.RefreshData();
            gridControl.Focus();
		}

        private void btn_add_Click(object sender, EventArgs e)
        {
            // Passing the visible row count appends after the last row; focus then moves to the
            // new row.
            InsertRow(gridView.RowCount);
            gridView.FocusedRowHandle = gridView.RowCount - 1;
        }

        private void btn_remove_Click(object sender, EventArgs e)
        {
            RemoveRow(gridView.FocusedRowHandle);
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            MoveRow(gridView.FocusedRowHandle, true);
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            MoveRow(gridView.FocusedRowHandle, false);
        }

        private void gridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if(e.Column == ColMin || e.Column == colMax)
            {
                if(e.RowHandle == 0 || (e.RowHandle == 1 && showingDefaults))
                {
                    // Fixed rows show their Min/Max label through a plain text editor instead of
                    // the spin editor.
                    e.RepositoryItem = repositoryItemEditText;
                }
            }


            if(e.Column == ColSource)
            {
                // Static rows (Type 0) edit Source as a user string; any other Type edits it
                // through the channel-tree popup.
                if((int)gridView.GetRowCellValue(e.RowHandle, ColType) == 0)
                {
                    e.RepositoryItem = userStringRepositoryItem;
                }
                else
                {
                    e.RepositoryItem = repositoryTechnoEditor;
                }
            }
        }

        private void gridView_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // Hides the no-state entry (list index 0) when real settings are edited.
            if(!showingDefaults && e.ListSourceRow == 0)
            {
                e.Visible = false;
                e.Handled = true;
            }
        }

        private void gridView_ShowGridMenu(object sender, PopupMenuShowingEventArgs e)
        {
            // No menu is offered on the fixed rows. Each item's Tag records the clicked row
            // handle, and insert then places the new row above it.
            if(e.HitInfo.InRow && e.HitInfo.RowHandle != 0)
            {
                if(showingDefaults && e.HitInfo.RowHandle == 1)
                {
                    return;
                }
                e.Menu = menu;
                menu.Items.Clear();
                itemAdd = new DXMenuItem(Resources.InsertRow, eHandler, global::qualelia.Client.View.Plr.Properties.Resources.plus_small) { Tag = e.HitInfo.RowHandle };
                itemRemove = new DXMenuItem(Resources.RemoveRow, eHandler, global::qualelia.Client.View.Plr.Properties.Resources.Delete) { Tag = e.HitInfo.RowHandle };
                menu.Items.Add(itemAdd);
                menu.Items.Add(itemRemove);
            }
        }

        private void OnMenuClick(object sender, EventArgs e)
        {
            if(!(sender is DXMenuItem))
            {
                return;
            }

            if(sender == itemAdd)
            {
                InsertRow((int)((DXMenuItem)sender).Tag);
            }
            else
            {
                RemoveRow((int)((DXMenuItem)sender).Tag);
            }
        }

        public void LoadProperties()
        {
            // Only the first call loads; later calls keep the user's in-progress edits in the
            // grid.
            if(gridControl.DataSource != null)
            {
                return;
            }
            
            comboSignal.ChannelId = string.IsNullOrEmpty(settings.SignalID) ? "unassigned" : settings.SignalID;
            // Clamps the stored update time into the spinner's range, which the designer sets to
            // 50 to 10000.
            udUpdateTime.Value = Math.Max(udUpdateTime.Minimum, Math.Min(udUpdateTime.Maximum, settings.UpdateTime));
            edTextAlign.Value = settings.TextAlign;
  
			// The grid works on cloned states, so edits do not reach the settings until
			// SaveProperties runs.
			gridControl.DataSource = settings.CloneStates();
			// The font is cloned so that changes in the dialog stay local until save.
			fDiag.Font = (Font)settings.Font.Clone();
			tb_font.Text = fDiag.Font.Name + " - " + fDiag.Font.Size.ToString() + Resources.pt;
            ckShowTooltip.Checked = settings.ShowTooltip;
            numberFormatterControl.Formatter = new NumberFormatter(settings.NumberFormat);
        }

		public void SaveProperties()
        {
            settings.Font = fDiag.Font;
            List<StateLabelInfo> lst = (List<StateLabelInfo>)gridControl.DataSource;
            settings.SignalID = comboSignal.ChannelId;
            settings.UpdateTime = (int)udUpdateTime.Value;
            settings.TextAlign = (ContentAlignment)edTextAlign.Value;
            settings.NumberFormat = new NumberFormatter(numberFormatterControl.Formatter);
            // List entries 0 and 1 are always the no-state and default rows, whether or not entry
            // 0 is visible.
            settings.NoState.CopyFrom(lst[0]);
            settings.DefaultState.CopyFrom(lst[1]);
            // Old states no longer held by the grid are disposed before the list is replaced with the edited rows.
            settings.States.ForEach(s => { if(!lst.Exists(x => ReferenceEquals(x, s))) s.Dispose(); });
			settings.States = new List<StateLabelInfo>(lst);
            // The copy drops those two fixed rows, leaving only the user-defined states in their
            // grid order.
            settings.States.RemoveRange(0, 2);
            settings.States.ForEach(s =>
            {
                // Reversed ranges are normalised. Example: Min 20, Max 5 becomes Min 5, Max 20.
                if(s.Min > s.Max)
                {
                    float temp = s.Min;
                    s.Min = s.Max;
                    s.Max = temp;
                }
            });
            settings.StateCount = settings.States.Count;
            settings.ShowTooltip = ckShowTooltip.Checked;

			// Edited defaults are written to the registry; per-view settings are only updated in
			// memory.
			if(showingDefaults)
                settings.SaveToRegistry();
        }

        public void CancelProperties() { }
        public void CloseProperties() { }

        /// <summary>
        /// Designer-generated layout. It wires the grid events handled above, binds columns to the
        /// StateLabelInfo fields Min, Max, Foreground, Background, SourceName, Border and Type, and
        /// creates the placeholders that the constructor replaces.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NStateLabelSettingsControl));
            this.btn_font = new Button();
            this.tb_font = new TextBox();
            this.gridControl = new GridControl();
            this.gridView = new GridView();
            this.ColMin = new GridColumn();
            this.repositoryItemSpinEdit = new RepositoryItemSpinEdit();
            this.colMax = new GridColumn();
            this.ColFore = new GridColumn();
            this.repositoryItemEditColor = new RepositoryItemButtonColorPickEdit();
            this.ColBack = new GridColumn();
            this.ColSource = new GridColumn();
            this.repositoryTechnoEditor = new RepositoryItemPopupContainerEdit();
            this.colBord = new GridColumn();
            this.ColType = new GridColumn();
            this.repositoryItemComboType = new RepositoryItemImageComboBox();
            this.repositoryItemEditText = new RepositoryItemTextEdit();
            this.btn_remove = new Button();
            this.btn_add = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.btnUp = new Button();
            this.btnDown = new Button();
            this.panel2 = new Panel();
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.numberFormatterControl = new NumberFormatterControl();
            this.ckShowTooltip = new CheckBox();
            this.cbSourceTemp = new ComboBox();
            this.tbTextAlign = new TextBox();
            this.label4 = new Label();
            this.label3 = new Label();
            this.udUpdateTime = new NumericUpDown();
            this.label2 = new Label();
            this.lblSignal = new Label();
            ((ISupportInitialize)(this.gridControl)).BeginInit();
            ((ISupportInitialize)(this.gridView)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemSpinEdit)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemEditColor)).BeginInit();
            ((ISupportInitialize)(this.repositoryTechnoEditor)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemComboType)).BeginInit();
            ((ISupportInitialize)(this.repositoryItemEditText)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.udUpdateTime)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_font
            // 
            resources.ApplyResources(this.btn_font, "btn_font");
            this.btn_font.Name = "btn_font";
            this.btn_font.UseVisualStyleBackColor = true;
            this.btn_font.Click += new EventHandler(this.btn_font_Click);
            // 
            // tb_font
            // 
            resources.ApplyResources(this.tb_font, "tb_font");
            this.tb_font.Name = "tb_font";
            this.tb_font.ReadOnly = true;
            // 
            // gridControl
            // 
            resources.ApplyResources(this.gridControl, "gridControl");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemEditColor,
            this.repositoryItemSpinEdit,
            this.repositoryItemComboType,
            this.repositoryTechnoEditor,
            this.repositoryItemEditText});
            this.gridControl.ViewCollection.AddRange(new BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new GridColumn[] {
            this.ColMin,
            this.colMax,
            this.ColFore,
            this.ColBack,
            this.ColSource,
            this.colBord,
            this.ColType});
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AutoPopulateColumns = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsMenu.EnableFooterMenu = false;
            this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.CustomRowCellEdit += new CustomRowCellEditEventHandler(this.gridView_CustomRowCellEdit);
            this.gridView.PopupMenuShowing += new PopupMenuShowingEventHandler(this.gridView_ShowGridMenu);
            this.gridView.ShowingEditor += new CancelEventHandler(this.gridView_ShowingEditor);
            this.gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            this.gridView.CellValueChanged += new CellValueChangedEventHandler(this.gridView_CellValueChanged);
            this.gridView.InvalidRowException += new InvalidRowExceptionEventHandler(this.gridView_InvalidRowException);
            this.gridView.ValidateRow += new ValidateRowEventHandler(this.gridView_ValidateRow);
            this.gridView.CustomRowFilter += new RowFilterEventHandler(this.gridView_CustomRowFilter);
            this.gridView.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(this.gridView_CustomColumnDisplayText);
            // 
            // ColMin
            // 
            resources.ApplyResources(this.ColMin, "ColMin");
            this.ColMin.ColumnEdit = this.repositoryItemSpinEdit;
            this.ColMin.FieldName = "Min";
            this.ColMin.MinWidth = 45;
            this.ColMin.Name = "ColMin";
            this.ColMin.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this.ColMin.OptionsColumn.AllowMove = false;
            this.ColMin.OptionsColumn.AllowSort = DefaultBoolean.False;
            // 
            // repositoryItemSpinEdit
            // 
            this.repositoryItemSpinEdit.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.repositoryItemSpinEdit.EditFormat.FormatType = FormatType.Numeric;
            this.repositoryItemSpinEdit.Name = "repositoryItemSpinEdit";
            // 
            // colMax
            // 
            resources.ApplyResources(this.colMax, "colMax");
            this.colMax.ColumnEdit = this.repositoryItemSpinEdit;
            this.colMax.FieldName = "Max";
            this.colMax.MinWidth = 45;
            this.colMax.Name = "colMax";
            this.colMax.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this.colMax.OptionsColumn.AllowMove = false;
            this.colMax.OptionsColumn.AllowSort = DefaultBoolean.False;
            // 
            // ColFore
            // 
            resources.ApplyResources(this.ColFore, "ColFore");
            this.ColFore.ColumnEdit = this.repositoryItemEditColor;
            this.ColFore.FieldName = "Foreground";
            this.ColFore.MinWidth = 60;
            this.ColFore.Name = "ColFore";
            this.ColFore.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this.ColFore.OptionsColumn.AllowSort = DefaultBoolean.False;
            // 
            // repositoryItemEditColor
            // 
            resources.ApplyResources(this.repositoryItemEditColor, "repositoryItemEditColor");
            this.repositoryItemEditColor.Buttons.AddRange(new EditorButton[] {
            new EditorButton()});
            this.repositoryItemEditColor.Name = "repositoryItemEditColor";
            this.repositoryItemEditColor.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.repositoryItemEditColor.ValidateOnEnterKey = true;
            // 
            // ColBack
            // 
            resources.ApplyResources(this.ColBack, "ColBack");
            this.ColBack.ColumnEdit = this.repositoryItemEditColor;
            this.ColBack.FieldName = "Background";
            this.ColBack.MinWidth = 65;
            this.ColBack.Name = "ColBack";
            this.ColBack.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this.ColBack.OptionsColumn.AllowSort = DefaultBoolean.False;
            // 
            // ColSource
            // 
            resources.ApplyResources(this.ColSource, "ColSource");
            this.ColSource.ColumnEdit = this.repositoryTechnoEditor;
            this.ColSource.FieldName = "SourceName";
            this.ColSource.MinWidth = 100;
            this.ColSource.Name = "ColSource";
            this.ColSource.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this.ColSource.OptionsColumn.AllowMove = false;
            this.ColSource.OptionsColumn.AllowSort = DefaultBoolean.False;
            // 
            // repositoryTechnoEditor
            // 
            resources.ApplyResources(this.repositoryTechnoEditor, "repositoryTechnoEditor");
            this.repositoryTechnoEditor.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryTechnoEditor.Buttons"))))});
            this.repositoryTechnoEditor.Name = "repositoryTechnoEditor";
            // 
            // colBord
            // 
            resources.ApplyResources(this.colBord, "colBord");
            this.colBord.ColumnEdit = this.repositoryItemEditColor;
            this.colBord.FieldName = "Border";
            this.colBord.MinWidth = 65;
            this.colBord.Name = "colBord";
            this.colBord.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this.colBord.OptionsColumn.AllowMove = false;
            this.colBord.OptionsColumn.AllowSort = DefaultBoolean.False;
            // 
            // ColType
            // 
            resources.ApplyResources(this.ColType, "ColType");
            this.ColType.ColumnEdit = this.repositoryItemComboType;
            this.ColType.FieldName = "Type";
            this.ColType.MinWidth = 85;
            this.ColType.Name = "ColType";
            this.ColType.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this.ColType.OptionsColumn.AllowMove = false;
            this.ColType.OptionsColumn.AllowSort = DefaultBoolean.False;
            // 
            // repositoryItemComboType
            // 
            this.repositoryItemComboType.AllowNullInput = DefaultBoolean.False;
            resources.ApplyResources(this.repositoryItemComboType, "repositoryItemComboType");
            this.repositoryItemComboType.Buttons.AddRange(new EditorButton[] {
            new EditorButton(((ButtonPredefines)(resources.GetObject("repositoryItemComboType.Buttons"))))});
            this.repositoryItemComboType.DropDownRows = 2;
            this.repositoryItemComboType.Name = "repositoryItemComboType";
            // 
            // repositoryItemEditText
            // 
            resources.ApplyResources(this.repositoryItemEditText, "repositoryItemEditText");
            this.repositoryItemEditText.Name = "repositoryItemEditText";
            // 
            // btn_remove
            // 
            this.btn_remove.Image = global::qualelia.Client.View.Plr.Properties.Resources.Delete;
            resources.ApplyResources(this.btn_remove, "btn_remove");
            this.btn_remove.Name = "btn_remove";
            this.btn_remove.UseVisualStyleBackColor = true;
            this.btn_remove.Click += new EventHandler(this.btn_remove_Click);
            // 
            // btn_add
            // 
            this.btn_add.Image = global::qualelia.Client.View.Plr.Properties.Resources.plus_small;
            resources.ApplyResources(this.btn_add, "btn_add");
            this.btn_add.Name = "btn_add";
            this.btn_add.UseVisualStyleBackColor = true;
            this.btn_add.Click += new EventHandler(this.btn_add_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnUp);
            this.panel1.Controls.Add(this.btnDown);
            this.panel1.Controls.Add(this.btn_add);
            this.panel1.Controls.Add(this.btn_remove);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnUp
            // 
            this.btnUp.Image = global::qualelia.Client.View.Plr.Properties.Resources.up;
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            this.btnDown.Image = global::qualelia.Client.View.Plr.Properties.Resources.down;
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new EventHandler(this.btnDown_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.tb_font);
            this.panel2.Controls.Add(this.btn_font);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numberFormatterControl);
            this.groupBox1.Controls.Add(this.ckShowTooltip);
            this.groupBox1.Controls.Add(this.cbSourceTemp);
            this.groupBox1.Controls.Add(this.tbTextAlign);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.udUpdateTime);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.lblSignal);
            this.groupBox1.Controls.Add(this.gridControl);
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // numberFormatterControl
            // 
            resources.ApplyResources(this.numberFormatterControl, "numberFormatterControl");
            this.numberFormatterControl.Formatter = null;
            this.numberFormatterControl.Name = "numberFormatterControl";
            // 
            // ckShowTooltip
            // 
            resources.ApplyResources(this.ckShowTooltip, "ckShowTooltip");
            this.ckShowTooltip.Name = "ckShowTooltip";
            this.ckShowTooltip.UseVisualStyleBackColor = true;
            // 
            // cbSourceTemp
            // 
            resources.ApplyResources(this.cbSourceTemp, "cbSourceTemp");
            this.cbSourceTemp.FormattingEnabled = true;
            this.cbSourceTemp.Name = "cbSourceTemp";
            // 
            // tbTextAlign
            // 
            resources.ApplyResources(this.tbTextAlign, "tbTextAlign");
            this.tbTextAlign.Name = "tbTextAlign";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // udUpdateTime
            // 
            resources.ApplyResources(this.udUpdateTime, "udUpdateTime");
            this.udUpdateTime.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.udUpdateTime.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.udUpdateTime.Name = "udUpdateTime";
            this.udUpdateTime.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblSignal
            // 
            resources.ApplyResources(this.lblSignal, "lblSignal");
            this.lblSignal.Name = "lblSignal";
            // 
            // NStateLabelSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "NStateLabelSettingsControl";
            ((ISupportInitialize)(this.gridControl)).EndInit();
            ((ISupportInitialize)(this.gridView)).EndInit();
            ((ISupportInitialize)(this.repositoryItemSpinEdit)).EndInit();
            ((ISupportInitialize)(this.repositoryItemEditColor)).EndInit();
            ((ISupportInitialize)(this.repositoryTechnoEditor)).EndInit();
            ((ISupportInitialize)(this.repositoryItemComboType)).EndInit();
            ((ISupportInitialize)(this.repositoryItemEditText)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.udUpdateTime)).EndInit();
            this.ResumeLayout(false);
        }
	}
}
