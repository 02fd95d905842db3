/*
 * Shows a modal browser for an OPC server proxy: a folder tree on the left feeds a grid of items,
 * and the chosen items either go to the owning page (capture mode) or come back through this
 * form's properties (pick mode). When a folder is selected, the grid's data source is replaced.
 * When a row gains focus, the item's properties are fetched once, its type, access and description
 * are shown, and the Add button is enabled only if the item suits TypeMode and the page's access
 * rule. IsCapture, TypeMode and ItemName must be set before the form is shown, because OnLoad
 * reads them to choose the mode and to preselect the current item. Checkbox states are read from
 * and written back to the "OPC" profile section.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using qualelia;
using qualelia.Client.IoManager;
using qualelia.Utility;

using qualelia.Client;

internal class iomkc: Form
{
	private DevExpress.XtraGrid.GridControl gridControl1;
	private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit readonlyTextEdit;
	private DevExpress.XtraGrid.Columns.GridColumn colItem;
	private TreeView m_tvwFolders;
	private iOpcBrowseTreeView m_tree;
	private System.ComponentModel.Container components = null;
	/// <summary>
	/// True by default, which means multi-select and handing items to m_page. False means single
	/// pick, finished with OK or Cancel and read back through ItemName, SignalName, FullSignalName,
	/// ItemDescription and ItemDataType.
	/// </summary>
	private bool m_isCapture;
	private IOPCServerProxy m_client;
	private iomkh m_page;
	private string m_itemName;
	private string m_itemDescr;
	/// <summary>
	/// -1 means the item has no array index. Any other value is appended to ItemName and
	/// FullSignalName.
	/// </summary>
	private int m_itemIndex;
	private string m_addName;
	private string m_channelName;
	private DataTypeMode m_type;
	private DataType m_dataType;
	private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit spinEdit;
	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit disabledTextEdit;
	private DevExpress.XtraGrid.Blending.XtraGridBlending blending;
	private System.Windows.Forms.Panel panel1;
	private System.Windows.Forms.Panel panel2;
	private System.Windows.Forms.Button btAdd;
	private System.Windows.Forms.Button btClose;
	private System.Windows.Forms.Splitter splitter1;
	private System.Windows.Forms.CheckBox ckAddAllArray;
	private System.Windows.Forms.TextBox tbFind;
	private System.Windows.Forms.Button btFind;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox tbDataType;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.CheckBox ckIgnoreTypes;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.TextBox tbDescription;
	private System.Windows.Forms.CheckBox ckDescr;
	private System.Windows.Forms.NumericUpDown spIndex;
	private System.Windows.Forms.TextBox tbAccess;
	private System.Windows.Forms.Label label4;
	/// <summary>
	/// Lets the tree wrapper be built only on the first load, even if OnLoad runs again.
	/// </summary>
	private bool m_loaded;
	
	public iomkc(IOPCServerProxy client, iomkh page, string channelName)
	{
		InitializeComponent();
		
		m_client = client;
		m_page = page;
		
		m_isCapture = true;
		m_itemName = string.Empty;
		m_itemDescr = string.Empty;
		m_itemIndex = -1;
		m_channelName = channelName;
		m_type = DataTypeMode.Auto;
		
		// The tree is created here rather than in InitializeComponent and is docked to fill
		// panel1.
		m_tvwFolders = new TreeView();
		m_tvwFolders.HideSelection = false;
		m_tvwFolders.HotTracking = true;
		m_tvwFolders.Dock = DockStyle.Fill;
		
		panel1.Controls.Add(m_tvwFolders);
		
		UpdateLogo();
	}
	
	public bool IsCapture
	{ 
		get
		{
			return m_isCapture;
		}
		set
		{
			m_isCapture = value;
		}
	}
	
	public DataTypeMode TypeMode
	{
		get
		{
			return m_type;
		}
		set
		{
			m_type = value;
		}
	}
	
	/// <summary>
	/// Encodes the index with a trailing underscore. For example, name "Tag" with index 3 gives
	/// "Tag[3_]", and the setter parses that form back into name and index.
	/// </summary>
	public string ItemName
	{
		get
		{
			if (m_itemIndex < 0)
				return m_itemName;
			
			return string.Format("{0}[{1}_]", m_itemName, m_itemIndex.ToString());
		}
		set
		{
			if (value == null)
			{
				m_itemName = string.Empty;
				m_itemIndex = -1;
			}
			else if (value.EndsWith("_]"))
			{
				// For "Tag[3_]": pos is 3, the name is "Tag", and the index substring starts at 4
				// with length 7-3-3=1, giving "3". If parsing fails, the name is kept and the
				// index becomes -1.
				int pos = value.LastIndexOf('[');
				m_itemName = value.Substring(0, pos);
				try
				{
					string index = value.Substring(pos + 1, value.Length - pos - 3);
					m_itemIndex = Int32.Parse(index);
				}
				catch(Exception)
				{
					m_itemIndex = -1;
				}
			}
			else
			{
				m_itemName = value;
				m_itemIndex = -1;
			}
		}
	}
	
	public string SignalName
	{
		get
		{
			return m_addName;
		}
	}
	
	public string ItemDescription
	{
		get
		{
			return m_itemDescr;
		}
	}
	
	/// <summary>
	/// Unlike ItemName, the index here has no underscore, e.g. "Sig[3]".
	/// </summary>
	public string FullSignalName
	{
		get
		{
			if (m_itemIndex < 0)
				return m_addName;
			
			return string.Format("{0}[{1}]", m_addName, m_itemIndex.ToString());
		}
	}
	
	public DataType ItemDataType
	{
		get
		{
			return m_dataType;
		}
	}
	
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (! m_tvwFolders.IsDisposed)
				m_tvwFolders.ImageList = null;
			
			if (components != null)
				components.Dispose();
		}
		base.Dispose(disposing);
	}
	
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomkc));
		this.gridControl1 = new DevExpress.XtraGrid.GridControl();
		this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
		this.colItem = new DevExpress.XtraGrid.Columns.GridColumn();
		this.readonlyTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		this.spinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
		this.disabledTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		this.blending = new DevExpress.XtraGrid.Blending.XtraGridBlending();
		this.btAdd = new System.Windows.Forms.Button();
		this.btClose = new System.Windows.Forms.Button();
		this.panel2 = new System.Windows.Forms.Panel();
		this.tbAccess = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.spIndex = new System.Windows.Forms.NumericUpDown();
		this.ckDescr = new System.Windows.Forms.CheckBox();
		this.tbDescription = new System.Windows.Forms.TextBox();
		this.ckIgnoreTypes = new System.Windows.Forms.CheckBox();
		this.label2 = new System.Windows.Forms.Label();
		this.tbDataType = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.btFind = new System.Windows.Forms.Button();
		this.tbFind = new System.Windows.Forms.TextBox();
		this.ckAddAllArray = new System.Windows.Forms.CheckBox();
		this.label3 = new System.Windows.Forms.Label();
		this.panel1 = new System.Windows.Forms.Panel();
		this.splitter1 = new System.Windows.Forms.Splitter();
		((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.spinEdit)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.disabledTextEdit)).BeginInit();
		this.panel2.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spIndex)).BeginInit();
		this.SuspendLayout();
		// 
		// gridControl1
		// 
		resources.ApplyResources(this.gridControl1, "gridControl1");
		this.gridControl1.EmbeddedNavigator.Name = IOManagerResources.iomkg;
		this.gridControl1.MainView = this.gridView1;
		this.gridControl1.Name = "gridControl1";
		this.gridControl1.RepositoryItems.AddRange(new RepositoryItem[] {
			this.readonlyTextEdit,
			this.spinEdit,
			this.disabledTextEdit});
		this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView1});
		// 
		// gridView1
		// 
		this.gridView1.Appearance.Empty.BackColor = System.Drawing.Color.Transparent;
		this.gridView1.Appearance.Empty.Options.UseBackColor = true;
		this.gridView1.Appearance.EvenRow.BackColor = System.Drawing.Color.SlateBlue;
		this.gridView1.Appearance.EvenRow.ForeColor = System.Drawing.Color.White;
		this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
		this.gridView1.Appearance.EvenRow.Options.UseForeColor = true;
		this.gridView1.Appearance.FocusedCell.BackColor = System.Drawing.Color.Lavender;
		this.gridView1.Appearance.FocusedCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
		this.gridView1.Appearance.FocusedCell.Options.UseBackColor = true;
		this.gridView1.Appearance.FocusedCell.Options.UseFont = true;
		this.gridView1.Appearance.FocusedRow.BackColor = System.Drawing.Color.Lavender;
		this.gridView1.Appearance.FocusedRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold);
		this.gridView1.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.InfoText;
		this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
		this.gridView1.Appearance.FocusedRow.Options.UseFont = true;
		this.gridView1.Appearance.FocusedRow.Options.UseForeColor = true;
		this.gridView1.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.Lavender;
		this.gridView1.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
		this.gridView1.Appearance.HideSelectionRow.Options.UseBackColor = true;
		this.gridView1.Appearance.HideSelectionRow.Options.UseForeColor = true;
		this.gridView1.Appearance.OddRow.BackColor = System.Drawing.Color.RoyalBlue;
		this.gridView1.Appearance.OddRow.ForeColor = System.Drawing.Color.White;
		this.gridView1.Appearance.OddRow.Options.UseBackColor = true;
		this.gridView1.Appearance.OddRow.Options.UseForeColor = true;
		this.gridView1.Appearance.SelectedRow.BackColor = System.Drawing.Color.Lavender;
		this.gridView1.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
		this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
		this.gridView1.Appearance.SelectedRow.Options.UseForeColor = true;
		this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.colItem});
		this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
		this.gridView1.GridControl = this.gridControl1;
		this.gridView1.Name = "gridView1";
		this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
		this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.gridView1.OptionsCustomization.AllowFilter = false;
		this.gridView1.OptionsCustomization.AllowGroup = false;
		this.gridView1.OptionsMenu.EnableColumnMenu = false;
		this.gridView1.OptionsMenu.EnableFooterMenu = false;
		this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
		this.gridView1.OptionsSelection.MultiSelect = true;
		this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
		this.gridView1.OptionsView.EnableAppearanceOddRow = true;
		this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.gridView1.OptionsView.ShowGroupPanel = false;
		this.gridView1.OptionsView.ShowIndicator = false;
		this.gridView1.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
		this.gridView1.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.OnGridSelectionChanged);
		this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnFocusedRowChanged);
		this.gridView1.DoubleClick += new System.EventHandler(this.OnDoubleClick);
		// 
		// colItem
		// 
		resources.ApplyResources(this.colItem, "colItem");
		this.colItem.ColumnEdit = this.readonlyTextEdit;
		this.colItem.FieldName = "ItemName";
		this.colItem.Name = "colItem";
		this.colItem.OptionsColumn.AllowEdit = false;
		this.colItem.OptionsColumn.ReadOnly = true;
		// 
		// readonlyTextEdit
		// 
		resources.ApplyResources(this.readonlyTextEdit, "readonlyTextEdit");
		this.readonlyTextEdit.Name = "readonlyTextEdit";
		// 
		// spinEdit
		// 
		resources.ApplyResources(this.spinEdit, "spinEdit");
		this.spinEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
		this.spinEdit.Name = "spinEdit";
		// 
		// disabledTextEdit
		// 
		this.disabledTextEdit.Appearance.BackColor = System.Drawing.SystemColors.Control;
		this.disabledTextEdit.Appearance.Options.UseBackColor = true;
		resources.ApplyResources(this.disabledTextEdit, "disabledTextEdit");
		this.disabledTextEdit.Name = "disabledTextEdit";
		this.disabledTextEdit.ReadOnly = true;
		// 
		// blending
		// 
		this.blending.AlphaStyles.AddReplace("HideSelectionRow", 230);
		this.blending.AlphaStyles.AddReplace("EvenRow", 210);
		this.blending.AlphaStyles.AddReplace("OddRow", 210);
		this.blending.GridControl = this.gridControl1;
		// 
		// btAdd
		// 
		this.btAdd.AccessibleDescription = IOManagerResources.iomkg;
		this.btAdd.AccessibleName = IOManagerResources.iomkg;
		resources.ApplyResources(this.btAdd, "btAdd");
		this.btAdd.Name = "btAdd";
		this.btAdd.Click += new System.EventHandler(this.OnDoubleClick);
		// 
		// btClose
		// 
		this.btClose.AccessibleDescription = IOManagerResources.iomkg;
		this.btClose.AccessibleName = IOManagerResources.iomkg;
		resources.ApplyResources(this.btClose, "btClose");
		this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btClose.Name = "btClose";
		this.btClose.Click += new System.EventHandler(this.OnClose);
		// 
		// panel2
		// 
		this.panel2.AccessibleDescription = IOManagerResources.iomkg;
		this.panel2.AccessibleName = IOManagerResources.iomkg;
		this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.panel2.Controls.Add(this.tbAccess);
		this.panel2.Controls.Add(this.label4);
		this.panel2.Controls.Add(this.spIndex);
		this.panel2.Controls.Add(this.ckDescr);
		this.panel2.Controls.Add(this.tbDescription);
		this.panel2.Controls.Add(this.btClose);
		this.panel2.Controls.Add(this.btAdd);
		this.panel2.Controls.Add(this.ckIgnoreTypes);
		this.panel2.Controls.Add(this.label2);
		this.panel2.Controls.Add(this.tbDataType);
		this.panel2.Controls.Add(this.label1);
		this.panel2.Controls.Add(this.btFind);
		this.panel2.Controls.Add(this.tbFind);
		this.panel2.Controls.Add(this.ckAddAllArray);
		this.panel2.Controls.Add(this.gridControl1);
		this.panel2.Controls.Add(this.label3);
		resources.ApplyResources(this.panel2, "panel2");
		this.panel2.Name = "panel2";
		this.panel2.Resize += new System.EventHandler(this.PickOPCItemForm_Resize);
		// 
		// tbAccess
		// 
		resources.ApplyResources(this.tbAccess, "tbAccess");
		this.tbAccess.Name = "tbAccess";
		this.tbAccess.ReadOnly = true;
		// 
		// label4
		// 
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		// 
		// spIndex
		// 
		resources.ApplyResources(this.spIndex, "spIndex");
		this.spIndex.Maximum = new decimal(new int[] {
			10000000,
			0,
			0,
			0});
		this.spIndex.Name = "spIndex";
		// 
		// ckDescr
		// 
		resources.ApplyResources(this.ckDescr, "ckDescr");
		this.ckDescr.Name = "ckDescr";
		// 
		// tbDescription
		// 
		resources.ApplyResources(this.tbDescription, "tbDescription");
		this.tbDescription.Name = "tbDescription";
		this.tbDescription.ReadOnly = true;
		// 
		// ckIgnoreTypes
		// 
		resources.ApplyResources(this.ckIgnoreTypes, "ckIgnoreTypes");
		this.ckIgnoreTypes.Name = "ckIgnoreTypes";
		this.ckIgnoreTypes.CheckedChanged += new System.EventHandler(this.OnDigitalArgChanged);
		// 
		// label2
		// 
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		// 
		// tbDataType
		// 
		resources.ApplyResources(this.tbDataType, "tbDataType");
		this.tbDataType.Name = "tbDataType";
		this.tbDataType.ReadOnly = true;
		// 
		// label1
		// 
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		// 
		// btFind
		// 
		resources.ApplyResources(this.btFind, "btFind");
		this.btFind.Name = "btFind";
		this.btFind.Click += new System.EventHandler(this.OnFindNext);
		// 
		// tbFind
		// 
		resources.ApplyResources(this.tbFind, "tbFind");
		this.tbFind.Name = "tbFind";
		this.tbFind.Enter += new System.EventHandler(this.tbFind_Enter);
		this.tbFind.Leave += new System.EventHandler(this.tbFind_Leave);
		// 
		// ckAddAllArray
		// 
		this.ckAddAllArray.AccessibleDescription = IOManagerResources.iomkg;
		this.ckAddAllArray.AccessibleName = IOManagerResources.iomkg;
		resources.ApplyResources(this.ckAddAllArray, "ckAddAllArray");
		this.ckAddAllArray.Name = "ckAddAllArray";
		// 
		// label3
		// 
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		// 
		// panel1
		// 
		this.panel1.AccessibleDescription = IOManagerResources.iomkg;
		this.panel1.AccessibleName = IOManagerResources.iomkg;
		resources.ApplyResources(this.panel1, "panel1");
		this.panel1.Name = "panel1";
		// 
		// splitter1
		// 
		this.splitter1.AccessibleDescription = IOManagerResources.iomkg;
		this.splitter1.AccessibleName = IOManagerResources.iomkg;
		resources.ApplyResources(this.splitter1, "splitter1");
		this.splitter1.Name = "splitter1";
		this.splitter1.TabStop = false;
		// 
		// OPCBrowseForm
		// 
		this.AcceptButton = this.btAdd;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.btClose;
		this.Controls.Add(this.panel2);
		this.Controls.Add(this.splitter1);
		this.Controls.Add(this.panel1);
		this.Name = "OPCBrowseForm";
		this.ShowInTaskbar = false;
		this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
		((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.readonlyTextEdit)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.spinEdit)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.disabledTextEdit)).EndInit();
		this.panel2.ResumeLayout(false);
		this.panel2.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spIndex)).EndInit();
		this.ResumeLayout(false);
	}
	
	#region ------------------- Logo ---------------------------------------------------
	/// <summary>
	/// Paints the logo centred on a white bitmap the size of the grid, and the grid shows it where
	/// there are no rows. For a 400x300 grid and a 100x50 image, the logo is drawn at (150,125). It
	/// is skipped while the grid has no area.
	/// </summary>
	private void UpdateLogo()
	{
		if (gridControl1.Width <= 0 || gridControl1.Height <= 0)
			return;
		
		Bitmap image = iomf.dye("opc_foundation.gif");
		
		Graphics graph = gridControl1.CreateGraphics();
		
		Bitmap back = new Bitmap(gridControl1.Width, gridControl1.Height, graph);
		graph.Dispose();
		
		graph = Graphics.FromImage(back);
		graph.FillRectangle(Brushes.White, 0, 0, back.Width, back.Height);
		graph.DrawImageUnscaled(image, back.Width / 2 - image.Width / 2, 
		                        back.Height / 2 - image.Height / 2);
		
		graph.Dispose();
		gridControl1.BackgroundImage = back;
	}
	#endregion
	
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		
		// Only the checkbox that suits the mode is shown. The ignore-types box moves into the
		// add-all box's place.
		if (! m_isCapture)
		{
			btAdd.Text = "OK";
			btClose.Text = iomf.ioma("Cancel");
			ckAddAllArray.Visible = false;
			ckIgnoreTypes.Location = ckAddAllArray.Location;
			ckIgnoreTypes.Checked = Profiler.ReadProfileBool("OPC", "IgnoreDataTypes", false);
			ckIgnoreTypes.Visible = true;
		}
		else
		{
			btAdd.Text = iomf.ioma("Add");
			btClose.Text = iomf.ioma("Close");
			ckIgnoreTypes.Visible = false;
			ckAddAllArray.Checked = Profiler.ReadProfileBool("OPC", "AddAllArrayElements", false);
			ckAddAllArray.Visible = true;
		}
		
		ckDescr.Checked = Profiler.ReadProfileBool("OPC", "GetDescriptions", false);
		
		// If the tree wrapper cannot be built, Add stays disabled. The form still opens, and
		// m_loaded is set, so building is not retried.
		if (! m_loaded)
		{
			Cursor = Cursors.WaitCursor;
			try
			{
				m_tree = new iOpcBrowseTreeView(m_client, m_tvwFolders);
				m_tree.TreeNodeSelected += new OnTreeNodeSelectedHandler(this.OnSelectionChange);
				m_tree.InitAndDisplayRoot(m_channelName);
			}
			catch(Exception)
			{
				btAdd.Enabled = false;
			}
			
			m_loaded = true;
			Cursor = Cursors.Default;
		}
		
		if (! m_isCapture)
		{
			gridView1.OptionsSelection.MultiSelect = false;
			
			// Selecting nodes in SelectCurrentItem waits until the tree has a handle. Until then
			// it is deferred to the first time the tree becomes visible.
			if (m_tvwFolders.IsHandleCreated)
			{
				SelectCurrentItem();
			}
			else
			{
				m_tvwFolders.VisibleChanged += new EventHandler(m_tvwFolders_VisibleChanged);
			}
		}
		else
		{		
			gridView1.OptionsSelection.MultiSelect = true;
			
			if (m_tvwFolders.Nodes.Count > 0)
			{
				m_tvwFolders.SelectedNode = m_tvwFolders.Nodes[0];
				m_tvwFolders.SelectedNode.Expand();
			}
		}
	}
	
	/// <summary>
	/// Only the visible checkbox is saved, because the hidden one was never loaded from the profile
	/// in this mode.
	/// </summary>
	private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		if (ckAddAllArray.Visible)
			Profiler.WriteProfileBool("OPC", "AddAllArrayElements", ckAddAllArray.Checked);
		
		if (ckIgnoreTypes.Visible)
			Profiler.WriteProfileBool("OPC", "IgnoreDataTypes", ckIgnoreTypes.Checked);
		
		Profiler.WriteProfileBool("OPC", "GetDescriptions", ckDescr.Checked);
	}
	
	/// <summary>
	/// In pick mode, setting DialogResult ends the modal dialog as Cancel.
	/// </summary>
	private void OnClose(object sender, System.EventArgs e)
	{
		if (! m_isCapture)
		{
			DialogResult = DialogResult.Cancel;
			return;
		}
		Close();
	}
	
	/// <summary>
	/// Also handles Add clicks. It does nothing while Add is disabled by a failed type or access
	/// check.
	/// </summary>
	private void OnDoubleClick(object sender, System.EventArgs e)
	{
		if (! btAdd.Enabled)
			return;
		
		int[] indexes = gridView1.GetSelectedRows();
		
		if (indexes == null || indexes.Length == 0)
			return;
		
		if (m_isCapture)
		{
			// Sorting hands the items to the page in grid order.
			Array.Sort(indexes);
			
			using(new WaitCursor())
			{
				OPCItem[] items;
				
				// In add-all mode, each array row expands to every element, and rows with an empty
				// ItemID are dropped.
				if (ckAddAllArray.Checked)
				{
					List<OPCItem> opcItems =
						new List<OPCItem>(indexes.Length);
					
					for (int i = 0; i < indexes.Length; i++)
					{
						OPCItem item = (OPCItem) gridView1.GetRow(indexes[i]);
						
						if (item.ItemID.Length != 0)
						{
							if (item.IsArray)
								opcItems.AddRange(item.GetAllItemsInArray());
							else
								opcItems.Add(item);
						}
					}
					
					items = opcItems.ToArray();
				}
				else
				{
					// add arrayindex
					int nIndex = (spIndex.Enabled ? Convert.ToInt32(spIndex.Value) : -1);
					
					// Rows with an empty ItemID leave a null at their position in this array.
					items = new OPCItem[indexes.Length];
					
					for (int i = 0; i < indexes.Length; i++)
					{
						OPCItem item = (OPCItem) gridView1.GetRow(indexes[i]);
						
						if (item.ItemID.Length != 0)
						{
							// The spinner value is clamped to the array. For ArrayLength 5:
							// spinner 7 gives index 4, and a disabled spinner (-1) gives 0.
							if (item.ArrayLength > 0)
							{
								if (nIndex == -1) item.Index = 0;
								else if (nIndex < item.ArrayLength) item.Index = nIndex;
								else item.Index = item.ArrayLength - 1;
							}
							
							items[i] = item;
						}
					}
				}
				
				m_page.ioma(items, m_type, ckDescr.Checked);
			}
			
			// Only a single row added by the button advances: the next array index, or, at the
			// spinner maximum or in add-all mode, the next row. Repeated Add presses therefore
			// walk through the elements.
			if (indexes.Length == 1 && sender == btAdd)
			{
				if (! ckAddAllArray.Checked && spIndex.Enabled && spIndex.Value != spIndex.Maximum)
					spIndex.Value++;
				else
					gridView1.MoveNext();
			}
		}
		else
		{
			// MultiSelect is off in this mode, so the first selected row is the pick.
			OPCItem item = gridView1.GetRow(indexes[0]) as OPCItem;
			
			if (item.ItemID.Length == 0)
				return;
			
			int nIndex = (spIndex.Enabled ? Convert.ToInt32(spIndex.Value) : -1);
			if (item.ArrayLength > 0)
			{
				if (nIndex == -1) item.Index = 0;
				else if (nIndex < item.ArrayLength) item.Index = nIndex;
				else item.Index = item.ArrayLength - 1;
			}
			
			m_itemName = item.ItemID;
			m_itemDescr = item.Description;
			m_addName = item.GetSignalName(ckDescr.Checked);
			m_itemIndex = item.Index;
			m_dataType = item.GetDataType();
			
			DialogResult = DialogResult.OK;
		}
	}

	private void PickOPCItemForm_Resize(object sender, System.EventArgs e)
	{
		UpdateLogo();
	}
	
	/// <summary>
	/// Walks the tree to the folder that holds m_itemName and selects it. It then focuses the first
	/// grid row whose ItemName is a suffix of m_itemName, fetching that item's properties if needed
	/// and restoring its array index.
	/// </summary>
	private void SelectCurrentItem()
	{
		if (m_tvwFolders.Nodes.Count == 0)
			return;
			
		if (m_itemName == string.Empty || m_itemName == null)
		{
			if (m_tvwFolders.SelectedNode != null)
				m_tvwFolders.SelectedNode.Expand();
			
			return;
		}
		
		TreeNode node = FindFolderNode(m_itemName, m_tvwFolders.Nodes[0]);
		m_tvwFolders.SelectedNode = node;
		
		int i, max = gridView1.DataRowCount;
		
		for (i = 0; i < max; i++)
		{
			OPCItem item = gridView1.GetRow(i) as OPCItem;
			
			if (item != null && m_itemName.EndsWith(item.ItemName))
			{
				if (! item.Initialized)
				{
					try
					{
						string[] itemNames = { item.ItemName };
						OPCItemProperties[] initProp = m_client.GetItemPropertiesFromNames(itemNames, true);
						
						if (initProp != null && initProp.Length != 0)
							item.Initialize(initProp[0]);
					}
					catch(Exception)
					{
						item.Initialize(null);
					}
				}
				
				if (item.IsArray)
					item.Index = m_itemIndex;
					
				gridView1.FocusedRowHandle = i;
				break;
			}
		}
	}
	
	#region	------------------- helper functions
	/// <summary>
	/// Descends while a child's local ID is a prefix of itemName; the first matching child wins.
	/// Children are loaded on the first visit, when m_olaSubItems is null. A node without a tree
	/// tag is returned as is.
	/// </summary>
	private TreeNode FindFolderNode(string itemName, TreeNode node)
	{
		iOpcTreeTag folder = node.Tag as iOpcTreeTag;
		if (folder == null)
			return node;
		
		// first time expand
		if (folder.m_olaSubItems == null)
			m_tree.GetChildItemsAndNodes(node);
		
		foreach (TreeNode n in node.Nodes)
		{
			iOpcTreeTag fold = n.Tag as iOpcTreeTag;
			
			if (fold != null)
			{
				if (itemName.StartsWith(fold.m_strLocalID))
					return FindFolderNode(itemName, n);
			}
		}
		
		return node;
	}
	#endregion

	private void m_tvwFolders_VisibleChanged(object sender, System.EventArgs e)
	{
		if (m_tvwFolders.Visible)
		{
			m_tvwFolders.VisibleChanged -= new System.EventHandler(this.m_tvwFolders_VisibleChanged);
			
			SelectCurrentItem();
		}
	}

	#region ------------ tree, grid related events ------------------------------------
	/// <summary>
	/// MultiSelect is turned off while the data source changes and restored afterwards. A folder
	/// with no sub-items shows an empty array.
	/// </summary>
	private void OnSelectionChange(iOpcTreeTag folder)
	{
		bool multi = gridView1.OptionsSelection.MultiSelect;
		
		gridView1.OptionsSelection.MultiSelect = false;
		gridView1.FocusedRowHandle = 0;
		gridView1.ClearSelection();
		
		if (folder.m_olaSubItems == null)
		{
			gridControl1.DataSource = new OPCItem[] { };
		}
		else
		{
			gridControl1.DataSource = folder.m_olaSubItems;
		}
		
		gridView1.FocusedRowHandle = 0;
		gridView1.OptionsSelection.MultiSelect = multi;
		gridView1.SelectRow(gridView1.FocusedRowHandle);
		// Called directly so the detail boxes and Add state refresh even when focus stays on row
		// 0.
		OnFocusedRowChanged(gridView1, new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(0, 0));
	}
	
	private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
	{
		OPCItem item = gridView1.GetRow(gridView1.FocusedRowHandle) as OPCItem;
		
		if (item == null)
			return;
		
		// Properties are fetched once per item. A failed fetch initializes the item with null, so
		// it is not fetched again.
		if (! item.Initialized)
		{
			try
			{
				string[] itemNames = { item.ItemName };
				OPCItemProperties[] initProp = m_client.GetItemPropertiesFromNames(itemNames, true);
				
				if (initProp != null && initProp.Length != 0)
					item.Initialize(initProp[0]);
			}
			catch(Exception)
			{
				item.Initialize(null);
			}
		}
		
		tbDataType.Text = item.DataTypeString;
		tbAccess.Text = item.AccessRightsString;
		tbDescription.Text = item.Description;
		
		spIndex.Enabled = item.IsArray;
		
		if (item.IsArray && item.Index >= 0)
		{
			// Value is zeroed before Maximum shrinks, so the new limit cannot clamp or reject it.
			// For ArrayLength 10, Maximum becomes 9, and an Index outside the range is ignored by
			// the catch.
			try
			{
				//shrink max index first => need because inc call separately value changed
				spIndex.Value = 0;
				if (item.ArrayLength > 0)
					spIndex.Maximum = item.ArrayLength - 1;
				else
					spIndex.Maximum = 0;
				spIndex.Value = item.Index;
			}
			catch(Exception)
			{
			}
		}
		else
			spIndex.Value = 0;
		
		// wrong data type -> ok still disabled
		bool correct = true;
		// For example, with TypeMode Digital and a non-digital item, the type box turns red and
		// Add is disabled unless ignore-types is checked.
		if (m_type != DataTypeMode.Auto)
		{
			// digital not equal
			if ((item.IsDigital != (m_type == DataTypeMode.Digital))
			    && !ckIgnoreTypes.Checked)
			{
				correct = false;
				TBHelper.UpdateBackColor(tbDataType, Color.OrangeRed);
			}
			else
			{
				TBHelper.UpdateBackColor(tbDataType, SystemColors.Control);
			}
		}
		else
		{
			TBHelper.UpdateBackColor(tbDataType, SystemColors.Control);
		}
		
		// When m_page.iomb is true, read-only items are rejected. When it is false, write-only
		// items are rejected.
		if (m_page != null)
		{
			if ((m_page.iomb && (item.AccessRights == qualelia.AccessFlags.Read))
			    || (! m_page.iomb && (item.AccessRights == qualelia.AccessFlags.Write)))
			{
				correct = false;
				TBHelper.UpdateBackColor(tbAccess, Color.OrangeRed);
			}
			else
			{
				TBHelper.UpdateBackColor(tbAccess, SystemColors.Control);
			}
		}
		else
		{
			TBHelper.UpdateBackColor(tbAccess, SystemColors.Control);
		}
		
		// Add is enabled only if both the type check and the access check pass.
		btAdd.Enabled = correct;
	}
	
	/// <summary>
	/// In capture mode, properties for every uninitialized selected item are fetched in batches of
	/// 100. For example, 250 names become batches of 100, 100 and 50.
	/// </summary>
	private void OnGridSelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
	{
		if (! m_isCapture)
			return;
		
		int[] indexes = gridView1.GetSelectedRows();
		
		if (indexes == null)
			return;
		
		ArrayList selItems = new ArrayList();
		ArrayList itemNames = new ArrayList();
		
		for (int i = 0; i < indexes.Length; i++)
		{
			OPCItem item = gridView1.GetRow(indexes[i]) as OPCItem;
			
			if (item != null && ! item.Initialized)
			{
				selItems.Add(item);
				itemNames.Add(item.ItemName);
			}
		}
		
		// init all selected non initialized items
		if (itemNames.Count > 0)
		{
			try
			{
				using(new WaitCursor())
				{
					int i = 0;
					
					do
					{
						int nCount = Math.Min(100, itemNames.Count - i);
						
						string[] itemNamesArrTemp = new string[nCount];
						
						itemNames.CopyTo(i, itemNamesArrTemp, 0, nCount);
						
						OPCItemProperties[] initProp = 
							m_client.GetItemPropertiesFromNames(itemNamesArrTemp, true);
						
						if (initProp != null)
						{
							// Results are matched by position: initProp[j] belongs to
							// selItems[i+j].
							for (int j = 0; j < initProp.Length; j++)
								((OPCItem) selItems[i + j]).Initialize(initProp[j]);
						}
						else
						{
							for (int j = 0; j < nCount; j++)
								((OPCItem) selItems[i + j]).Initialize(null);
						}
						
						i += nCount;
					}
					while(i < itemNames.Count);
				}
			}
			catch(Exception)
			{
				// Any exception marks every collected item with null properties, including those
				// already set by earlier batches.
				foreach (OPCItem opcItem in selItems)
					opcItem.Initialize(null);
			}
		}
	}
	
	private void OnDigitalArgChanged(object sender, System.EventArgs e)
	{
		// OnFocusedRowChanged does not read its arguments, so passing null just re-runs the
		// checks.
		OnFocusedRowChanged(this, null);
	}
	
	/// <summary>
	/// Copies the spinner value into the focused array item's Index.
	/// </summary>
	private void OnIndexChanged(object sender, System.EventArgs e)
	{
		OPCItem item = gridView1.GetRow(gridView1.FocusedRowHandle) as OPCItem;
		if (item == null || ! item.IsArray)
			return;
		
		int idx = Convert.ToInt32(spIndex.Value);
		item.Index = idx;
	}
	#endregion
	#region	------------ Finder -------------------------------
	private void OnFindNext(object sender, System.EventArgs e)
	{
		string sFind = tbFind.Text;
		if (sFind == "")
			return;
		
		// case insensitive
		sFind = sFind.ToLower();
		int max = gridView1.DataRowCount;
		int start = gridView1.FocusedRowHandle + 1;
		// Searches case-insensitively from the row after the focus and wraps around. With 5 rows
		// and focus on 3, it checks 4,0,1,2,3. With no rows, the loop does not run.
		for (int i = 0; i < max; i++)
		{
			int index = (start + i) % max;
			OPCItem item = gridView1.GetRow(index) as OPCItem;
			if (item != null && item.ItemName.ToLower().IndexOf(sFind) >= 0)
			{
				gridView1.ClearSelection();
				gridView1.FocusedRowHandle = index;
				gridView1.ShowEditor();
				break;
			}
		}
	}
	/// <summary>
	/// While the search box has focus, Enter runs Find instead of Add.
	/// </summary>
	private void tbFind_Enter(object sender, System.EventArgs e)
	{
		AcceptButton = btFind;
	}

	private void tbFind_Leave(object sender, System.EventArgs e)
	{
		AcceptButton = btAdd;
	}
	#endregion
}
