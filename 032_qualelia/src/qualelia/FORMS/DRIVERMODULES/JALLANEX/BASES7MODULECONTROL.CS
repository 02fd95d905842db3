using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Utility.Win32;

namespace qualelia.FORMS.DRIVERMODULES.JALLANEX
{
	internal class BaseS7ModuleControl : ModuleControlBase, IS7ModuleControl
	{
		private const S7CPUType DefaultCpuType = (S7CPUType)2;
		private const S7DataTypeEnum DigitalDataType = default(S7DataTypeEnum);
		private const S7DataTypeEnum TimeDataType = (S7DataTypeEnum)10;
		private const PcInterfaceType AddressBookInterfaceType = (PcInterfaceType)21;

		private System.ComponentModel.IContainer components;

		protected BorderPanel addPanel;
		protected LinkLabel linkEditSymbols;
		protected LinkLabel linkManageAdb;
		protected LinkLabel linkEditOperands;

		private bool _readFromPLC = true;
		private bool _refreshGridOnInit = false;
		protected bool _bSymbolCols;    // true if show symbol columns
		protected bool _initializing = false;
		protected S7CPUType _cpuTypeUsed = DefaultCpuType;
		private ToBeLinkedForm _toBeLinkedForm = null;
		private bool _changeFromCode = false;
		private SymbolLookupForm _symbolLookupForm = null;
		protected bool[] _expandSignalsBool = new bool[2];

		private ToolStripMenuItem _miSymbolLookup;
		private ToolStripMenuItem _miAllSymbolLookup;

