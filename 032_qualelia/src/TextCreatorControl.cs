/*
 * Edits an ordered list of text fields in a grid and shows a read-only preview of their joined
 * current values, with the focused field's span highlighted. SetParentData loads timing options
 * and the field list from a DataContainerClient into the controls and a new configuration, and
 * GetParentData writes the timing options back. GetSignalUsage builds one diagnosis request per
 * argument field and stores each field's request index, which SetSignalValues later uses to map
 * the returned values back. Grid edits, moves and deletes rebuild the preview through UpdateValue,
 * and edits and deletes also raise TextCreatorChanged. Copy and paste exchange tab-separated rows
 * with the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia;
using qualelia.Client.IoManager.TextCreator;
using qualelia.Controls;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View;
using qualelia.View.Utility;
using cytaRio.Shared.Gui.Controls.Tree;
using ConfigType = qualelia.IoConfiguration.CIoConfig;
using System.Threading;
using Profiler = qualelia.Utility.Profiler;
using CSignalTreeEx = cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx;

internal class TextCreatorControl : UserControl, cytaRio.Shared.ICopyPasteHandler
{
	private Panel cntrlPropPanel;
	private Panel cntrlTechnoPnl;
	private GridColumn colSourceText;
	private GridColumn colFormat;
	private GridColumn colLength;
	private Label labelDescription;
	private GridControl fieldsGrid;
	private GridView fieldsView;
	private Button btFieldDown;
	private Button btFieldUp;
	private Button btFieldDelete;
	private ComboBox cbDummy;
	private Label lbInputSignals;
	private RadioButton rbDatametPerDataset;
	private RadioButton rbAllDGMAChange;
	private IContainer components;
	private CustomComboModule cmbxCustomDummy;
	private Label lbDeadtime;
	private NumericUpDown spDeadtime;
	private SplitContainer splitContainer1;
	private RepositoryItemSpinEdit repositoryItemSpinEdit2;

    private RepositoryItemImageComboBox repositoryItemImageComboBox1;
    private TextPreviewControl txtTemp;
    private SignalRepositoryItem _sourceEditor;
    private FormatStringEditor _formatEditor;

	/// <summary>
	/// The designer fields must exist before the custom editors are attached. Each editor is added
	/// to the grid's repository items before it is assigned as a column editor, and _dataSource is
	/// created last so the grid binds to an empty list.
	/// </summary>
	public TextCreatorControl()
	{
		InitializeComponent();
        txtTemp = new TextPreviewControl();
        txtTemp.Dock = DockStyle.Fill;
        txtTemp.Interactive = false;
        this.cntrlTechnoPnl.Controls.Add( txtTemp);// this.cntrlTechnoPnl has Content Panel Border Style assigned by Designer, but it works fine with txtTemp then

        _sourceEditor = new SignalRepositoryItem();
        _sourceEditor.Image = SignalTreeImageList.List.Images[45];
        _sourceEditor.AlternateImage = SignalTreeImageList.List.Images[46];
        _sourceEditor.SignalTree = new CSignalTreeEx();
        _sourceEditor.SignalTree.Filter = SignalTreeFilter.AnalogAndText;
        _sourceEditor.EmptyValue = "";
        ((DevExpress.XtraEditors.Container.EditorContainer)this.fieldsGrid).RepositoryItems.Add(_sourceEditor);
        this.colSourceText.ColumnEdit = _sourceEditor;

        _formatEditor = new FormatStringEditor(fieldsView);
        ((DevExpress.XtraEditors.Container.EditorContainer)this.fieldsGrid).RepositoryItems.Add(_formatEditor.RepositoryItem);
        this.colFormat.ColumnEdit = _formatEditor.RepositoryItem;

        // Wraps the designer combo cbDummy so it offers only digital signals; its Config is set
        // later in SetParentData.
        cmbxCustomDummy = CustomComboModule.Create(cbDummy, SignalTreeFilter.OnlyDigital, true, null, 0x35);

        _dataSource = new TextCreatorData();

        fieldsGrid.DataSource = _dataSource;
	}

	// Clean up any resources being used.
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null)) components.Dispose();

		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TextCreatorControl));
		this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
		cntrlPropPanel = new System.Windows.Forms.Panel();
		lbDeadtime = new System.Windows.Forms.Label();
		spDeadtime = new System.Windows.Forms.NumericUpDown();
		cbDummy = new System.Windows.Forms.ComboBox();
		lbInputSignals = new System.Windows.Forms.Label();
		rbDatametPerDataset = new System.Windows.Forms.RadioButton();
		rbAllDGMAChange = new System.Windows.Forms.RadioButton();
		btFieldDelete = new System.Windows.Forms.Button();
		btFieldDown = new System.Windows.Forms.Button();
		btFieldUp = new System.Windows.Forms.Button();
		fieldsGrid = new DevExpress.XtraGrid.GridControl();
		fieldsView = new DevExpress.XtraGrid.Views.Grid.GridView();
		colSourceText = new DevExpress.XtraGrid.Columns.GridColumn();
		colFormat = new DevExpress.XtraGrid.Columns.GridColumn();
		colLength = new DevExpress.XtraGrid.Columns.GridColumn();
		this.repositoryItemImageComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
		cntrlTechnoPnl = new System.Windows.Forms.Panel();
		labelDescription = new System.Windows.Forms.Label();
		this.splitContainer1 = new System.Windows.Forms.SplitContainer();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
		cntrlPropPanel.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.spDeadtime)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.fieldsGrid)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.fieldsView)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
		this.splitContainer1.Panel1.SuspendLayout();
		this.splitContainer1.Panel2.SuspendLayout();
		this.splitContainer1.SuspendLayout();
		this.SuspendLayout();
		// 
		// repositoryItemSpinEdit2
		// 
		resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
		this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
		this.repositoryItemSpinEdit2.IsFloatValue = false;
		this.repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
		this.repositoryItemSpinEdit2.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
		this.repositoryItemSpinEdit2.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
		this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
		// 
		// cntrlPropPanel
		// 
		cntrlPropPanel.Controls.Add(lbDeadtime);
		cntrlPropPanel.Controls.Add(spDeadtime);
		cntrlPropPanel.Controls.Add(cbDummy);
		cntrlPropPanel.Controls.Add(lbInputSignals);
		cntrlPropPanel.Controls.Add(rbDatametPerDataset);
		cntrlPropPanel.Controls.Add(rbAllDGMAChange);
		cntrlPropPanel.Controls.Add(btFieldDelete);
		cntrlPropPanel.Controls.Add(btFieldDown);
		cntrlPropPanel.Controls.Add(btFieldUp);
		cntrlPropPanel.Controls.Add(fieldsGrid);
		resources.ApplyResources(cntrlPropPanel, "pnlProperties");
		cntrlPropPanel.Name = "pnlProperties";
		// 
		// lbDeadtime
		// 
		resources.ApplyResources(lbDeadtime, "label5");
		lbDeadtime.Name = "label5";
		// 
		// spDeadtime
		// 
		resources.ApplyResources(spDeadtime, "spDeadtime");
		spDeadtime.Maximum = new decimal(new int[] {
            3600000,
            0,
            0,
            0});
		spDeadtime.Name = "spDeadtime";
		spDeadtime.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
		// 
		// cbDummy
		// 
		resources.ApplyResources(cbDummy, "cbDummy");
		cbDummy.FormattingEnabled = true;
		cbDummy.Name = "cbDummy";
		// 
		// lbInputSignals
		// 
		resources.ApplyResources(lbInputSignals, "label2");
		lbInputSignals.Name = "label2";
		// 
		// rbDatametPerDataset
		// 
		resources.ApplyResources(rbDatametPerDataset, "rbSignal");
		rbDatametPerDataset.Name = "rbSignal";
		rbDatametPerDataset.TabStop = true;
		rbDatametPerDataset.UseVisualStyleBackColor = true;
		// 
		// rbAllDGMAChange
		// 
		resources.ApplyResources(rbAllDGMAChange, "rbAllChange");
		rbAllDGMAChange.Name = "rbAllChange";
		rbAllDGMAChange.TabStop = true;
		rbAllDGMAChange.UseVisualStyleBackColor = true;
		// 
		// btFieldDelete
		// 
		resources.ApplyResources(btFieldDelete, "btDelete");
		btFieldDelete.Name = "btDelete";
		btFieldDelete.Click += new System.EventHandler(this.OnDeleteField);
		// 
		// btFieldDown
		// 
		resources.ApplyResources(btFieldDown, "btDown");
		btFieldDown.Name = "btDown";
		btFieldDown.Click += new System.EventHandler(this.OnFieldDown);
		// 
		// btFieldUp
		// 
		resources.ApplyResources(btFieldUp, "btUp");
		btFieldUp.Name = "btUp";
		btFieldUp.Click += new System.EventHandler(this.OnFieldUp);
		// 
		// fieldsGrid
		// 
		resources.ApplyResources(fieldsGrid, "fieldsGrid");
		fieldsGrid.MainView = fieldsView;
		fieldsGrid.Name = "fieldsGrid";
		this.fieldsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageComboBox1});
		this.fieldsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.fieldsView});
		// 
		// fieldsView
		// 
		this.fieldsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            colSourceText,
            colFormat,
            colLength});
		this.fieldsView.GridControl = fieldsGrid;
		this.fieldsView.Name = "fieldsView";
		this.fieldsView.OptionsBehavior.AutoUpdateTotalSummary = false;
		this.fieldsView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
		this.fieldsView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.fieldsView.OptionsCustomization.AllowColumnMoving = false;
		this.fieldsView.OptionsCustomization.AllowFilter = false;
		this.fieldsView.OptionsCustomization.AllowQuickHideColumns = false;
		this.fieldsView.OptionsCustomization.AllowSort = false;
		this.fieldsView.OptionsDetail.EnableMasterViewMode = false;
		this.fieldsView.OptionsMenu.EnableColumnMenu = false;
		this.fieldsView.OptionsMenu.EnableFooterMenu = false;
		this.fieldsView.OptionsMenu.EnableGroupPanelMenu = false;
		this.fieldsView.OptionsNavigation.AutoMoveRowFocus = false;
		this.fieldsView.OptionsNavigation.EnterMoveNextColumn = true;
		this.fieldsView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
		this.fieldsView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.fieldsView.OptionsView.ShowGroupPanel = false;
		this.fieldsView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.fieldsView_FocusedRowChanged);
		this.fieldsView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.fieldsView_CellValueChanged);
		this.fieldsView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.fieldsView_ShowingEditor);
		this.fieldsView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.fieldsView_MouseDown);
		// 
		// colSourceText
		// 
		resources.ApplyResources(colSourceText, "colSource");
		colSourceText.FieldName = "Source";
		colSourceText.Name = "colSource";
		colSourceText.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		// 
		// colFormat
		// 
		resources.ApplyResources(colFormat, "colFormat");
		colFormat.FieldName = "FormatString";
		colFormat.Name = "colFormat";
		colFormat.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		// 
		// colLength
		// 
		resources.ApplyResources(colLength, "colLength");
		colLength.ColumnEdit = this.repositoryItemSpinEdit2;
		colLength.FieldName = "Length";
		colLength.Name = "colLength";
		colLength.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		// 
		// repositoryItemImageComboBox1
		// 
		resources.ApplyResources(this.repositoryItemImageComboBox1, "repositoryItemImageComboBox1");
		this.repositoryItemImageComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemImageComboBox1.Buttons"))))});
		this.repositoryItemImageComboBox1.Name = "repositoryItemImageComboBox1";
		// 
		// cntrlTechnoPnl
		// 
		resources.ApplyResources(cntrlTechnoPnl, "pnlTechno");
		cntrlTechnoPnl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		cntrlTechnoPnl.Name = "pnlTechno";
		// 
		// labelDescription
		// 
		resources.ApplyResources(labelDescription, "label3");
		labelDescription.ForeColor = System.Drawing.Color.Black;
		labelDescription.Name = "label3";
		// 
		// splitContainer1
		// 
		resources.ApplyResources(this.splitContainer1, "splitContainer1");
		this.splitContainer1.Name = "splitContainer1";
		this.splitContainer1.Panel1.Controls.Add(cntrlPropPanel);
		// 
		// splitContainer1.Panel2
		// 
		this.splitContainer1.Panel2.Controls.Add(labelDescription);
		this.splitContainer1.Panel2.Controls.Add(cntrlTechnoPnl);
		// 
		// TextCreatorControl
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.splitContainer1);
		this.Name = "TextCreatorControl";
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
		cntrlPropPanel.ResumeLayout(false);
		cntrlPropPanel.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.spDeadtime)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.fieldsGrid)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.fieldsView)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageComboBox1)).EndInit();
		this.splitContainer1.Panel1.ResumeLayout(false);
		this.splitContainer1.Panel2.ResumeLayout(false);
		this.splitContainer1.Panel2.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
		this.splitContainer1.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion
	
	#region Protected data

	/// <summary>
	/// Field list bound to the grid; grid row handles are passed straight to MoveUp, MoveDown and
	/// RemoveAt as list positions.
	/// </summary>
	protected TextCreatorData _dataSource;

	// object return to parent
	protected ConfigType _config;
	protected DataContainerClient _parentData;

	#endregion

	/// <summary>
	/// The configuration is created first because both the combo and the signal tree need it.
	/// ValueChanged is detached while SignalId is set, so loading does not run OnDGMACombo and
	/// overwrite the radio buttons just taken from _TimePerDataset.
	/// </summary>
	public void SetParentData(DataContainerClient parentData)
	{
		_parentData = parentData;
		
		_config = parentData._cfg.CreateConfiguration();
		cmbxCustomDummy.Config = _config;
        _sourceEditor.SignalTree.Config = _config;

		rbAllDGMAChange.Checked = parentData._TimePerDataset;
		rbDatametPerDataset.Checked = !rbAllDGMAChange.Checked;
		
		cmbxCustomDummy.ValueChanged -= OnDGMACombo;
		cmbxCustomDummy.SignalId = parentData._DGMAChange;
		cmbxCustomDummy.ValueChanged += OnDGMACombo;

		NumericUpDownHelper.SetIntValue(spDeadtime, parentData._TimeOut);
		
		_dataSource.SetCreatorData(parentData._CreatorData, _config);
	}

	/// <summary>
	/// Does nothing before SetParentData. Only the radio choice, combo signal and timeout are
	/// written back here; the field list is not touched.
	/// </summary>
	public void GetParentData()
	{
		if (_parentData == null ) return;
		_parentData._TimePerDataset = rbAllDGMAChange.Checked;
		_parentData._DGMAChange = cmbxCustomDummy.SignalId;
		_parentData._TimeOut = NumericUpDownHelper.GetIntValue(spDeadtime);
	}

	/// <summary>
	/// delay is always set to 500. Example: if requestInfos already holds 2 entries and the fields
	/// are Argument, non-argument, Argument, their DiagIndex values become 2, -1 and 3. If the
	/// provider is not an IDiagnoseProvider3, the result is null, and SetSignalValues then clears
	/// every argument field's value.
	/// </summary>
	public void GetSignalUsage(IDiagnoseProvider provider, List<DiagnoseRequest> requestInfos, ref int delay)
	{
		delay = 500;
		foreach (CreatorField fld in _dataSource)
		{
			if (fld.Type == CreatorFieldType.Argument)
			{
				fld.DiagIndex = requestInfos.Count;
                DiagnoseRequest request = new DiagnoseRequest();
                request.RequestType = fld.IsText ? DiagnoseRequestType.GetCurrentValue : DiagnoseRequestType.GetCurrentNumValue;
				request.Extra = fld.Source.Id;
				requestInfos.Add(request);
			}
			else 
			{
				fld.DiagIndex = -1;
			}
		}

		if (requestInfos.Count > 0)
		{
			IDiagnoseProvider3 provider2 = provider as IDiagnoseProvider3;
			object returnValue = provider2?.DoCommandEx(DiagCommandType.GetCurrentValues, requestInfos);
			SetSignalValues( returnValue as object[]);
		}
	}

	/// <summary>
	/// Fields with DiagIndex -1 keep their value. An argument field gets null when the array is
	/// null, its index is out of range, or its entry is null. Text fields take the entry as a
	/// string, so a non-string entry gives null. Numeric fields accept only a double that is not
	/// NaN, formatted with the field's own format.
	/// </summary>
	public void SetSignalValues(object[] info)
	{
		foreach (CreatorField fld in _dataSource)
		{
			if (fld.DiagIndex >= 0)
			{
                if (info == null || fld.DiagIndex >= info.Length || info[fld.DiagIndex] == null)
                    fld.SetCurrentValue(null);
                else if (fld.IsText)
                {
                    fld.SetCurrentValue(info[fld.DiagIndex] as string);
                }
                else if (info[fld.DiagIndex] is double)
                {
                    double d = (double)info[fld.DiagIndex];
                    if (double.IsNaN(d))
                        fld.SetCurrentValue(null);
                    else
                    {
                        fld.SetCurrentValue(fld.Field.Format.Format(d));
                    }
                }
                else
                {
                    fld.SetCurrentValue(null);
                }
			}
		}
		UpdateValue();
	}

	/// <summary>
	/// The splitter position is kept as a percentage of the height so it fits a different size.
	/// Example: distance 150 at height 600 stores 25; re-attached at height 800 it becomes 200. The
	/// zero-height guard avoids dividing by zero.
	/// </summary>
	protected override void OnParentChanged(EventArgs e)
	{
		base.OnParentChanged(e);

		if (splitContainer1.Height == 0)
			return;

		// store / retrieve splitter distance
		double percentageDistance = 100.0 * splitContainer1.SplitterDistance / splitContainer1.Height;

		// Being attached to a parent restores the stored ratio, and being detached (Parent null)
		// saves it.
		if (Parent != null)
		{
			// retrieve
			percentageDistance = Profiler.ReadProfileDouble("TextCreator", "SplitterRelativeDistance", percentageDistance);
			splitContainer1.SplitterDistance = (int)Math.Round(percentageDistance * splitContainer1.Height/100.0);
		}
		else
		{
			// store
			Profiler.WriteProfileDouble("TextCreator", "SplitterRelativeDistance", percentageDistance);
		}
	}

	#region Events Handlers

	/// <summary>
	/// Any assigned signal selects rbDatametPerDataset; SignalId.Unassigned selects
	/// rbAllDGMAChange.
	/// </summary>
	private void OnDGMACombo(object sender, qualelia.View.Utility.CustomCombo.EventArgsValueChanged e)
	{
		rbDatametPerDataset.Checked = cmbxCustomDummy.SignalId != SignalId.Unassigned;
		rbAllDGMAChange.Checked = !rbDatametPerDataset.Checked;
	}

	/// <summary>
	/// int.MinValue means no focused row. Example with 3 data rows: row 0 enables only Down, row 2
	/// enables only Up, and row 1 enables both. With a single row, both stay off because 0 &lt; 0
	/// is false.
	/// </summary>
	private void SetMoveButtons(int selectedRow)
	{
		if (selectedRow == int.MinValue || fieldsView.IsNewItemRow(selectedRow))
		{
			btFieldUp.Enabled = false;
			btFieldDown.Enabled = false;
			btFieldDelete.Enabled = false;
		}
        else
        {
            btFieldDelete.Enabled = true;
            if (selectedRow == 0)
            {
                btFieldUp.Enabled = false;
                btFieldDown.Enabled = selectedRow < (fieldsView.DataRowCount - 1);
            }
            else if (selectedRow == fieldsView.DataRowCount - 1)
            {
                btFieldUp.Enabled = true;
                btFieldDown.Enabled = false;
            }
            else
            {
                btFieldUp.Enabled = true;
                btFieldDown.Enabled = true;
            }
        }
	}

	private void OnFieldUp(object sender, EventArgs e)
	{
		if( fieldsView.GetRow( fieldsView.FocusedRowHandle ) == null)
			return;

		// Commits any open cell edit to the row before it changes position.
		fieldsView.CloseEditor();

		// Focus and buttons follow the field only when MoveUp reports a move. The preview is
		// rebuilt, but TextCreatorChanged is not raised here.
		if( _dataSource.MoveUp( fieldsView.FocusedRowHandle))
		{
			fieldsView.LayoutChanged();
            fieldsView.FocusedRowHandle = fieldsView.FocusedRowHandle - 1;
            SetMoveButtons(fieldsView.FocusedRowHandle);
            UpdateValue();
		}
	}

	private void OnFieldDown(object sender, EventArgs e)
	{
		if( fieldsView.GetRow( fieldsView.FocusedRowHandle) == null)
			return;

		fieldsView.CloseEditor();

		// Mirrors OnFieldUp: focus follows the field one row down, and the preview is refreshed
		// without raising TextCreatorChanged.
		if( _dataSource.MoveDown( fieldsView.FocusedRowHandle))
		{
			fieldsView.LayoutChanged();
			fieldsView.FocusedRowHandle = fieldsView.FocusedRowHandle + 1;
			SetMoveButtons( fieldsView.FocusedRowHandle);
			UpdateValue();
		}
	}

	private void OnDeleteField(object sender, EventArgs e)
	{
		if( fieldsView.GetRow( fieldsView.FocusedRowHandle) == null)
			return;

		fieldsView.CloseEditor();

		// After removal the same handle points at the row that took its place, so the buttons are
		// re-evaluated for it.
		_dataSource.RemoveAt( fieldsView.FocusedRowHandle);
		SetMoveButtons( fieldsView.FocusedRowHandle);

		RaiseTextCreatorChanged();
	}

	private void fieldsView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
	{
		SetMoveButtons(e.FocusedRowHandle);

		UpdateSelectionInTextSignal();
	}

	public string PreviewText
	{
		get { return txtTemp.Text; }
	}

	/// <summary>
	/// Joins CurrentValue of every field in list order; a null value adds nothing.
	/// </summary>
	private void UpdateValue()
	{
		StringBuilder sb = new StringBuilder();
		foreach (CreatorField field in _dataSource)
		{
			sb.Append( field.CurrentValue);
		}
		txtTemp.Text = sb.ToString();
		UpdateSelectionInTextSignal();
	}

	/// <summary>
	/// The highlight start is the sum of the Length values of the fields before the focused one,
	/// and the end is inclusive. Example: lengths 4, 3 and 5 with the third field focused give
	/// SetSelection(7, 11).
	/// </summary>
	private void UpdateSelectionInTextSignal()
	{
		CreatorField field = fieldsView.GetRow(fieldsView.FocusedRowHandle) as CreatorField;
		if (field == null)
		{
			txtTemp.SetSelection(-1, -1);
			return;
		}

		int pos = 0;
		foreach (CreatorField itField in _dataSource)
		{
			if (itField == field)
				break;
			pos += itField.Length;
		}
		txtTemp.SetSelection(pos, pos+field.Length-1);
	}

	/// <summary>
	/// A new source or format can change a field's width, so Length is recomputed and written into
	/// its cell. That write re-enters this handler for colLength, which skips the recompute and
	/// only raises the change.
	/// </summary>
	private void fieldsView_CellValueChanged(object sender, CellValueChangedEventArgs e)
	{
		CreatorField field = fieldsView.GetRow(e.RowHandle) as CreatorField;
		if (field == null)
			return;
		if (e.Column == colSourceText || e.Column == colFormat)
		{
			field.UpdateLength();
			fieldsView.SetRowCellValue( e.RowHandle, colLength, field.Length);
        }
		RaiseTextCreatorChanged();
	}

	/// <summary>
	/// The format cell is blocked for text fields, because SetSignalValues applies a field's format
	/// only to numeric values.
	/// </summary>
	private void fieldsView_ShowingEditor(object sender, CancelEventArgs e)
	{
		SetMoveButtons( fieldsView.FocusedRowHandle);
		CreatorField field = fieldsView.GetRow(fieldsView.FocusedRowHandle) as CreatorField;
		if (field == null)
			return;
		if (fieldsView.FocusedColumn == colFormat)
		{
			_formatEditor.Enabled = !field.IsText;
			e.Cancel = field.IsText;
		}
	}

    private void fieldsView_MouseDown(object sender, MouseEventArgs e)
    {
        GridView view = sender as GridView;
        if (view == null)
            return;

        // A click on the empty area below the rows commits the open editor and the current row,
        // for example a half-filled new item row.
        GridHitInfo info = view.CalcHitInfo(e.X, e.Y);
        if ( info.HitTest == GridHitTest.EmptyRow)
        {
            view.CloseEditor();
            view.UpdateCurrentRow();
        }
    }

	#endregion
	#region events

	/// <summary>
	/// Holds the delegate chain for TextCreatorChanged. add and remove update it without a lock:
	/// each reads the chain, builds a new one, and swaps it in with CompareExchange only if no
	/// other change has happened in between, otherwise it retries.
	/// </summary>
	private System.EventHandler m_eventHandlers;
	public event System.EventHandler TextCreatorChanged
	{
		add
		{
			System.EventHandler handler;
			System.EventHandler currentHandlers = m_eventHandlers;
			do
			{
				handler = currentHandlers;
				System.EventHandler combinedHandlers = (System.EventHandler) System.Delegate.Combine( handler, value);
				currentHandlers = System.Threading.Interlocked.CompareExchange( ref m_eventHandlers, combinedHandlers, handler);
			}
			while (currentHandlers != handler);
		}
		remove
		{
			System.EventHandler handler;
			System.EventHandler currentHandlers = m_eventHandlers;
			do
			{
				handler = currentHandlers;
				System.EventHandler removedHandlers = (System.EventHandler) System.Delegate.Remove( handler, value);
				currentHandlers = System.Threading.Interlocked.CompareExchange( ref m_eventHandlers, removedHandlers, handler);
			}
			while (currentHandlers != handler);
		}
	}

	/// <summary>
	/// The preview is rebuilt first, so subscribers reading PreviewText see the new text.
	/// </summary>
	private void RaiseTextCreatorChanged()
	{
		UpdateValue();
		if (m_eventHandlers != null)
			m_eventHandlers( this, EventArgs.Empty);
	}
    #endregion

    #region ICopyPasteHandler Members

    /// <summary>
    /// Copy and paste act only while the grid or its view has focus; otherwise they do nothing.
    /// </summary>
    private GridView GetControlOrViewWithFocus()
    {
        if (fieldsGrid.Focused || fieldsView.IsFocusedView)
            return fieldsView;

        return null;
    }

    public bool CanCopy()
    {
        return GetControlOrViewWithFocus() != null;
    }

    public bool CanPaste()
    {
        GridView grid = GetControlOrViewWithFocus();
        if (grid == null)
            return false;

        // Reading the clipboard can throw, for example when another process holds it; any
        // exception counts as nothing to paste.
        try
        {
            IDataObject iData = Clipboard.GetDataObject();
            if (iData != null)
            {
                return (iData.GetDataPresent(DataFormats.Text));
            }
        }
        catch (Exception)
        {
            //do nothing, just dont paste
        }
        return false;
    }

    public void Copy()
    {
        GridView view = GetControlOrViewWithFocus();
        if (view == null)
            return;
        view.CloseEditor();

        List<GridColumn> columns = new List<GridColumn>();
        // GetVisibleColumn returns null for indexes past the visible columns, so hidden columns
        // are left out.
        for (int i = 0; i < view.Columns.Count; i++)
        {
            GridColumn column = view.GetVisibleColumn(i);
            if (column != null)
                columns.Add(column);
        }

        GridColumn[] visibleColumns = columns.ToArray();

        StringBuilder sb = new StringBuilder();

        // Each data row except the new item row becomes one line of tab-separated cell texts
        // ending in CRLF; for example, cells abc, x and 4 give abc\tx\t4\r\n.
        for (int r = 0; r < view.DataRowCount; r++)
        {
            if (!view.IsNewItemRow(r))
            {
                for (int i = 0; i < visibleColumns.Length; i++)
                {
                    object val = view.GetRowCellValue(r, visibleColumns[i]);
                    if (i != 0)
                        sb.Append("\t" + Convert.ToString(val));
                    else
                        sb.Append(Convert.ToString(val));
                }
                sb.Append("\r\n");
            }
        }

        // Passing true keeps the text on the clipboard after the application exits.
        Clipboard.SetDataObject(new DataObject(sb.ToString()), true);
    }

    public void Paste()
    {
        GridView view = GetControlOrViewWithFocus();
        if (view == null)
            return;

        IDataObject iData = Clipboard.GetDataObject();
        if (iData == null)
            return;

        if (iData.GetDataPresent(DataFormats.Text) == false)
            return;

        StringReader reader = new StringReader(iData.GetData(DataFormats.Text) as string);
        // With no focused row, pasting starts at the first row.
        if (view.FocusedRowHandle == GridControl.InvalidRowHandle)
            view.MoveFirst();
        
        int r = view.FocusedRowHandle;
        int firstColumn = 0;
        if (view.FocusedColumn != null)
            firstColumn = view.FocusedColumn.VisibleIndex;    // VisibleIndex => same type as index 
        
        // Clipboard concent may have less columns than there is space in the grid so col selection is bigger then the size needed
        List<GridColumn> columns = new List<GridColumn>();
        // Target columns start at the focused column and run right through the visible columns, so
        // pasted words fill cells from the focus onward.
        for (int i = 0; i < view.Columns.Count; i++)
        {
            GridColumn column = view.GetVisibleColumn(firstColumn + i);
            if (column != null)
                columns.Add(column);
        }
        if (columns.Count == 0)
            return;

        GridColumn[] visibleColumns = columns.ToArray();

        bool added = false;
        string line = reader.ReadLine();
        // An empty line ends the paste. Example: "a\tb\r\n\r\nc" pastes only the first line.
        while (line != null && line.Length > 0)
        {
            // Reaching the new item row appends a row, so pasted text can extend the list.
            if (view.IsNewItemRow(r))
            {
                view.AddNewRow();
                added = true;
            }

            string[] words = line.Split('\t');
            for (int i = 0; i < words.Length; i++)
            {
                // Words beyond the last target column are dropped.
                if (i >= visibleColumns.Length)
                    break;
                try
                {
                    // The first cell that rejects its word stops the whole paste; cells and rows
                    // already set stay as they are.
                    view.SetRowCellValue(r, visibleColumns[i], words[i]);
                }
                catch (Exception)
                {
                    //do nothing, just dont paste all
                    return;
                }
            }

            view.MoveNext();
            r = view.FocusedRowHandle;
            // Stops when focus cannot move to a valid row.
            if (r == GridControl.InvalidRowHandle)
                break;
            line = reader.ReadLine();
        }

        // Moves focus back and forward once when rows were appended.
        if (added)
        {
            view.MovePrev();
            view.MoveNext();
        }
    }

    #endregion
}
