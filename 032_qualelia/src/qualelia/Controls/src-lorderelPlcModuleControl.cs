/*
 * Provides the module page for a PLC of the type given at construction. PLC-5 and SLC-500 are the
 * types the code names; for SLC-500 the link text is rewritten. It adds a Diagnostics tab and
 * colors each grid's Address cells by operand validity and type. One operand edit form is shared
 * by two routes. The link label opens it modelessly, and it then follows the focused grid row;
 * SetOperand writes its operand back into a row and advances to the next one. The grid's ellipsis
 * button, through MyBtnEdit, closes any modeless instance and reopens it as a modal dialog.
 * SetOperand raises m_bPreventAnalogUpdates while it moves focus, so ModuleSelected does not feed
 * intermediate rows back into the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Controls
{
	/// <summary>
	/// Summary description for Plc5ModuleControl.
	/// </summary>
	class Plc5ModuleControl : PlcModuleControl
	{
		#region members
	    /// <summary>
	    /// Container created in InitializeComponent and disposed in Dispose.
	    /// </summary>
	    private IContainer components;
		private ControlPanel addPanel;		
		protected LinkLabel linkEdit;
	    protected DiagnosePanel diagnosePanel;
	    /// <summary>
	    /// Stays null until SetVisibleTabs first runs; UpdateDigitalValues and StartDiagnose read
	    /// its Selected flag, so they expect that call to have happened.
	    /// </summary>
	    private TabPage diagnoseTab;
        /// <summary>
        /// Fixed at construction and passed to every OperandPlc5 and to the edit form, so addresses
        /// are parsed for this PLC type.
        /// </summary>
        IoConfiguration.ABEthPlcType eType;

		// editor form
		private OperandEditForm operandEditForm;

		// flag to supress updates
		private bool m_bPreventAnalogUpdates;

		// data type of digital operands
		private const qualelia.DataType DigitalDataType = default(qualelia.DataType);
		#endregion
		
		#region construction & destruction
		public Plc5ModuleControl(IoConfiguration.ABEthPlcType type)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

		    // Stored after InitializeComponent, which does not use it.
		    eType = type;

			// customize behaviour of data grids
			//	- show data type in red/orange
			InitDataGrids();

			// Focus changes in both grids go to ModuleSelected, which keeps a visible edit form in
			// step with the selected signal.
			this.analogView.AllowDrop = true;
            this.analogView.gridView.FocusedRowChanged += this.ModuleSelected;
            this.digitalView.AllowDrop = true;
            this.digitalView.gridView.FocusedRowChanged += this.ModuleSelected;

			// create diagnose panel
			diagnosePanel = new DiagnosePanel();
			diagnosePanel.Dock = DockStyle.Fill;

			// set init value for page control
			this.modTab.SelectedIndex = 0;

			// select new tab if current tab switched
			modTab.SelectionChanged += this.OnSelectTabPage;

            // The text is rewritten before LinkArea is set, because the replacement changes the
            // text's length and the link must cover the whole new text.
            if (eType == IoConfiguration.ABEthPlcType.SLC_500)
            {
                // change PLC-5 to SLC-500 in the text of the link label
                linkEdit.Text = linkEdit.Text.Replace("PLC-5", "SLC-500");
            }
            linkEdit.LinkArea = new LinkArea(0, linkEdit.Text.Length);

            this.AutoScaleMode = AutoScaleMode.None;
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
		    if (disposing && components != null)
		    {
		        components.Dispose();
		    }
		    base.Dispose( disposing );
		}
		#endregion construction & destruction

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (Plc5ModuleControl));
		    this.addPanel = new ControlPanel();
		    this.linkEdit = new LinkLabel();
		    this.modTab.SuspendLayout();
		    this.moduleTab.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize) (this.pictureBox)).BeginInit();
		    this.analogTab.SuspendLayout();
		    this.digitalTab.SuspendLayout();
		    this.addPanel.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // modTab
		    // 
		    resources.ApplyResources(this.modTab, "tabControl1");
		    this.modTab.Controls.SetChildIndex(this.moduleTab, 0);
		    // 
		    // moduleTab
		    // 
		    this.moduleTab.Controls.Add(this.addPanel);
		    resources.ApplyResources(this.moduleTab, "modTab");
		    this.moduleTab.Controls.SetChildIndex(this.pictureBox, 0);
		    this.moduleTab.Controls.SetChildIndex(this.addPanel, 0);
		    this.moduleTab.Controls.SetChildIndex(this.propGrid, 0);
		    // 
		    // propGrid
		    // 
		    resources.ApplyResources(this.propGrid, "propGrid");
		    // 
		    // pictureBox
		    // 
		    resources.ApplyResources(this.pictureBox, "pictureBox1");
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
		    this.addPanel.PanelColor = SystemColors.ControlDark;
		    this.addPanel.Controls.Add(this.linkEdit);
		    this.addPanel.Name = "addPanel";
		    // 
		    // linkEdit
		    // 
		    resources.ApplyResources(this.linkEdit, "linkEditOperands");
		    this.linkEdit.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
		    this.linkEdit.Name = "linkEditOperands";
		    this.linkEdit.TabStop = true;
		    this.linkEdit.Click += new System.EventHandler(this.HandleSelectOperandClick);
		    // 
		    // this
		    // 
		    resources.ApplyResources(this, "$this");
		    this.Name = "Plc5ModuleControl";
		    this.modTab.ResumeLayout(false);
		    this.moduleTab.ResumeLayout(false);
		    this.moduleTab.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize) (this.pictureBox)).EndInit();
		    this.analogTab.ResumeLayout(false);
		    this.digitalTab.ResumeLayout(false);
		    this.addPanel.ResumeLayout(false);
		    this.addPanel.PerformLayout();
		    this.ResumeLayout(false);
		}
		#endregion

		#region public methods
        /// <summary>
        /// In read-only mode the link is disabled, so the edit form cannot be opened from here.
        /// </summary>
        protected override void UpdateModuleStyle()
        {
            base.UpdateModuleStyle();
            linkEdit.Enabled = !m_appData.IsReadOnly;
        }

        /// <summary>
        /// Keeps the Diagnostics tab last. If the base call has added tabs after it, it is removed
        /// and re-added at the end; for example, module, analog, diagnostics, digital becomes
        /// module, analog, digital, diagnostics.
        /// </summary>
        protected override void SetVisibleTabs(bool advanced)
        {
            base.SetVisibleTabs(advanced);

            if (diagnoseTab == null)
            {
                diagnoseTab = new TabPage(Common.Translate("Diagnostics"), diagnosePanel, modTab.ImageList, 56);
                modTab.TabPages.Add(diagnoseTab);
            }
            else if (modTab.TabPages.IndexOf(diagnoseTab) != modTab.TabPages.Count - 1)
            {
                modTab.TabPages.Remove(diagnoseTab);
                modTab.TabPages.Add(diagnoseTab);
            }
        }

		/// <summary>
		/// The edit form is only hidden, so the same instance is reused when the page is activated
		/// again.
		/// </summary>
		public override void OnDeactivate()
		{
            HideOperandEditForm();
			base.OnDeactivate();
		}

		/// <summary>
		/// The base call must run first, because the diagnose panel is handed m_appData, which that
		/// call sets.
		/// </summary>
		public override void SetData(object data, object context)
		{
			base.SetData(data, context);
            diagnosePanel.module = m_appData; 
		}

		public override void Diagnose(qualelia.IDiagnoseProvider diagnose)
		{
			StartDiagnose( diagnose );
		}

		// diagnose current PLC-5 module and read back digitals to update value
		public override void UpdateDigitalValues(string name, int rec, object[] digitals)
		{
			// Values read back are shown only while the Diagnostics tab is visible; otherwise they
			// are dropped.
			if (diagnoseTab.Selected)
			{
				diagnosePanel.RefreshData(name, rec, digitals);
			}
		}

        // to diagnose the current PLC-5 module
        protected void OnDiagnoseClick()
		{
            qualelia.IDiagnoseProvider diagnose = MainForm.Instance.GetDiagnosis(false);
			StartDiagnose( diagnose );
		}

		/// <summary>
		/// Returns without action for a null provider, missing module data or an offline device.
		/// When the Diagnostics tab is not selected, pending requests are cleared instead of
		/// starting new ones. Any exception is swallowed.
		/// </summary>
		protected void StartDiagnose(qualelia.IDiagnoseProvider diagnose)
		{
			if( null == diagnose || null == m_appData || m_appData.IsDeviceOffline() ) return;

            try
            {
                if (diagnoseTab.Selected)
                    diagnosePanel.StartDiagnose(diagnose);
                else
                    diagnose.ClearRequests();
            }
            catch(Exception ) {}
		}
		#endregion

		#region Private Methods:

		// set handler for coloring operands on mismatch
		private void InitDataGrids()
		{
			analogView.gridView.RowCellStyle += this.CheckOperand;
			digitalView.gridView.RowCellStyle += this.CheckOperand;
		}
		
		// color operand in red or orange on mismatch
		// regarding digital / analog
		private void CheckOperand(object sender, RowCellStyleEventArgs e)
		{
			// Only Address cells of unselected rows are recolored, so the selection highlight is
			// left alone. Red for an invalid operand takes precedence over orange for a
			// digital/analog mismatch, e.g. a digital signal whose operand has a non-default data
			// type.
			GridView view = sender as GridView;
			if (e.Column.FieldName == "Address" 
                && !view.IsRowSelected(e.RowHandle))
			{
				AdvAIProviderBase provider = view.GetRow(e.RowHandle) as AdvAIProviderBase;
				if (null != provider)
				{
					if (provider.Operand.IsInvalid())
					{
						// color address in red if operand is invalid
						e.Appearance.ForeColor = Color.Red;
						return;
					}
					// The provider is assumed to be a PLCProvider here, since its Digital flag is
					// read without a null check.
					PLCProvider plcProvider = provider as PLCProvider;
					qualelia.DataType dataType = provider.Operand.GetDataType();
					if (plcProvider.Digital && dataType != DigitalDataType
						|| !plcProvider.Digital && dataType == DigitalDataType)
					{
						// color address in orange if operand type doesn't match signal
						e.Appearance.ForeColor = Color.Orange;
					}
				}
			}
		}

        /// <summary>
        /// Acts only while the edit form is visible. A row with an address loads it into the form.
        /// An empty row gets the address of the row above advanced by one word file step; an empty
        /// first row, or an empty row above it, leaves the form's address unchanged.
        /// </summary>
        protected void ModuleSelected(object sender, FocusedRowChangedEventArgs e)
        {
            if (m_bPreventAnalogUpdates) return;

            GridView view = sender as GridView;
            if (view == null) return;

            AdvAIProviderBase provider = view.GetRow(e.FocusedRowHandle) as AdvAIProviderBase;
            if (provider == null) return;

            if (operandEditForm != null && operandEditForm.Visible)
            {
                if (provider.Address != "")
                {
                    operandEditForm.SetAddress(provider.Address);
                }
                else 
                {
                    int iUp = e.FocusedRowHandle - 1;
                    if (iUp >= 0)
                    {
                        AdvAIProviderBase providerUp = view.GetRow(iUp) as AdvAIProviderBase;
                        if (providerUp != null && providerUp.Address != "")
                        {
                            OperandPlc5 opsNew = new OperandPlc5(eType, providerUp.Address);
                            opsNew.IncWordFile(1);
                            operandEditForm.SetAddress(opsNew.ToString());
                        }
                    }
                }
                // Gives focus back to the form after the grid click.
                operandEditForm.Activate();
            }
        }		
		
		#endregion

        #region Event Handlers

        /// <summary>
        /// Any new selection calls OnDiagnoseClick, which starts diagnosis if the Diagnostics tab
        /// is now selected and clears pending requests otherwise.
        /// </summary>
        protected void OnSelectTabPage(TabControl sender, TabPage previous, TabPage selected)
		{
			if(null!=selected)	// if we switch to other page
			{
				OnDiagnoseClick();		// update digital signals
			}
		}
     #endregion

        /// <summary>
        /// On first use, places the form 10 pixels right of and below the parent form. It is made
        /// an owned form of the main window, and its Disposed event is hooked so the field is reset
        /// when the form goes away.
        /// </summary>
        public virtual OperandEditForm GetOperandEditForm()
        {
            if (operandEditForm == null)
            {
                operandEditForm = new OperandEditForm(this, eType);
                Point p = this.ParentForm.Location;
                p.Offset(10, 10);
                operandEditForm.Location = p;
                operandEditForm.Disposed += this.OperandEditForm_Disposed;
                MainForm.Instance.AddOwnedForm(operandEditForm);
            }
            return operandEditForm;
        }

        /// <summary>
        /// Unregisters the form from the main window, unhooks itself and clears the field, then
        /// returns activation to the main window.
        /// </summary>
        private void OperandEditForm_Disposed(object sender, EventArgs e)
        {
            if (null != operandEditForm)
            {
                MainForm form = MainForm.Instance;
                if (form != null) form.RemoveOwnedForm(operandEditForm);
                operandEditForm.Disposed -= this.OperandEditForm_Disposed;
                operandEditForm = null;
                if (form != null) form.Activate();
            }
        }

        private void HideOperandEditForm()
        {
            if (operandEditForm != null)
            {
                operandEditForm.Hide();
            }
        }

        // write the operand into the current row of the matching grid and move to the next row
        public virtual void SetOperand(OperandPlc5 operand)
        {
            // Raised before any tab or focus change. Every exit path below lowers it again.
            m_bPreventAnalogUpdates = true;
            GridView view = null;
            // The operand's data type picks the grid: the default type goes to the digital grid,
            // anything else to the analog grid.
            bool bDigital = operand.GetDataType() == DigitalDataType;
            bool bSwitched = false;
            if (bDigital)
            {
                if (!digitalTab.Selected)
                {
                    modTab.SelectedTab = digitalTab;
                    bSwitched = true;
                }
                view = digitalView.gridView;
            }
            else
            {
                if (!analogTab.Selected)
                {
                    modTab.SelectedTab = analogTab;
                    bSwitched = true;
                }
                view = analogView.gridView;
            }

            // Without a tab switch the focused row is written. After a switch, the first row with
            // an empty address is used instead.
            int iRow = view.FocusedRowHandle;
            if (bSwitched)
            {
                iRow = FindFreeRow(view);
                if (iRow < 0)
                {
                    m_bPreventAnalogUpdates = false;
                    MessageBox.Show(this.ParentForm, Common.Translate("NoMoreFreeSignals"), this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                view.FocusedRowHandle = iRow;
            }

            // If the target row does not hold a provider, nothing is written.
            if (!(view.GetRow(iRow) is AdvAIProviderBase))
            {
                m_bPreventAnalogUpdates = false;
                return;
            }

            // After writing, focus moves to the next row. Past the last row it moves to row 0 of
            // the other kind's tab if that tab is visible, else row 0 of the same grid. Example:
            // in a digital grid of 16 rows, writing row 15 gives iRow 16, which equals
            // DataRowCount, so the analog tab gets focus at row 0.
            view.SetRowCellValue(iRow, view.Columns["Address"], operand.ToString());
            iRow++;
            if (iRow == view.DataRowCount)
            {
                if (bDigital)
                {
                    if (analogTab.Visible)
                    {
                        view = analogView.gridView;
                        analogTab.Selected = true;
                    }
                }
                else if (digitalTab.Visible)
                {
                    view = digitalView.gridView;
                    digitalTab.Selected = true;
                }
                view.FocusedRowHandle = -1;
                iRow = 0;
            }
            // Lowered before the final focus move, so ModuleSelected runs for the new row and
            // loads its address or the next proposed one into the form.
            m_bPreventAnalogUpdates = false;
            view.FocusedRowHandle = iRow;
        }

        // first row without address, -1 if none
        private int FindFreeRow(GridView view)
        {
            GridColumn column = view.Columns["Address"];
            for (int iRow = 0; iRow < view.DataRowCount; iRow++)
            {
                object value = view.GetRowCellValue(iRow, column);
                if (value == null || value.ToString() == "")
                {
                    return iRow;
                }
            }
            return -1;
        }

        /// <summary>
        /// Focuses the first active analog signal without an address, or, if there is none, the
        /// first such digital signal. It then opens the form modelessly, proposing the next word
        /// file after the last addressed signal before it. Example: analog rows 0 and 1 addressed
        /// and row 2 empty gives iRow 2 and proposes row 1's operand incremented by one.
        /// </summary>
        private void HandleSelectOperandClick(object sender, EventArgs e)
        {
            int iRow = -1;
            bool bAnalog = true;
            // Empty fallback operand, used when there are no analog providers.
            OperandPlc5 opFirst = new OperandPlc5(eType, "");
            OperandPlc5 opLast = opFirst;
            AdvAIProviderBase[] list = m_appData.AnalogProviders(ProviderFilter.Active, true) as AdvAIProviderBase[];
            if (list.Length != 0)
            {
                opFirst = list[0].Operand;
                opLast = list[0].Operand;
                for (int i = 0; i < list.Length; i++)
                {
                    if (list[i].Address == "")
                    {
                        iRow = i;
                        break;
                    }
                    opLast = list[i].Operand;
                }
            }
            if (iRow < 0)
            {
                bAnalog = false;
                list = m_appData.DigitalProviders(ProviderFilter.Active, true) as AdvAIProviderBase[];
                if (list.Length != 0)
                {
                    opLast = list[0].Operand;
                    for (int i = 0; i < list.Length; i++)
                    {
                        if (list[i].Address == "")
                        {
                            iRow = i;
                            break;
                        }
                        opLast = list[i].Operand;
                    }
                }
            }

            // No empty address anywhere: row 0 of the analog grid, or of the digital grid if there
            // is no analog signal, is focused and the first analog operand is proposed unchanged.
            if (iRow < 0)
            {
                iRow = 0;
                bAnalog = m_appData.AnalogProviders(ProviderFilter.Active, true).Length != 0;
                opLast = new OperandPlc5(eType, opFirst.ToString());
            }
            else
            {
                // A copy is made through its string form, so IncWordFile does not change the
                // provider's own operand.
                opLast = new OperandPlc5(eType, opLast.ToString());
                opLast.IncWordFile(1);
            }

            if (bAnalog)
            {
                analogTab.Selected = true;
                analogView.gridView.FocusedRowHandle = iRow;
            }
            else
            {
                digitalTab.Selected = true;
                digitalView.gridView.FocusedRowHandle = iRow;
            }

            OperandEditForm wndOpEditForm = GetOperandEditForm();
            // Modeless use sets Invalid true and Auto data type; the grid button sets Invalid
            // false and Bit or Word instead.
            wndOpEditForm.Invalid = true;
            wndOpEditForm.DataType = qualelia.Client.IoManager.DataTypeMode.Auto;
            wndOpEditForm.SetAddress(opLast.ToString());
            wndOpEditForm.Show();
            wndOpEditForm.Activate();

        }

	}

    /// <summary>
    /// Wraps a grid repository editor with a single ellipsis button that opens the operand edit
    /// form as a modal dialog. Owner must be set before the button is clicked.
    /// </summary>
    class MyBtnEdit
    {
        protected RepositoryItemButtonEdit btn;
        public SignalGridControl Owner;
        public RepositoryItemButtonEdit Button { get { return btn; } }

        public MyBtnEdit()
        {
            btn = new RepositoryItemButtonEdit();
            btn.Name = "Plc5OperandEdit";
            btn.Buttons.Clear();
            btn.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            btn.ButtonClick += this.ButtonClick;
        }

        protected virtual void ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (!(sender is ButtonEdit baseEdit)) return;

            GridView grid = Owner.gridView;

            try
            {
                // The module control is found three parent levels above the grid control; with any
                // other nesting the click does nothing.
                Plc5ModuleControl Plc5ModuleCtrl = Owner.Parent.Parent.Parent as Plc5ModuleControl;
                if (null == Plc5ModuleCtrl) return;

                if (!(grid.GetRow(grid.FocusedRowHandle) is AdvAIProviderBase provider)) return;

                // Text typed into the cell is written to the provider's operand before the dialog
                // opens.
                provider.Operand.SetAddress(baseEdit.Text);

                var wndOpEditForm = Plc5ModuleCtrl.GetOperandEditForm();
                // An open form of the link label cannot be shown as a dialog: it is closed, and
                // a new one is made.
                if (null != wndOpEditForm && wndOpEditForm.Visible)
                {
                    // Close disposes the modeless form; its Disposed handler clears the field, so
                    // the second call builds a fresh form that can be shown modally.
                    wndOpEditForm.Close();
                    wndOpEditForm = Plc5ModuleCtrl.GetOperandEditForm();
                }

                if (null != wndOpEditForm)
                {
                    wndOpEditForm.Invalid = false;
                    // The digital grid restricts the form to Bit and the analog grid to Word.
                    wndOpEditForm.DataType = Owner.IsDigital ? qualelia.Client.IoManager.DataTypeMode.Bit : qualelia.Client.IoManager.DataTypeMode.Word;

                    var op = new OperandPlc5(provider.Operand.GetPlcType(), provider.Address);

                    // An empty row gets the same proposal as in ModuleSelected: the address of the
                    // row above, advanced by one word file step.
                    if (provider.Address == "")
                    {
                        int iUp = grid.FocusedRowHandle - 1;
                        if (iUp >= 0)
                        {
                            AdvAIProviderBase providerUp = grid.GetRow(iUp) as AdvAIProviderBase;
                            if (providerUp != null && providerUp.Address != "")
                            {
                                // incr word file
                                op.SetAddress(providerUp.Address);
                                op.IncWordFile(1);
                            }
                        }
                    }
                    wndOpEditForm.SetAddress(op.ToString());
                    if (wndOpEditForm.ShowDialog(Owner) == DialogResult.OK)
                    {
                        OperandPlc5 ops = wndOpEditForm.Operand;
                        string s = ops.ToString();

                        // On OK, a changed address is written to the provider. The editor is then
                        // set to the new text, all of it selected, and editing is closed. All
                        // exceptions in this handler are ignored.
                        if (provider.Address != s)
                        {
                            provider.Address = s;
                            baseEdit.EditValue = "";
                        }
                        baseEdit.EditValue = s;
                        baseEdit.SelectAll();
                        grid.CloseEditor();

                    }
                }
            }
            catch (Exception ) { }

        }
    }

}