		public BaseS7ModuleControl()
		{
			InitializeComponent();
			af_init();
			S7ModuleResources.Initialize();

			AnalogGrid.AllowDrop = true;
			AnalogGrid.DragOver += new DragEventHandler(GenericDriverModuleControl_DragOver);
			AnalogGrid.DragDrop += new DragEventHandler(GenericDriverModuleControl_DragDrop);
			AnalogGrid.GridView.FocusedRowChanged += new FocusedRowChangedEventHandler(gridControl_FocusedRowChanged);
			AnalogGrid.GridMenuShowing += new GridMenuShowingHandler(Grid_GridMenuShowing);
			AnalogGrid.ConnectorValueChanged += new ConnectorValueChangedHandler(Grid_ConnectorValueChanged);
			DigitalGrid.AllowDrop = true;
			DigitalGrid.DragOver += new DragEventHandler(GenericDriverModuleControl_DragOver);
			DigitalGrid.DragDrop += new DragEventHandler(GenericDriverModuleControl_DragDrop);
			DigitalGrid.GridView.FocusedRowChanged += new FocusedRowChangedEventHandler(gridControl_FocusedRowChanged);
			DigitalGrid.GridMenuShowing += new GridMenuShowingHandler(Grid_GridMenuShowing);
			DigitalGrid.ConnectorValueChanged += new ConnectorValueChangedHandler(Grid_ConnectorValueChanged);

			tabControl.SelectedIndex = 0;
			tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(tabControl_SelectionChanged);
			tabControl.AllowDrop = true;
			tabControl.DragOver += new DragEventHandler(GenericDriverModuleControl_DragOver);

			// ensure the entire text is a link, so clicking anywhere works
			linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);
			linkEditOperands.LinkArea = new LinkArea(0, linkEditOperands.Text.Length);
			linkManageAdb.LinkArea = new LinkArea(0, linkManageAdb.Text.Length);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseS7ModuleControl));
			this.addPanel = new BorderPanel();
			this.linkManageAdb = new System.Windows.Forms.LinkLabel();
			this.linkEditSymbols = new System.Windows.Forms.LinkLabel();
			this.linkEditOperands = new System.Windows.Forms.LinkLabel();
			this.tabControl.SuspendLayout();
			this.modTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.analogTab.SuspendLayout();
			this.digitalTab.SuspendLayout();
			this.addPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			resources.ApplyResources(this.tabControl, "tabControl1");
			this.tabControl.Controls.SetChildIndex(this.modTab, 0);
			// 
			// modTab
			// 
			this.modTab.Controls.Add(this.addPanel);
			resources.ApplyResources(this.modTab, "modTab");
			this.modTab.Controls.SetChildIndex(this.pictureBox1, 0);
			this.modTab.Controls.SetChildIndex(this.addPanel, 0);
			this.modTab.Controls.SetChildIndex(this.propGrid, 0);
			// 
			// propGrid
			// 
			resources.ApplyResources(this.propGrid, "propGrid");
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			// 
			// analogTab
			// 
			resources.ApplyResources(this.analogTab, "analogTab");
			// 
			// digitalTab
			// 
			resources.ApplyResources(this.digitalTab, "digitalTab");
			// 
			// addPanel
			// 
			resources.ApplyResources(this.addPanel, "addPanel");
			this.addPanel.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.addPanel.Controls.Add(this.linkManageAdb);
			this.addPanel.Controls.Add(this.linkEditSymbols);
			this.addPanel.Controls.Add(this.linkEditOperands);
			this.addPanel.Name = "addPanel";
			// 
			// linkManageAdb
			// 
			resources.ApplyResources(this.linkManageAdb, "linkManageAdb");
			this.linkManageAdb.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkManageAdb.Name = "linkManageAdb";
			this.linkManageAdb.TabStop = true;
			this.linkManageAdb.UseCompatibleTextRendering = true;
			this.linkManageAdb.Click += new System.EventHandler(this.linkManageAdb_Click);
			// 
			// linkEditSymbols
			// 
			resources.ApplyResources(this.linkEditSymbols, "linkEditSymbols");
			this.linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkEditSymbols.Name = "linkEditSymbols";
			this.linkEditSymbols.TabStop = true;
			this.linkEditSymbols.UseCompatibleTextRendering = true;
			this.linkEditSymbols.Click += new System.EventHandler(this.linkEditSymbols_Click);
			// 
			// linkEditOperands
			// 
			resources.ApplyResources(this.linkEditOperands, "linkEditOperands");
			this.linkEditOperands.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			this.linkEditOperands.Name = "linkEditOperands";
			this.linkEditOperands.TabStop = true;
			this.linkEditOperands.UseCompatibleTextRendering = true;
			this.linkEditOperands.Click += new System.EventHandler(this.linkEditOperands_Click);
			// 
			// BaseS7ModuleControl
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "BaseS7ModuleControl";
			this.tabControl.ResumeLayout(false);
			this.modTab.ResumeLayout(false);
			this.modTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.analogTab.ResumeLayout(false);
			this.digitalTab.ResumeLayout(false);
			this.addPanel.ResumeLayout(false);
			this.addPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		protected override ModuleConfigGrid GetModuleConfigGrid(bool digital)
		{
			if (digital && HasDataType)
				return new S7DataTypeModuleConfigGrid();
			return base.GetModuleConfigGrid(digital);
		}

		protected override void propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			CModObjTS7 module = propGrid.SelectedObject as CModObjTS7;
			if (e.ChangedItem.PropertyDescriptor.Name == "CPUName")
			{
				bool visible = module.Symbolic;
				if (visible != linkEditSymbols.Visible)
				{
					linkEditSymbols.Visible = visible;
					PositionButtons();
				}
				if (HasDataType)
				{
					((S7DataTypeModuleConfigGrid)DigitalGrid).Symbolic = module.Symbolic;
				}
			}
			else
			{
				base.propGrid_PropertyValueChanged(s, e);
			}
		}

        protected override void UpdateReadOnlyState()
        {
            base.UpdateReadOnlyState();

            linkEditOperands.Enabled = !_configuration.IsReadOnly;
            linkEditSymbols.Enabled = !_configuration.IsReadOnly;
        }

        public virtual bool HasDataType { get { return false; } }
        public virtual bool HasPlot { get { return true; } }

		public override void InitConfiguration(object configuration, object caller)
		{
			_initializing = true;
			base.InitConfiguration(configuration, caller);
			_initializing = false;

			CModObjTS7 module = (CModObjTS7)_configuration;
			linkEditSymbols.Visible = module.Symbolic;
			if (HasDataType)
			{
				((S7DataTypeModuleConfigGrid)DigitalGrid).Symbolic = module.Symbolic;
			}
			S7Operand.English = _configuration.Shared.English;

			S7SymbolManager.Instance.MapNamesOnBrowserAddNew(_readFromPLC);
			_readFromPLC = false;
			if (_refreshGridOnInit)
			{
				InitDataGrid();
				_refreshGridOnInit = false;
			}
		}

		public override void Activated()
		{
			CloseLinkedForm();
			CloseSymbolLookupForm();
			base.Activated();
		}


		private void af_init()
		{
			AnalogGrid.GridView.RowCellStyle += new RowCellStyleEventHandler(af_style);
			DigitalGrid.GridView.RowCellStyle += new RowCellStyleEventHandler(af_style);
		}
		private void af_style(object sender, RowCellStyleEventArgs e)
		{
			GridView view = sender as GridView;
			if (e.Column.FieldName == "S7OperandName")
			{
				if (!view.IsRowSelected(e.RowHandle) || !view.IsFocusedView)
				{
					IS7Connector connector = view.GetRow(e.RowHandle) as IS7Connector;
					if (connector != null)
					{
						if (connector.Operand.GetError() != 0)
						{
							//show red in the case of an error or warning
							e.Appearance.ForeColor = Color.Red;
							return;
						}
						IS7Signal signal = connector as IS7Signal;
						bool digit = (signal != null && signal.Digital);
						if ((digit && connector.S7DataType != DigitalDataType) || (!digit && connector.S7DataType == DigitalDataType))
						{
							//show orange if datatype doesn't correspond
							e.Appearance.ForeColor = Color.Orange;
						}
					}
				}
			}
		}

		protected void gridControl_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			if (_changeFromCode) return;
			GridView view = sender as GridView;
			if (view == null) return;
			if (view == AnalogGrid.GridView) _expandSignalsBool[0] = false;
			else if (view == DigitalGrid.GridView) _expandSignalsBool[1] = false;
			IS7Connector connector = view.GetRow(e.FocusedRowHandle) as IS7Connector;
			if (connector == null) return;
			if (_toBeLinkedForm != null && _toBeLinkedForm.Visible)
			{
				if (connector.S7OperandName != "")
					_toBeLinkedForm.UpdateForm(connector.Operand);
				else
				{
					int nr = e.FocusedRowHandle - 1;
					if (nr >= 0)
					{
						IS7Connector prev = view.GetRow(nr) as IS7Connector;
						if (prev != null && prev.S7OperandName != "")
						{
							S7Operand prevOperand = new S7Operand(prev.S7OperandName, (int)prev.S7DataType, _cpuTypeUsed);
							prevOperand.AdvanceAddress();
							_toBeLinkedForm.UpdateForm(prevOperand);
						}
					}
				}
				_toBeLinkedForm.Activate();
				return;
			}
			if (_symbolLookupForm != null && _symbolLookupForm.Visible)
			{
				if (connector.S7Symbol != "")
					_symbolLookupForm.FirstTag = connector.S7Symbol;
				else
				{
					string firstTag = "";
					int nr = e.FocusedRowHandle - 1;
					if (nr >= 0)
					{
						IS7Connector prev = view.GetRow(nr) as IS7Connector;
						if (prev != null && prev.S7Symbol != "")
							firstTag = prev.S7Symbol;
					}
					_symbolLookupForm.FirstTag = firstTag;
				}
				_symbolLookupForm.Activate();
			}
		}

		protected virtual void tabControl_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl c, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
		{
			if (_changeFromCode) return;

			if (HasDataType)
			{
				CModObjTS7 configuration = _configuration as CModObjTS7;
				if (configuration != null)
				{
					((S7DataTypeModuleConfigGrid)DigitalGrid).Symbolic = configuration.Symbolic;
				}
			}
		}

		protected override void InitGrid(GridLayoutInfo layout, IoDirection direction, bool digital)
		{
			base.InitGrid(layout, direction, digital);
			CModObjTS7 configuration = (CModObjTS7)_configuration;
			_bSymbolCols = configuration.Symbolic;
			if (_bSymbolCols)
				layout.LayoutName += ".Symbolic";
		}

		protected void Grid_ConnectorValueChanged(object sender, ConnectorValueChangedEventArgs e)
		{
			if (_initializing || _changeFromCode)
				return;
			if (e.FieldName == "S7DataTypeString")
				SetDefaultTimeUnit(e.Connector as IS7Connector);
			if (e.IsInternal)
				return;
			CModObjTS7 configuration = _configuration as CModObjTS7;
			if (configuration == null)
				return;
			if (configuration.SymbolOnly)
			{
				if (e.FieldName == "S7Symbol")
				{
					IS7Connector connector = e.Connector as IS7Connector;
					if (connector != null)
					{
						if (string.IsNullOrEmpty(connector.S7Symbol))
						{
							connector.S7OperandName = "";
							e.Connector.Active = false;
							return;
						}
						e.Connector.Active = true;
						return;
					}
				}
			}
			else if (configuration.Symbolic)
			{
				if (e.FieldName == "Symbol" || e.FieldName == "S7OperandName")
				{
					IS7Connector connector = e.Connector as IS7Connector;
					if (connector != null)
					{
						CS7Dig512Connector dig = e.DataObject as CS7Dig512Connector;
						if (dig != null)
						{
							dig.Active = (string.IsNullOrEmpty(connector.S7Symbol) && connector.Operand.GetError() != 0) ? 0 : 1;
							return;
						}
						e.Connector.Active = !string.IsNullOrEmpty(connector.S7Symbol) || connector.Operand.GetError() == 0;
						return;
					}
				}
			}
			else if (e.FieldName == "S7OperandName" || e.FieldName == "S7DataType")
			{
				IS7Connector connector = e.Connector as IS7Connector;
				if (connector != null)
				{
					CS7Dig512Connector dig = e.DataObject as CS7Dig512Connector;
					if (dig != null)
					{
						dig.Active = (connector.Operand.GetError() != 0) ? 0 : 1;
						return;
					}
					e.Connector.Active = connector.Operand.GetError() == 0;
				}
			}
		}

		public virtual ToBeLinkedForm OpenToBeLinkedForm()
        {
            if (_toBeLinkedForm == null)
            {
                _toBeLinkedForm = new ToBeLinkedForm(this);
                Point initialPos = ParentForm.Location;// Form that owns the dialog
                initialPos.Offset(10, 10);
                _toBeLinkedForm.Location = initialPos;
                _toBeLinkedForm.Disposed += new EventHandler(ToBeLinkedForm_Disposed);
                MainForm.Instance.AddOwnedForm(_toBeLinkedForm);
            }
            _toBeLinkedForm.CPU = _cpuTypeUsed;
            CModObjTS7 m = _configuration as CModObjTS7;
            _toBeLinkedForm.ExtendedOperands = (m != null && m.ExtendedOperands);
            return _toBeLinkedForm;
        }

        public static void SetDefaultTimeUnit(IS7Connector connector)
        {
            if (connector == null)
                return;
            if (connector.S7DataType != TimeDataType)
                return;
            IS7Signal signal = connector as IS7Signal;
            if (signal != null && string.IsNullOrEmpty(signal.Unit))
                signal.Unit = "ms";
        }

        private void ToBeLinkedForm_Disposed(object source, EventArgs e)
        {
            if (_toBeLinkedForm != null)
            {
                MainForm mainForm = MainForm.Instance;
                if (mainForm != null)
                    mainForm.RemoveOwnedForm(_toBeLinkedForm);
                _toBeLinkedForm.Disposed -= new EventHandler(ToBeLinkedForm_Disposed);
                _toBeLinkedForm = null;
                if (mainForm != null)
                    mainForm.Activate();
            }
        }

        private void CloseLinkedForm()
        {
            if (_toBeLinkedForm != null)
                _toBeLinkedForm.Hide();
        }

		public virtual void UpdateFrame(S7Operand s7Op)
		{
			_changeFromCode = true;
			try
			{
				GridView gridView = null;
				bool digital = (s7Op.GetDataType() == 0 || HasDataType);
				bool grideSwitched = false;
				if (digital)
				{
					if (!digitalTab.Selected)
					{
						tabControl.SelectedTab = digitalTab;
						grideSwitched = true;
					}
					gridView = DigitalGrid.GridView;
				}
				else
				{
					if (!analogTab.Selected)
					{
						tabControl.SelectedTab = analogTab;
						grideSwitched = true;
					}
					gridView = AnalogGrid.GridView;
				}
				int startingRow = r_firstRow(gridView);
				int itemIndex = gridView.FocusedRowHandle;
				if (grideSwitched)
				{
					itemIndex = check_freeRowIndex(gridView, -1);
					if (itemIndex < 0)
					{
						MessageBox.Show(ParentForm, Messages.GetString("NoMoreFreeSignals"),
							ParentForm.Text,
							MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
					gridView.FocusedRowHandle = itemIndex;
				}
				if (itemIndex < startingRow)
					return;	// no complete frame

				IS7Connector connector = gridView.GetRow(itemIndex) as IS7Connector;
				if (connector == null) return;
				connector.S7Symbol = "";
				gridView.SetRowCellValue(itemIndex, gridView.Columns["S7OperandName"], s7Op.GetName());
				if (!digital && gridView.Columns["S7DataTypeString"] != null)
				{
					//overwrite datatype
                    gridView.SetRowCellValue(itemIndex, gridView.Columns["S7DataTypeString"], s7Op.GetDataTypeAsString());
				}
				// update active
				bool valid = (connector.Operand.GetError() == 0);
				if (connector is CS7Dig512Connector)
				{
					CS7Dig512Connector dig = connector as CS7Dig512Connector;
					if (valid)
					{
						//activate, if disabled
						if (dig.Active == 0)
                            gridView.SetRowCellValue(itemIndex, gridView.Columns["Active"], 2);
					}
					else if (dig.Active != 0)
					{
						gridView.SetRowCellValue(itemIndex, gridView.Columns["Active"], 0);
                    }
                }
				else
				{
                    gridView.SetRowCellValue(itemIndex, gridView.Columns["Active"], valid);
				}

				++itemIndex;

				// continue in the other grid when this one is full
				if (itemIndex == gridView.DataRowCount)
				{
					if (digital)
					{
						if (analogTab.Visible)
						{
							gridView = AnalogGrid.GridView;
							analogTab.Selected = true;
						}
					}
					else if (digitalTab.Visible)
					{
						gridView = DigitalGrid.GridView;
						digitalTab.Selected = true;
					}
					gridView.FocusedRowHandle = -1;
					itemIndex = r_firstRow(gridView);
				}
				//store updated itemIndex
                gridView.FocusedRowHandle = itemIndex;
			}
			finally
            {
				_changeFromCode = false;
			}
		}

		protected virtual int r_firstRow(GridView grid)
		{
			return 0;
		}
		private bool check_freeRow(GridView grid, int itemIndex)
		{
			DevExpress.XtraGrid.Columns.GridColumn gc1 = grid.Columns["S7OperandName"];
            DevExpress.XtraGrid.Columns.GridColumn gc2 = grid.Columns["S7Symbol"];
			if (gc1 != null)
			{
                object val = grid.GetRowCellValue(itemIndex, gc1);
				if (val != null && val.ToString() != "")
					return false;
			}
			if (gc2 != null)
			{
                object val = grid.GetRowCellValue(itemIndex, gc2);
				if (val != null && val.ToString() != "")
					return false;
			}
			return true;
		}
		private int check_freeRowIndex(GridView grid, int itemIndex = -1)
		{
			if (grid == null) return itemIndex;
			DevExpress.XtraGrid.Columns.GridColumn colOperand = grid.Columns["S7OperandName"];
			DevExpress.XtraGrid.Columns.GridColumn colSymbol = grid.Columns["S7Symbol"];

			if (itemIndex < 0)
				itemIndex = r_firstRow(grid);
			for (int i = itemIndex; i < grid.DataRowCount; ++i)
			{
				if (colOperand != null)
				{
                    object val = grid.GetRowCellValue(i, colOperand);
					if (val != null && val.ToString() != "")
						continue;
				}
				if (colSymbol != null)
				{
                    object val = grid.GetRowCellValue(i, colSymbol);
					if (val != null && val.ToString() != "")
						continue;
				}
				return i;
			}
			return -1;
		}
		private void CountFreeRowsAtEnd(GridView grid, out int nNrFree, out int nNrUsed, int itemIndex = -1)
		{
			DevExpress.XtraGrid.Columns.GridColumn colOperand = grid.Columns["S7OperandName"];
			DevExpress.XtraGrid.Columns.GridColumn colSymbol = grid.Columns["S7Symbol"];

			if (itemIndex < 0)
				itemIndex = r_firstRow(grid);
			nNrFree = 0;
			for (int i = itemIndex; i < grid.DataRowCount; ++i)
			{
				if (colOperand != null)
				{
                    object val = grid.GetRowCellValue(i, colOperand);
					if (val != null && val.ToString() != "")
						continue;
				}
				if (colSymbol != null)
				{
                    object val = grid.GetRowCellValue(i, colSymbol);
					if (val != null && val.ToString() != "")
						continue;
				}
				++nNrFree;
			}
			nNrUsed = Math.Max(0, grid.DataRowCount - itemIndex - nNrFree);
		}

		private void linkEditOperands_Click(object sender, EventArgs e)
		{
			// Where to start
			int rowIndex = -1;
			bool isAnalog = true;
            S7Operand firstOperand = new S7Operand("", _cpuTypeUsed);
            S7Operand lastOperand = firstOperand;
            IS7Connector[] connectors = _configuration.GetAnalogConnectors(IoDirection.Input, true) as IS7Connector[];
			int firstRow = r_firstRow(AnalogGrid.GridView);
			if (connectors.Length > firstRow)
			{
                firstOperand = connectors[firstRow].Operand;
                lastOperand = connectors[firstRow].Operand;
				for (int i = firstRow; i < connectors.Length; ++i)
				{
                    if (connectors[i].S7Symbol == "" && connectors[i].S7OperandName == "")
                    {
						rowIndex = i;
						break;
					}
                    if (connectors[i].S7OperandName != "")
                        lastOperand = connectors[i].Operand;
				}
			}
			if (rowIndex < 0)
			{
				isAnalog = false;
                connectors = _configuration.GetDigitalConnectors(IoDirection.Input, true) as IS7Connector[];
				firstRow = r_firstRow(DigitalGrid.GridView);
				if (connectors.Length > firstRow)
				{
					lastOperand = connectors[firstRow].Operand;
					for (int i = firstRow; i < connectors.Length; ++i)
					{
                        if (connectors[i].S7Symbol == "" && connectors[i].S7OperandName == "")
                        {
							rowIndex = i;
							break;
						}
                        if (connectors[i].S7OperandName != "")
                            lastOperand = connectors[i].Operand;
					}
				}
			}
			if (rowIndex < 0)
			{
				rowIndex = 0;
				isAnalog = _configuration.GetAnalogConnectors(IoDirection.Input, true).Length != 0;
				lastOperand = firstOperand;
			}
            else
            {
                lastOperand.AdvanceAddress();
            }

            if (isAnalog)
			{
				analogTab.Selected = true;
				AnalogGrid.GridView.FocusedRowHandle = rowIndex;
			}
			else
			{
				digitalTab.Selected = true;
				DigitalGrid.GridView.FocusedRowHandle = rowIndex;
			}
			// Create and show the modeless form.
			ToBeLinkedForm tbf = OpenToBeLinkedForm();
			tbf.InputOutput = true;
			tbf.Mode = HasDataType ? DataTypeMode.WithDataType : DataTypeMode.Standard;
			tbf.UpdateForm(lastOperand);
			tbf.Show();
			tbf.Activate();
		}

		private void linkManageAdb_Click(object sender, EventArgs e)
		{
			MainForm.Instance.SelectNode(InterfaceNodeInfo.GetNodeKey(AddressBookInterfaceType, 0));
		}

        public virtual string CPUName
        {
            get
            {
                CModObjTS7 configuration = _configuration as CModObjTS7;
                if (configuration == null)
                    return "";
                return configuration.CPUName;
            }
        }

        public bool IsSymbolOnly
        {
            get
            {
                CModObjTS7 configuration = _configuration as CModObjTS7;
                if (configuration == null)
                    return false;
                return configuration.SymbolOnly;
            }
        }

        public void SymbolsChanged()
        {
            if (_symbolLookupForm != null)
                _symbolLookupForm.Reload();
            _refreshGridOnInit = true;
        }

        public virtual SymbolLookupForm OpenSymbolLookupForm()
        {
            if (_symbolLookupForm == null)
            {
                _symbolLookupForm = new SymbolLookupForm(this);
                Point initialPos = ParentForm.Location;
                initialPos.Offset(10, 10);
                _symbolLookupForm.Location = initialPos;
                _symbolLookupForm.Disposed += new EventHandler(SymbolLookupForm_Disposed);
                MainForm.Instance.AddOwnedForm(_symbolLookupForm);
            }
            _symbolLookupForm.English = _shared.English;
            _symbolLookupForm.CPUName = CPUName;
            _symbolLookupForm.SymbolOnly = IsSymbolOnly;
            _symbolLookupForm.HasPlot = HasPlot;
            return _symbolLookupForm;
        }

        private void SymbolLookupForm_Disposed(object source, EventArgs e)
        {
            if (_symbolLookupForm != null)
            {
                MainForm mainForm = MainForm.Instance;
                if (mainForm != null)
                    mainForm.RemoveOwnedForm(_symbolLookupForm);
                _symbolLookupForm.Disposed -= new EventHandler(SymbolLookupForm_Disposed);
                _symbolLookupForm = null;
                if (mainForm != null)
                    mainForm.Activate();
            }
        }

        private void CloseSymbolLookupForm()
        {
            if (_symbolLookupForm != null)
                _symbolLookupForm.Hide();
        }

        protected virtual bool CanExpandSignals()
        {
            if (HasDataType)
                return _configuration is IVariableNrConnectorsModule;
            return _configuration is IVariableNrSignalsModule;
        }

        /// <summary>
		/// expands the analog and digital signals by the given numbers, rounded up to multiples of 16
		/// </summary>
		protected virtual void ExpandSignals(int nrAnalog, int nrDigital)
		{
            bool masterConfigurationChanged = false;
            if (HasDataType)
            {
                IVariableNrConnectorsModule module = _configuration as IVariableNrConnectorsModule;
                if (module == null)
                    return;
                nrDigital = 16 * ((nrDigital + 15) / 16);
                int newCount = module.NrConnectors + nrDigital;
                if (nrDigital > 0)
                {
                    if (module.NrConnectors == 0)
                        masterConfigurationChanged = true;
                    module.NrConnectors = newCount;
                    _expandSignalsBool[1] = false;
                }
            }
            else if (_direction == IoDirection.Output)
            {
                IVariableNrOutputSignalsModule module = _configuration as IVariableNrOutputSignalsModule;
                if (module == null)
                    return;
                nrAnalog = 16 * ((nrAnalog + 15) / 16);
                nrDigital = 16 * ((nrDigital + 15) / 16);
                int newAnalog = module.NrAnalogOutputSignals + nrAnalog;
                int newDigital = module.NrDigitalOutputSignals + nrDigital;
                if (nrAnalog > 0)
                {
                    if (module.NrAnalogOutputSignals == 0)
                        masterConfigurationChanged = true;
                    module.NrAnalogOutputSignals = newAnalog;
                    _expandSignalsBool[0] = false;
                }
                if (nrDigital > 0)
                {
                    if (module.NrDigitalOutputSignals == 0)
                        masterConfigurationChanged = true;
                    module.NrDigitalOutputSignals = newDigital;
                    _expandSignalsBool[1] = false;
                }
            }
            else
            {
                IVariableNrSignalsModule module = _configuration as IVariableNrSignalsModule;
                if (module == null)
                    return;
                nrAnalog = 16 * ((nrAnalog + 15) / 16);
                nrDigital = 16 * ((nrDigital + 15) / 16);
                int newAnalog = module.NrAnalogSignals + nrAnalog;
                int newDigital = module.NrDigitalSignals + nrDigital;
                if (nrAnalog > 0)
                {
                    if (module.NrAnalogSignals == 0)
                        masterConfigurationChanged = true;
                    module.NrAnalogSignals = newAnalog;
                    _expandSignalsBool[0] = false;
                }
                if (nrDigital > 0)
                {
                    if (module.NrDigitalSignals == 0)
                        masterConfigurationChanged = true;
                    module.NrDigitalSignals = newDigital;
                    _expandSignalsBool[1] = false;
                }
            }
            if (masterConfigurationChanged)
            {
                Initialize();
            }
			InitDataGrid();
            propGrid.Refresh();
		}

		public virtual void AddSignals(List<PlcSymbol> symbols)
		{
			_changeFromCode = true;
			try
			{
				if (symbols.Count == 0)
					return;

				// Look where the filling should start
				int nCountAnalog = 0, nCountDigital = 0;
				foreach (PlcSymbol symbol in symbols)
				{
					if (HasDataType || symbol.DeviceType == 0)
						nCountDigital++;
					else
						nCountAnalog++;
				}

				int dataCellRowIndexAnalog = 0;
				GridView gridAnalog = null;
				int nNrFreeAnalogAtEnd = 0, nNrUsedAnalog = 0;
				bool startOnEmptyAnalog = true;
				if (tabControl.TabPages.Contains(analogTab))
				{
					gridAnalog = AnalogGrid.GridView;
					dataCellRowIndexAnalog = gridAnalog.FocusedRowHandle;
					if (dataCellRowIndexAnalog < 0)
						dataCellRowIndexAnalog = check_freeRowIndex(gridAnalog);
					if (dataCellRowIndexAnalog >= 0 && dataCellRowIndexAnalog < r_firstRow(gridAnalog))
						dataCellRowIndexAnalog = check_freeRowIndex(gridAnalog);
					if (dataCellRowIndexAnalog == gridAnalog.DataRowCount - 1 &&
						_expandSignalsBool[0])
						dataCellRowIndexAnalog = gridAnalog.DataRowCount;
					startOnEmptyAnalog = check_freeRow(gridAnalog, dataCellRowIndexAnalog);
					CountFreeRowsAtEnd(gridAnalog, out nNrFreeAnalogAtEnd, out nNrUsedAnalog, dataCellRowIndexAnalog);
				}

				int dataCellRowIndexDigital = 0;
				GridView gridDigital = null;
				int nNrFreeDigitalAtEnd = 0, nNrUsedDigital = 0;
				bool startOnEmptyDigital = true;
				if (tabControl.TabPages.Contains(digitalTab))
				{
					gridDigital = DigitalGrid.GridView;
					dataCellRowIndexDigital = gridDigital.FocusedRowHandle;
					if (dataCellRowIndexDigital < 0)
						dataCellRowIndexDigital = check_freeRowIndex(gridDigital);
					if (dataCellRowIndexDigital >= 0 && dataCellRowIndexDigital < r_firstRow(gridDigital))
						dataCellRowIndexDigital = check_freeRowIndex(gridDigital);
					if (dataCellRowIndexDigital == gridDigital.DataRowCount - 1 &&
						_expandSignalsBool[1])
						dataCellRowIndexDigital = gridDigital.DataRowCount;
					startOnEmptyDigital = check_freeRow(gridDigital, dataCellRowIndexDigital);
					CountFreeRowsAtEnd(gridDigital, out nNrFreeDigitalAtEnd, out nNrUsedDigital, dataCellRowIndexDigital);
				}

				// see where to start
				bool overwrite = false;
				bool asked = false;
				// check if we need to ask overwrite
				if ((nCountAnalog > 0 && (!startOnEmptyAnalog || (dataCellRowIndexAnalog >= 0 && nCountAnalog > nNrFreeAnalogAtEnd && nNrUsedAnalog > 0))) ||
					(nCountDigital > 0 && (!startOnEmptyDigital || (dataCellRowIndexDigital >= 0 && nCountDigital > nNrFreeDigitalAtEnd && nNrUsedDigital > 0))))
				{
					asked = true;
					DialogResult dr = MessageBox.Show(ParentForm, Messages.GetString("BrowserOverwiteSignals"),
						ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
					if (dr == DialogResult.Yes)
						overwrite = true;
					else
					{
						if (dr == DialogResult.Cancel)
							return;
						if (dr == DialogResult.No)
						{
							// search for free data cell for both Analog and Digital
							dataCellRowIndexAnalog = check_freeRowIndex(gridAnalog, dataCellRowIndexAnalog);
							dataCellRowIndexDigital = check_freeRowIndex(gridDigital, dataCellRowIndexDigital);
						}
					}
				}
				if (dataCellRowIndexAnalog < 0)
					dataCellRowIndexAnalog = gridAnalog.DataRowCount;
				if (dataCellRowIndexDigital < 0)
					dataCellRowIndexDigital = gridDigital.DataRowCount;
				// check if we need to expand rows
				int nNrFreeAnalog = (overwrite ? nNrFreeAnalogAtEnd + nNrUsedAnalog : nNrFreeAnalogAtEnd);
				int nNrFreeDigital = (overwrite ? nNrFreeDigitalAtEnd + nNrUsedDigital : nNrFreeDigitalAtEnd);
				if ((nCountAnalog > 0 && nCountAnalog > nNrFreeAnalog) ||
					(nCountDigital > 0 && nCountDigital > nNrFreeDigital))
				{
					if (CanExpandSignals())
					{
						if (MessageBox.Show(ParentForm, Messages.GetString("NoMoreFreeSignalsExpand"), ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
							return;
						ExpandSignals(nCountAnalog - nNrFreeAnalog, nCountDigital - nNrFreeDigital);
						if (gridAnalog == null)
							gridAnalog = AnalogGrid.GridView;
						if (gridDigital == null)
							gridDigital = DigitalGrid.GridView;
					}
					else
					{
						MessageBox.Show(ParentForm, Messages.GetString("NoMoreFreeSignals"), ParentForm.Text,
	                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
				}
				// now fill
				bool digit = false;
				GridView grid = null;
				int rowIndex = 0;
				foreach (PlcSymbol symbol in symbols)
				{
					digit = (symbol.DeviceType == 0 || HasDataType);
					grid = (digit ? gridDigital : gridAnalog);
					rowIndex = (digit ? dataCellRowIndexDigital : dataCellRowIndexAnalog);

					IS7Connector connector = grid.GetRow(rowIndex) as IS7Connector;
					if (connector == null)
					{
						MessageBox.Show(ParentForm, Messages.GetString("NoMoreFreeSignals"), ParentForm.Text,
	                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return;
					}
					connector.SetS7Connector(symbol, true);

					grid.SetRowCellValue(rowIndex, grid.Columns["S7Symbol"], connector.S7Symbol);
					grid.SetRowCellValue(rowIndex, grid.Columns["S7OperandName"], connector.S7OperandName);
					if (analogTab.Selected && grid.Columns["S7DataTypeString"] != null)
					{
						//overwrite datatype
						grid.SetRowCellValue(rowIndex, grid.Columns["S7DataTypeString"], connector.Operand.GetDataTypeAsString());
						SetDefaultTimeUnit(connector);
					}
					++rowIndex;
					if (!asked && !check_freeRow(grid, rowIndex))
					{
						// ask overwrite
						asked = true;
						DialogResult dr = MessageBox.Show(ParentForm, Messages.GetString("BrowserOverwiteSignals"),
							ParentForm.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
						if (dr == DialogResult.No)
							overwrite = false;
						else if (dr == DialogResult.Yes)
							overwrite = true;
						else if (dr == DialogResult.Cancel)
							return;
					}
					// search for free data cell
					if (!overwrite)
						rowIndex = check_freeRowIndex(grid, rowIndex);
					if (digit)
						dataCellRowIndexDigital = rowIndex;
					else
						dataCellRowIndexAnalog = rowIndex;
					if (rowIndex == grid.DataRowCount)
						_expandSignalsBool[(digit ? 1 : 0)] = true; // is full
				}
				if (grid == null) return;
				tabControl.SelectedTab = (digit ? digitalTab : analogTab);

				// update views
				if (gridAnalog != null)
					gridAnalog.FocusedRowHandle = Math.Min(dataCellRowIndexAnalog, gridAnalog.DataRowCount - 1);
				if (gridDigital != null)
					gridDigital.FocusedRowHandle = Math.Min(dataCellRowIndexDigital, gridDigital.DataRowCount - 1);
	            grid.LayoutChanged();
			}
			finally
			{
				_changeFromCode = false;
			}
        }

		private void linkEditSymbols_Click(object sender, EventArgs e)
		{
			int rowIndexAnalog = -1;
			string editTagAnalog = "";
            IS7Connector[] connectors = _configuration.GetAnalogConnectors(_direction, true) as IS7Connector[];
			int firstRow = r_firstRow(AnalogGrid.GridView);
			if (connectors.Length > firstRow)
			{
                editTagAnalog = connectors[firstRow].S7Symbol;
				for (int i = firstRow; i < connectors.Length; ++i)
				{
                    if (connectors[i].S7Symbol == "" && connectors[i].S7OperandName == "")
                    {
						rowIndexAnalog = i;
						break;
					}
                    if (connectors[i].S7Symbol != "")
                        editTagAnalog = connectors[i].S7Symbol;
				}
			}
			int rowIndexDigital = -1;
			string editTagDigital = "";
            connectors = _configuration.GetDigitalConnectors(_direction, true) as IS7Connector[];
			firstRow = r_firstRow(DigitalGrid.GridView);
			if (connectors.Length > firstRow)
			{
                editTagDigital = connectors[firstRow].S7Symbol;
				for (int i = firstRow; i < connectors.Length; ++i)
				{
                    if (connectors[i].S7Symbol == "" && connectors[i].S7OperandName == "")
                    {
						rowIndexDigital = i;
						break;
					}
                    if (connectors[i].S7Symbol != "")
                        editTagDigital = connectors[i].S7Symbol;
				}
			}
			bool isDigital = (rowIndexAnalog < 0 && rowIndexDigital >= 0);
			if (rowIndexAnalog < 0)
			{
				rowIndexAnalog = AnalogGrid.GridView.DataRowCount - 1;
				_expandSignalsBool[0] = true;
			}
			if (rowIndexDigital < 0)
			{
				rowIndexDigital = DigitalGrid.GridView.DataRowCount - 1;
				_expandSignalsBool[1] = true;
			}
			AnalogGrid.GridView.FocusedRowHandle = rowIndexAnalog;
			DigitalGrid.GridView.FocusedRowHandle = rowIndexDigital;

			tabControl.SelectedTab = (isDigital ? digitalTab : analogTab);
			SymbolLookupForm tbf = OpenSymbolLookupForm();
			tbf.InputOutput = true;
			tbf.Mode = HasDataType ? DataTypeMode.WithDataType : DataTypeMode.Standard;
            tbf.FirstTag = (isDigital ? editTagDigital : editTagAnalog);
			tbf.Show();
			tbf.Activate();
		}

        protected void GenericDriverModuleControl_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (_configuration.IsReadOnly)
                return;
            S7SymbolManager manager = S7SymbolManager.Instance;
            PlcSymbolTable table = manager.GetSymbolTable(CPUName);
            if (table == null)
                return;
            PlcSymbol symbol = manager.GetSymbol(e.Data, table);
            if (symbol != null)
            {
                bool digit = symbol.DeviceType == 0;
                ModuleConfigGrid configGrid = sender as ModuleConfigGrid;
                if (configGrid == null)
                {
                    if (digit)
                    {
                        tabControl.SelectedTab = digitalTab;
                        return;
                    }
                    tabControl.SelectedTab = analogTab;
                    return;
                }
                GridView grid = configGrid.GridView;
                if ((configGrid == DigitalGrid) != digit)
                {
                    if (digit)
                    {
                        tabControl.SelectedTab = digitalTab;
                        grid = DigitalGrid.GridView;
                    }
                    else
                    {
                        tabControl.SelectedTab = analogTab;
                        grid = AnalogGrid.GridView;
                    }
                }
                GridHitInfo info = grid.CalcHitInfo(configGrid.PointToClient(new Point(e.X, e.Y)));
                if (info.IsValid && info.InRow)
                    e.Effect = e.AllowedEffect;
                ParentForm.Activate();
            }
        }

        protected void GenericDriverModuleControl_DragDrop(object sender, DragEventArgs e)
        {
            if (_configuration.IsReadOnly)
                return;
            S7SymbolManager manager = S7SymbolManager.Instance;
            PlcSymbolTable table = manager.GetSymbolTable(CPUName);
            if (table == null)
                return;
            PlcSymbol symbol = manager.GetSymbol(e.Data, table);
            if (symbol == null)
                return;
            ModuleConfigGrid configGrid = sender as ModuleConfigGrid;
            GridView grid = configGrid.GridView;
            bool digit = symbol.DeviceType == 0;
            if ((configGrid == DigitalGrid) != digit)
            {
                if (digit)
                {
                    tabControl.SelectedTab = digitalTab;
                    grid = DigitalGrid.GridView;
                }
                else
                {
                    tabControl.SelectedTab = analogTab;
                    grid = AnalogGrid.GridView;
                }
            }
            // check type
            if (!symbol.IsSupported(IsSymbolOnly))
            {
                MessageBox.Show(Messages.GetString("ErrS7SymbolNotSupported", symbol.GetFullSymbolName()));
                return;
            }
            // compute index
            GridHitInfo info = grid.CalcHitInfo(configGrid.PointToClient(new Point(e.X, e.Y)));
            if (!info.IsValid || !info.InRow)
                return;
            // now update
            grid.FocusedRowHandle = info.RowHandle;
            SymbolLookupForm.ResetLastLookup();
            List<PlcSymbol> symbols = new List<PlcSymbol>(1);
            symbols.Add(symbol);
            AddSignals(symbols);
            ActivateCfcWindow();
        }

        private void ActivateCfcWindow()
        {
            WindowsAPI.EnumWindows(new WindowsAPI.EnumWindowCallBack(FindCfcWindow), 0);
        }

        private static bool FindCfcWindow(IntPtr hWnd, int lParam)
        {
            StringBuilder title = new StringBuilder(1000);
            WindowsAPI.GetWindowText(hWnd, title, title.Capacity);
            if (title.ToString().StartsWith("CFC"))
            {
                WindowsAPI.SetForegroundWindow(hWnd);
                return false;
            }
            return true;
        }

        protected void Grid_GridMenuShowing(object sender, GridMenuShowingEventArgs e)
        {
            CModObjTS7 configuration = _configuration as CModObjTS7;
            if (configuration == null || !configuration.Symbolic)
                return;
            if (e.Menu.Column != null && e.Menu.Column.View.IsDetailView)
                return;
            if (_miSymbolLookup == null)
                _miSymbolLookup = new ToolStripMenuItem(Messages.GetString("LookupMissingSymbols"), null, new EventHandler(miSymbolLookup_Click));
            e.Menu.Items.Add(_miSymbolLookup);
            if (_miAllSymbolLookup == null)
                _miAllSymbolLookup = new ToolStripMenuItem(Messages.GetString("LookupAllSymbols"), null, new EventHandler(miAllSymbolLookup_Click));
            e.Menu.Items.Add(_miAllSymbolLookup);
        }

        private void miSymbolLookup_Click(object sender, EventArgs e)
        {
            LookupSymbols(true);
        }

        private void miAllSymbolLookup_Click(object sender, EventArgs e)
        {
            LookupSymbols(false);
        }

        protected void LookupSymbols(bool onlyMissing)
        {
            GridView grid = null;
            if (analogTab.Selected)
                grid = AnalogGrid.GridView;
            else if (digitalTab.Selected)
                grid = DigitalGrid.GridView;
            else
                return;
            PlcSymbolTable table = S7SymbolManager.Instance.GetSymbolTable(((CModObjTS7)_configuration).CPUName);
            if (table == null)
                return;
            using (new WaitCursor())
            {
                if (!table.IsLoaded)
                {
                    SymbolLoadForm loadForm = new SymbolLoadForm(table);
                    loadForm.ShowDialog(ParentForm);
                    loadForm.Dispose();
                }
                PlcSymbolFolder symbolFolder = null;
                PlcSymbolFolder blockFolder = null;
                List<PlcSymbolFolder> otherFolders = new List<PlcSymbolFolder>();
                foreach (PlcSymbolFolder folder in table.Folders)
                {
                    string name = folder.Name.ToUpper();
                    if (name == "SYMBOL")
                        symbolFolder = folder;
                    else if (name == "DBS" || name == "BLOCKS")
                        blockFolder = folder;
                    else
                        otherFolders.Add(folder);
                }
                SymbolLookupForm.ResetLastLookup();
                for (int i = 0; i < grid.DataRowCount; i++)
                {
                    IS7Connector connector = grid.GetRow(i) as IS7Connector;
                    if (connector == null || connector.S7OperandName == "")
                        continue;
                    if (onlyMissing && connector.S7Symbol != "")
                        continue;
                    PlcSymbol symbol = FindSymbol(connector.Operand, symbolFolder, blockFolder, otherFolders);
                    if (symbol != null)
                    {
                        IS7Signal signal = connector as IS7Signal;
                        if (signal != null && signal.Name == connector.S7OperandName)
                            signal.Name = "";
                        connector.SetS7Connector(symbol, true);
                    }
                }
                grid.LayoutChanged();
            }
        }

        private PlcSymbol FindSymbol(S7Operand operand, PlcSymbolFolder symbolFolder, PlcSymbolFolder blockFolder, List<PlcSymbolFolder> otherFolders)
        {
            if (operand.GetError() != 0)
                return null;
            bool isDbOperand = operand.GetAddress(1) >= 0;
            if (!isDbOperand && symbolFolder != null && symbolFolder.Blocks.Count > 0)
            {
                PlcSymbol symbol = FindSymbol(operand, symbolFolder.Blocks[0]);
                if (symbol != null)
                    return symbol;
            }
            foreach (PlcSymbolFolder folder in otherFolders)
            {
                foreach (PlcSymbolBlock block in folder.Blocks)
                {
                    PlcSymbol symbol = FindSymbol(operand, block);
                    if (symbol != null)
                        return symbol;
                }
            }
            if (isDbOperand && blockFolder != null)
            {
                int dbNumber = operand.GetAddress(0);
                foreach (PlcSymbolBlock block in blockFolder.Blocks)
                {
                    if (block.GetNumber() == dbNumber)
                    {
                        PlcSymbol symbol = FindSymbol(operand, block);
                        if (symbol == null)
                            break;
                        return symbol;
                    }
                }
            }
            return null;
        }

        private PlcSymbol FindSymbol(S7Operand operand, PlcSymbolBlock block)
        {
            block.GetNumber();
            foreach (PlcSymbol symbol in block.Symbols)
            {
                PlcSymbol found = null;
                if (symbol.MatchesOperand(operand, ref found))
                    return found;
            }
            return null;
        }
    }
}
