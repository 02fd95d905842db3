/*
 * A dialog that lists symbols from iomvd.ioma.ioca(host, network) in a read-only grid. The list
 * can be narrowed by name and description text and, unless TypeMode is Auto, by whether the symbol
 * is digital. The network combo holds a localized All entry plus the networks returned by
 * iomvd.ioma.ioca(host). Picking a network writes it back through the owning
 * PcLinkSymbolModuleControl.SetNetwork and reloads the list. In single-select mode OK stores the
 * focused row's name in SelectedSymbol and sets DialogResult.OK. In multi-select mode OK hands
 * each selected row to the control's AddSymbol, and Cancel only hides the form. TypeMode changes
 * and UpdateSource clear DataSource, so the list is rebuilt the next time the form becomes
 * visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using qualelia.Client;
using qualelia.Data;

namespace qualelia.Client.IoManager
{
	internal class PcLinkSymbolBrowser : Form
	{
		private DevExpress.XtraGrid.GridControl grid;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn colName;
		private DevExpress.XtraGrid.Columns.GridColumn colType;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn colDescription;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraGrid.Columns.GridColumn colDropNr;
		private DevExpress.XtraGrid.Columns.GridColumn colReg;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.TextBox tbDescr;
		private DevExpress.XtraGrid.Columns.GridColumn colBit;
		private System.Windows.Forms.Label label2;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
		private DevExpress.XtraGrid.Columns.GridColumn colNetwork;
		private System.Windows.Forms.ComboBox cbNetwork;
		private System.Windows.Forms.Label label3;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Owner that receives added symbols and network changes. It is used on OK in multi-select
        /// mode and whenever the network selection changes.
        /// </summary>
        private PcLinkSymbolModuleControl _control;
        private Client.IoManager.DataTypeMode _typeMode;
		private string _host = "pclink0";
		private string _selectedSymbol = "";
		/// <summary>
		/// These hold the upper-cased filter text. They are refreshed only when GetSymbols gets
		/// past its early return.
		/// </summary>
		private string _symbolMatch = "";
		private string _descrMatch = "";
		private string _network = "";
		/// <summary>
		/// Set while FillNetworks rebuilds the combo. This stops the SelectedIndexChanged events
		/// raised by Clear and by setting SelectedItem from calling SetNetwork or reloading.
		/// </summary>
		private bool _blockNwChange = false;

        /// <summary>
        /// Localized All entry. Selecting it maps to an empty network string.
        /// </summary>
        private string _all;

        public PcLinkSymbolBrowser(PcLinkSymbolModuleControl control, string host, string network)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            _control = control;
            _host = host;
			_network = network;
            // _all must be set before FillNetworks, which adds it as the first combo item.
            _all = iomf.ioma("All");
			FillNetworks();
		}

		
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PcLinkSymbolBrowser));
			this.grid = new DevExpress.XtraGrid.GridControl();
			this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.colDropNr = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colReg = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colBit = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colNetwork = new DevExpress.XtraGrid.Columns.GridColumn();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.tbName = new System.Windows.Forms.TextBox();
			this.tbDescr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cbNetwork = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			resources.ApplyResources(this.grid, "grid");
			this.grid.MainView = this.gridView;
			this.grid.Name = "grid";
			this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
				this.repositoryItemTextEdit1,
				this.repositoryItemTextEdit2});
			this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridView});
			// 
			// gridView
			// 
			this.gridView.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.BackColor")));
			this.gridView.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridView.Appearance.FocusedCell.ForeColor")));
			this.gridView.Appearance.FocusedCell.Options.UseBackColor = true;
			this.gridView.Appearance.FocusedCell.Options.UseForeColor = true;
			this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colName,
				this.colDescription,
				this.colType,
				this.colDropNr,
				this.colReg,
				this.colBit,
				this.colNetwork});
			this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridView.GridControl = this.grid;
			this.gridView.IndicatorWidth = 16;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.Editable = false;
			this.gridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
			this.gridView.OptionsDetail.AllowZoomDetail = false;
			this.gridView.OptionsDetail.EnableMasterViewMode = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsMenu.EnableFooterMenu = false;
			this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.DoubleClick += new System.EventHandler(this.gridView_DoubleClick);
			// 
			// colName
			// 
			resources.ApplyResources(this.colName, "colName");
			this.colName.ColumnEdit = this.repositoryItemTextEdit1;
			this.colName.FieldName = "Name";
			this.colName.Name = "colName";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// colDescription
			// 
			resources.ApplyResources(this.colDescription, "colDescription");
			this.colDescription.ColumnEdit = this.repositoryItemTextEdit1;
			this.colDescription.FieldName = "Description";
			this.colDescription.Name = "colDescription";
			// 
			// colType
			// 
			this.colType.AppearanceCell.Options.UseTextOptions = true;
			this.colType.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colType, "colType");
			this.colType.ColumnEdit = this.repositoryItemTextEdit2;
			this.colType.FieldName = "DataTypeAsString";
			this.colType.Name = "colType";
			// 
			// repositoryItemTextEdit2
			// 
			this.repositoryItemTextEdit2.Appearance.Options.UseTextOptions = true;
			this.repositoryItemTextEdit2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
			this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			// 
			// colDropNr
			// 
			this.colDropNr.AppearanceCell.Options.UseTextOptions = true;
			this.colDropNr.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colDropNr, "colDropNr");
			this.colDropNr.ColumnEdit = this.repositoryItemTextEdit2;
			this.colDropNr.FieldName = "DropNr";
			this.colDropNr.Name = "colDropNr";
			// 
			// colReg
			// 
			this.colReg.AppearanceCell.Options.UseTextOptions = true;
			this.colReg.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colReg, "colReg");
			this.colReg.ColumnEdit = this.repositoryItemTextEdit2;
			this.colReg.FieldName = "RegisterNr";
			this.colReg.Name = "colReg";
			// 
			// colBit
			// 
			this.colBit.AppearanceCell.Options.UseTextOptions = true;
			this.colBit.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			resources.ApplyResources(this.colBit, "colBit");
			this.colBit.ColumnEdit = this.repositoryItemTextEdit2;
			this.colBit.FieldName = "BitNr";
			this.colBit.Name = "colBit";
			// 
			// colNetwork
			// 
			resources.ApplyResources(this.colNetwork, "colNetwork");
			this.colNetwork.ColumnEdit = this.repositoryItemTextEdit1;
			this.colNetwork.FieldName = "Network";
			this.colNetwork.Name = "colNetwork";
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// btOK
			// 
			resources.ApplyResources(this.btOK, "btOK");
			this.btOK.Name = "btOK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// tbName
			// 
			resources.ApplyResources(this.tbName, "tbName");
			this.tbName.Name = "tbName";
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			// 
			// tbDescr
			// 
			resources.ApplyResources(this.tbDescr, "tbDescr");
			this.tbDescr.Name = "tbDescr";
			this.tbDescr.TextChanged += new System.EventHandler(this.tbDescr_TextChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cbNetwork
			// 
			resources.ApplyResources(this.cbNetwork, "cbNetwork");
			this.cbNetwork.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbNetwork.FormattingEnabled = true;
			this.cbNetwork.Name = "cbNetwork";
			this.cbNetwork.SelectedIndexChanged += new System.EventHandler(this.cbNetwork_SelectedIndexChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// PcLinkSymbolBrowser
			// 
			this.AcceptButton = this.btOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.cbNetwork);
			this.Controls.Add(this.tbDescr);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PcLinkSymbolBrowser";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Switches both the button captions and the grid's multi-row selection. btOK_Click and
		/// btCancel_Click branch on this flag.
		/// </summary>
		bool _multiSelect;
		public bool MultiSelect
		{
			get
			{
				return _multiSelect;
			}
			set
			{
				_multiSelect = value;
				if (!_multiSelect)
				{
					btOK.Text = "OK";
					btCancel.Text = iomf.ioma("Cancel");
                    gridView.OptionsSelection.MultiSelect = false;
				}
				else
				{
					btOK.Text = iomf.ioma("Add");
					btCancel.Text = iomf.ioma("Close");
                    gridView.OptionsSelection.MultiSelect = true;
				}
			}
		}

        public Client.IoManager.DataTypeMode TypeMode
        {
            get { return _typeMode; }
            set
            {
                // An unchanged mode keeps the current list. A new mode drops DataSource, so the
                // list is rebuilt with the new type filter on the next Visible change or filter
                // edit.
                if (_typeMode == value)
                    return;
                _typeMode = value;
                grid.DataSource = null;
                gridView.LayoutChanged();
            }
        }

        public void UpdateSource(string host, string network)
		{
			// When neither value changed, the combo, the list and the selection stay as they are.
			if (host == _host && network == _network)
				return;
			_host = host;
			_network = network;
			// FillNetworks selects the new network with _blockNwChange set, so the change is not
			// written back to the control.
			FillNetworks();
            grid.DataSource = null;
            gridView.LayoutChanged();
		}

        public CPcLinkSymbol FocusedSymbol
        {
            // Null when the focused row is not a CPcLinkSymbol.
            get { return gridView.GetRow(gridView.FocusedRowHandle) as CPcLinkSymbol; }
		}

		public string SelectedSymbol
		{
			get
			{
				return _selectedSymbol;
			}
			set
			{
				_selectedSymbol = value;
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if(Visible)
			{
				// The list loads only after DataSource was cleared (first show, TypeMode change or
				// UpdateSource). Hiding and showing again keeps the current filtered list.
				if (grid.DataSource == null)
				{
                    grid.DataSource = GetSymbols();
				}

				SelectSymbol(_selectedSymbol);
			}
		}

		/// <summary>
		/// Focuses and selects the first visible row whose name equals s; with no match nothing is
		/// focused. Rows without a string name are skipped.
		/// </summary>
		private void SelectSymbol(string s)
		{
			gridView.ClearSelection();
			int id = gridView.GetVisibleRowHandle(0);
			while (id != GridControl.InvalidRowHandle)
			{
				string symbol = gridView.GetRowCellValue(id, colName) as string;
				if (symbol != null)
				{
					if (symbol == s)
					{
						gridView.FocusedRowHandle = id;
						gridView.SelectRow(id);
						return;
					}
					else
					{
						id = gridView.GetNextVisibleRow(id);
					}
				}
				else
					id = gridView.GetNextVisibleRow(id);
			}
			// With no match, no row is focused, so a double-click does nothing until the user
			// picks a row.
			gridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
		}
	
		private void gridView_DoubleClick(object sender, EventArgs e)
		{
			// A negative handle such as InvalidRowHandle means no data row is focused, so nothing
			// is accepted.
			if (gridView.FocusedRowHandle >= 0)
				btOK_Click( sender, e );
		}

		private void btOK_Click(object sender, EventArgs e)
		{
			if (_multiSelect) 
			{
				
				int[] rowHandleList = gridView.GetSelectedRows();
				if (rowHandleList == null)
					return;
				// Sorting adds symbols in ascending handle order. For example, selections {5, 2,
				// 9} are added as 2, 5, 9.
				Array.Sort(rowHandleList);
				for (int i = 0; i < rowHandleList.Length; ++i)
				{
					CPcLinkSymbol pcLinkSym = gridView.GetRow(rowHandleList[i]) as CPcLinkSymbol;
					// The first refused symbol stops the loop. Symbols added before it stay added,
					// and the browser stays open.
					if (!_control.AddSymbol(pcLinkSym))
					{
						return;
					}
				}
		
			} 
			else
			{
				// With no focused row the value is null and the dialog stays open.
				object name = gridView.GetRowCellValue(gridView.FocusedRowHandle, colName);
				if (name == null)
					return;
				_selectedSymbol = name.ToString();
				this.DialogResult = DialogResult.OK;
			}
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			// In multi-select mode the control keeps this instance in _browser for reuse, so the
			// form is hidden rather than given a result.
			if (_multiSelect)
				Hide();
			else
				this.DialogResult = DialogResult.Cancel;
		}

		private void tbName_TextChanged(object sender, EventArgs e)
		{
			// Each keystroke refetches the full list and filters it again.
			grid.DataSource = GetSymbols();
		}

		private void tbDescr_TextChanged(object sender, EventArgs e)
		{
			grid.DataSource = GetSymbols();
		}

		private List<CPcLinkSymbol>  GetSymbols()
		{
            // The full list is fetched on every call. When All is chosen, an empty _network is
            // passed on as is.
            List<CPcLinkSymbol> signals = iomvd.ioma.ioca(_host, _network);
			
			// Fast path: with no type filter and no text, the fetched list itself is returned, and
			// the match fields keep their earlier values.
			if (_typeMode == qualelia.Client.IoManager.DataTypeMode.Auto && tbName.Text.Length == 0 && tbDescr.Text.Length == 0)
				return signals;

			_symbolMatch = this.tbName.Text.ToUpper();
			_descrMatch = this.tbDescr.Text.ToUpper();

			List<CPcLinkSymbol> newSignals = new List<CPcLinkSymbol>(signals.Count);
			
			if (_typeMode != qualelia.Client.IoManager.DataTypeMode.Auto)
			{
				// Digital mode keeps only symbols whose DType is Digital. Any other non-Auto mode
				// keeps only symbols whose DType is not Digital.
				bool digital = _typeMode == Client.IoManager.DataTypeMode.Digital;
				foreach (CPcLinkSymbol sym in signals)
					if ((digital == (sym.DType == DataType.Digital)) && Matches(sym))
						newSignals.Add(sym);
			}
			else
			{
				foreach (CPcLinkSymbol sym in signals)
					if (Matches(sym))
						newSignals.Add(sym);
			}		
			return newSignals;
        }

		/// <summary>
		/// Each non-empty filter must occur as a substring of its field, and an empty filter passes
		/// everything. For example, name filter "ab" becomes "AB" and matches the name "XABY".
		/// </summary>
		private bool Matches(CPcLinkSymbol symbol)
		{
			if (_symbolMatch.Length > 0)
				if (symbol.Name.IndexOf(_symbolMatch) < 0)
					return false;
			if (_descrMatch.Length > 0)
				if (symbol.Description.ToUpper().IndexOf(_descrMatch) < 0)
					return false;
			return true;
		}

		private void FillNetworks()
		{
			_blockNwChange = true;
			cbNetwork.Items.Clear();
			List<string> networks = iomvd.ioma.ioca(_host);
			cbNetwork.Items.Add(_all);
			networks.ForEach(AddNetwork);
			// An empty _network selects All, matching how cbNetwork_SelectedIndexChanged maps All
			// back to an empty string.
			if (String.IsNullOrEmpty(_network))
				cbNetwork.SelectedItem = _all;
			else
				cbNetwork.SelectedItem = _network;
            _blockNwChange = false;
		}

		private void AddNetwork(string nw)
		{
			cbNetwork.Items.Add(nw);
		}

        private void cbNetwork_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockNwChange)
                return;

            string item = cbNetwork.SelectedItem as string;
            if (item == null)
                return;
            // All maps to an empty network, and reselecting the current network does nothing.
            if (item == _all) 
                item = "";
            if (item == _network)
                return;
            _network = item;
            // The choice is written to the owning control before the list is reloaded for it.
            _control.SetNetwork(_network);
            grid.DataSource = GetSymbols();

        }
	}
}
