/*
 * Edits the signal grids of an I/O module so that symbols picked in a shared SymbolProposalForm
 * fill free input and output rows. Clicking the link finds the first empty row in each grid,
 * focuses it and opens the form. AddSymbolsToModule then places the chosen symbols from those rows
 * on. It asks before overwriting occupied rows, and grows variable-size modules when rows run out.
 * m_bAddingSymbols mutes RowFocusedChanged while this code moves focus itself, and
 * m_bGridEndReached (index 0 inputs, 1 outputs) remembers that a grid's last row was reached.
 * StartScan passes the link's interface settings to the server's scan command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using qualelia;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Resources;
using qualelia.Client.IoManager;
using qualelia.Utility;

namespace qualelia.Client
{
	/// <summary>
	/// Summary description for TCNetSymModuleControl.
	/// </summary>
	internal class TCNetSymModuleControl : IOModuleGridControl2, SymbolProposalProvider
	{
		#region Data Members
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private AddSignalsPanel addPanel;
		protected LinkLabel linkEditSymbols;
		
		/// <summary>
		/// Created on first use by GetSymbolProposalForm and set back to null by its Disposed
		/// handler, so the link and the grid cell editor share one instance until it is disposed.
		/// </summary>
		private SymbolProposalForm symProposalForm;
		
		/// <summary>
		/// True while this control moves the focused rows itself, so RowFocusedChanged does not
		/// treat those moves as user edits.
		/// </summary>
		protected bool m_bAddingSymbols = false;
		/// <summary>
		/// Index 0 is the input grid, 1 the output grid. True means the last row is taken or
		/// focused as the end, so the next add starts after it instead of overwriting it. A user
		/// focus change or ExpandSignals clears it.
		/// </summary>
		protected bool[] m_bGridEndReached = new bool[2];
		
		/// <summary>
		/// Set by the main form's saved-locally event and cleared after each
		/// OnSetIOModuleProperties; SymbolScanCache.ShouldReset uses it to decide whether the
		/// proposal form must be discarded.
		/// </summary>
		private bool m_bConfigSaved = true;
        private IOConfigDocProperties m_docProperties;

        #endregion Data Members

        #region C'tors

        public TCNetSymModuleControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.linkEditSymbols.Text = qualelia.Client.Messages.SelectSymbols;
			// The link area spans the whole localized text, so every character of the label is
			// clickable.
			linkEditSymbols.LinkArea = new LinkArea(0, linkEditSymbols.Text.Length);

			// Both grids share one handler, which tells them apart by the sender view.
			this.dgvInput.GridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(RowFocusedChanged);
			this.dgvOutput.GridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(RowFocusedChanged);
			this.m_tabControl.SelectedIndex = 0;
			m_tabControl.AllowDrop = true;

			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			ScaleVertical(190);
			// The main form is a long-lived singleton holding this handler, so Dispose must remove
			// it again.
			MainForm.Instance.Event_ConfigSavedLocally += new EventHandler(ConfigSavedLocallyEvent);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// A new delegate with the same target and method compares equal, so this removes
				// the one added in the constructor.
				MainForm.Instance.Event_ConfigSavedLocally -= new EventHandler(ConfigSavedLocallyEvent);
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TCNetSymModuleControl));
            this.addPanel = new qualelia.Client.AddSignalsPanel();
            this.linkEditSymbols = new System.Windows.Forms.LinkLabel();
            this.m_tabControl.SuspendLayout();
            this.panProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitProperties)).BeginInit();
            this.tabInputs.SuspendLayout();
            this.tabOutputs.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabControl
            // 
            this.m_tabControl.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(m_tabControl_SelectionChanged);
            this.m_tabControl.Controls.SetChildIndex(this.panProperties, 0);
            // 
            // panProperties
            // 
            this.panProperties.Controls.Add(this.addPanel);
            this.panProperties.Controls.SetChildIndex(this.propGrid, 0);
            this.panProperties.Controls.SetChildIndex(this.splitProperties, 0);
            this.panProperties.Controls.SetChildIndex(this.addPanel, 0);
            // 
            // propGrid
            // 
            resources.ApplyResources(this.propGrid, "propGrid");
            // 
            // addPanel
            // 
            resources.ApplyResources(this.addPanel, "addPanel");
            this.addPanel.PanelColor = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.linkEditSymbols);
            this.addPanel.Name = "addPanel";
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
            // TCNetSymModuleControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "TCNetSymModuleControl";
            this.m_tabControl.ResumeLayout(false);
            this.panProperties.ResumeLayout(false);
            this.panProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitProperties)).EndInit();
            this.tabInputs.ResumeLayout(false);
            this.tabOutputs.ResumeLayout(false);
            this.addPanel.ResumeLayout(false);
            this.addPanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		#endregion C'tors

		#region GUI
		/// <summary>
		/// After the base chooses the tab, an inputs tab placed after the outputs tab is fixed by
		/// moving outputs to the old inputs index. Example: [x, outputs(1), inputs(2)] becomes [x,
		/// inputs] after the removal, and inserting at 2 gives [x, inputs, outputs]. Tabs at index
		/// 0 are left alone.
		/// </summary>
		protected override void SelectInitialGridTab(bool bFirstInit)
		{
			base.SelectInitialGridTab(bFirstInit);//sets the proper tab to select (without selecting it)
			//now we need to move the tab to last
			int nInd = this.m_tabControl.TabPages.IndexOf(tabInputs);
			int nInd2 = this.m_tabControl.TabPages.IndexOf(tabOutputs);
			if (nInd > 0 && nInd2 > 0 && nInd > nInd2)
			{
				if (this.m_tabControl.TabPages.Contains(tabOutputs))
					this.m_tabControl.TabPages.Remove(tabOutputs);
				this.m_tabControl.TabPages.Insert(nInd, tabOutputs);
			}
		}
        protected override void ShowIOModProperties()
        {
            base.ShowIOModProperties();
		
			// Symbols can only be chosen for a writable module.
			this.linkEditSymbols.Enabled = !this.m_ioModule.IsReadOnly;
		}

		/// <summary>
		/// A parameterless overload, distinct from the Click handler of the same name: it only
		/// syncs the link's enabled state with the module's read-only flag.
		/// </summary>
		protected void linkEditSymbols_Click()
		{
			if (this.m_ioModule.IsReadOnly)
			{
				this.linkEditSymbols.Enabled = false;
				return;
			}
			this.linkEditSymbols.Enabled = true;
		}

        /// <summary>
        /// Reads the settings from the master parameters of the module's first link. Returns null
        /// when the link or its parameters are null, or the settings are not
        /// TCNetInterfaceSettings.
        /// </summary>
        public virtual TCNetInterfaceSettings GetIFSettings()
        {
            IOLink ioLink = m_ioModule.Links[0];
            if (ioLink == null)
                return null;
            IOLinkParam ioLinkP = ioLink.MasterParams;
            if (ioLinkP == null)
                return null;
            return ioLinkP.Settings as TCNetInterfaceSettings;
        }

        /// <summary>
        /// The form is created once, placed 10 pixels right and down from the parent form and
        /// registered as owned by the main form. Every call refreshes its interface settings and
        /// scan block, so a reused form follows the current link. The document properties are
        /// expected to be TCNetConfigDocProperties here.
        /// </summary>
        public virtual SymbolProposalForm GetSymbolProposalForm()
        {
            if (symProposalForm == null)
            {
                symProposalForm = new SymbolProposalForm(this);
                Point loc = ParentForm.Location;
                loc.Offset(10, 10);
                symProposalForm.Location = loc;
                symProposalForm.Disposed += new EventHandler(this.OnSymPropFormDisposed);
                MainForm.Instance.AddOwnedForm(symProposalForm);
            }
            symProposalForm.SetInterfaceSettings(GetIFSettings());

            if (m_docProperties != null)
                symProposalForm.ScanBlock = ((TCNetConfigDocProperties)m_docProperties).ScanBlock;

            return symProposalForm;
        }

        /// <summary>
        /// Undoes the setup done in GetSymbolProposalForm and clears the field, so the next request
        /// builds a new form. Then it brings the main form back to the front.
        /// </summary>
        private void OnSymPropFormDisposed(object sender, EventArgs e)
        {
            if (symProposalForm != null)
            {
                MainForm aMain = MainForm.Instance;
                if (aMain != null)
                    aMain.RemoveOwnedForm(symProposalForm);

                symProposalForm.Disposed -= new EventHandler(this.OnSymPropFormDisposed);
                symProposalForm = null;
                if(aMain != null)
                    aMain.Activate();
            }
        }
        /// <summary>
        /// Called when current document has been changed.
        /// </summary>
        public void OnDocumentChanged()
        {
            if (this.symProposalForm != null)
            {
                // Disposing raises Disposed, so OnSymPropFormDisposed also runs and unregisters
                // the owned form.
                this.symProposalForm.Dispose();
                this.symProposalForm = null;
            }
        }
        
        private void ClosePropFormOnReconnect()
        {
            if (this.symProposalForm != null)
            {
                // Only hides the form, so the instance and its state stay available for the next
                // GetSymbolProposalForm.
                this.symProposalForm.Hide();
            }
        }

        /// <summary>
        /// Fills free rows of the input and output grids with the given symbols, each going to the
        /// grid of its direction. First it works out a start row and the free and occupied row
        /// counts per grid. Then it asks about overwriting where needed, checks capacity (expanding
        /// variable modules), places the symbols one by one, and finally moves focus and selects a
        /// tab.
        /// </summary>
        public void AddSymbolsToModule(List<IOSymbolItem> symbols, DataType dataType)
        {
            // Set before any focus change so RowFocusedChanged ignores them; the finally block
            // clears it on every return path.
            m_bAddingSymbols = true;
            try
            {
                if (symbols.Count == 0)
                    return;

                // Despite the names, these count all symbols per direction, not only analog ones.
                int nInAnalog = 0;
                int nOutAnalog = 0;
                foreach (IOSymbolItem _symbol in symbols)
                {
                    if (_symbol.IsOutput)
                        nOutAnalog++;
                    else
                        nInAnalog++;
                }

				int nInFirstFreeInd = 0;
                DevExpress.XtraGrid.Views.Grid.GridView view0 = null;
                int nInFree0 = 0, nInFree = 0;

                bool bNeverError = true;
                if(this.m_tabControl.TabPages.Contains(tabInputs))
                {
                    view0 = this.dgvInput.GridView;
                    // Start at the focused row. With no focus, or focus before the first usable
                    // row, start at the first empty row instead.
                    nInFirstFreeInd = view0.FocusedRowHandle;
                    if (nInFirstFreeInd < 0)
                        nInFirstFreeInd = FirstFreeIndex(view0);
                    if (nInFirstFreeInd >= 0 && nInFirstFreeInd < GridFirstFreeIndex(view0))
                        nInFirstFreeInd = FirstFreeIndex(view0);
                    // The end flag means the last row was already filled, so start one past it and
                    // leave it intact.
                    if ((nInFirstFreeInd == view0.DataRowCount - 1) && m_bGridEndReached[0] == true)
                        //when last signal has focus, do not start overwriting it
                        //do not overwrite last signal which has the focus: start overwriting from the next one
                        nInFirstFreeInd = view0.DataRowCount;
                    // False when the start row already holds a symbol.
                    bNeverError = ShouldAddWithoutRequest(view0, nInFirstFreeInd);
                    // nInFree0 counts empty rows from the start row to the end, and nInFree the
                    // occupied ones there. Example: 10 rows, start 4, rows 5 and 7 filled gives
                    // nInFree0 = 4 and nInFree = 10 - 4 - 4 = 2.
                    GetMinFreeIndices(view0, out nInFree0, out nInFree, nInFirstFreeInd);
                }

                int nOutFirstFreeInd = 0;
                DevExpress.XtraGrid.Views.Grid.GridView view1 =null;
                int nOutFree0 = 0, nOutFree = 0;

                bool bNeverError1 = true;

                if (this.m_tabControl.TabPages.Contains(tabOutputs))
                {
                    view1 = this.dgvOutput.GridView;
                    nOutFirstFreeInd =view1.FocusedRowHandle;
                    if (nOutFirstFreeInd < 0)
                        nOutFirstFreeInd = FirstFreeIndex(view1);
                    if (nOutFirstFreeInd >= 0 && nOutFirstFreeInd < GridFirstFreeIndex(view1))
                        nOutFirstFreeInd = FirstFreeIndex(view1);
                    if (nOutFirstFreeInd == view1.DataRowCount - 1 && m_bGridEndReached[1] == true)
                        //when last signal has focus, do not start overwriting it
                        //do not overwrite last signal which has the focus: start overwriting from the next one
                        nOutFirstFreeInd = view1.DataRowCount;
                    bNeverError1 = ShouldAddWithoutRequest(view1, nOutFirstFreeInd);
                    GetMinFreeIndices(view1, out nOutFree0, out nOutFree, nOutFirstFreeInd);
                }

                bool bOverwrite = false; //there can be questions in this function: overwrite the existing signals or not?
                // Since && binds tighter than ||, a direction triggers the question when it has
                // symbols and either its start row is occupied, or the symbols outnumber the empty
                // rows while occupied rows exist that could be overwritten. Example: 3 inputs,
                // nInFree0 = 2, nInFree = 1 asks.
                bool bAskedAbout = nInAnalog > 0 && (!bNeverError || nInFirstFreeInd >= 0 && nInAnalog > nInFree0 && nInFree > 0) ||
                                   nOutAnalog > 0 && (!bNeverError1 || nOutFirstFreeInd >= 0 && nOutAnalog > nOutFree0 && nOutFree > 0);
                if (bAskedAbout)
                {
                    DialogResult dlgRes = MessageBox.Show(this.ParentForm, qualelia.Client.Messages.BrowserOverwiteSignals,
                                                                           this.ParentForm.Text,
                                                                           MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                    // Yes means occupied rows become usable. No moves each start to the next empty
                    // row, or -1 when none remain; FirstFreeIndex returns the index unchanged for
                    // a null view.
                    if (dlgRes == DialogResult.Yes)
                        bOverwrite = true;
                    else
                    {
                        if (dlgRes == DialogResult.Cancel)
                            return;
                            //when "No" is selected: add after the last filled signal 
                        else if (dlgRes == DialogResult.No)
                        {
                            nInFirstFreeInd = FirstFreeIndex(view0, nInFirstFreeInd);
                            nOutFirstFreeInd = FirstFreeIndex(view1, nOutFirstFreeInd);
                        }
                    }
                } //ask about overwriting

                // -1 means no empty row is left, so point past the last row and let the capacity
                // check below decide.
                if (nInFirstFreeInd < 0)
                    nInFirstFreeInd = view0.DataRowCount;
            
                if (nOutFirstFreeInd < 0)
                    nOutFirstFreeInd = view1.DataRowCount;
            
                // Capacity is the empty rows, plus the occupied ones when overwriting is allowed.
                // Example: 2 empty, 1 occupied and Yes gives 3.
                int nInFree1 = bOverwrite ? nInFree0 + nInFree : nInFree0;
                int nOutFree1 = bOverwrite ? nOutFree0 + nOutFree : nOutFree0;

                if (nInAnalog > 0 && nInAnalog > nInFree1 || nOutAnalog > 0 && nOutAnalog > nOutFree1)
                {
                    //The number of symbols to be added exceeds the number of free signals
                    if (IsVariableNumOfSignalsModule())
                    {
                        DialogResult res = MessageBox.Show(this.ParentForm, qualelia.Client.Messages.NoMoreFreeSignalsExpand, 
                            this.ParentForm.Text,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                        if (res == DialogResult.No)
                            return;
                        // The shortfall can be negative for a direction that still has room;
                        // ExpandSignals only applies positive rounded amounts. The views are
                        // fetched afterwards because expansion may add the tabs.
                        ExpandSignals(nInAnalog - nInFree1, nOutAnalog - nOutFree1);
                        if (view0 == null)
                            view0 = this.dgvInput.GridView;
                        if (view1 == null)
                            view1 = this.dgvOutput.GridView;
                    }
                    else
                    {
                        //do not add, give message
                        MessageBox.Show(this.ParentForm, qualelia.Client.Messages.NoMoreFreeSignals,
                                                         this.ParentForm.Text, 
                                                         MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }

                bool isOutput = false;
                DevExpress.XtraGrid.Views.Grid.GridView view = null;
                int nFirstFreeIndex = 0;

                foreach (IOSymbolItem _symbol in symbols)
                {
                    isOutput = _symbol.IsOutput;
                    view = isOutput ? view1 : view0;
                    nFirstFreeIndex = isOutput ? nOutFirstFreeInd : nInFirstFreeInd;

					// A row handle past the end gives no row, so placement stops here. Symbols
					// already placed stay in the grid.
					IOSignalGridRow gridRow = view.GetRow(nFirstFreeIndex) as IOSignalGridRow;
                    if (gridRow == null)
                    {
                        //error: there should be a free signal but there isn't
                        MessageBox.Show(this.ParentForm, qualelia.Client.Messages.NoMoreFreeSignals, 
                                                         this.ParentForm.Text, 
                                                         MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }

                    //fill in the free signal with the new symbol
                    gridRow.SetSymbol(_symbol, dataType);
                    // Writing the cell as well makes the grid show the new symbol.
                    view.SetRowCellValue(nFirstFreeIndex, view.Columns["Symbol"], gridRow.Symbol);
                    nFirstFreeIndex++;
                    
                    // When nothing was asked up front, check after each placement whether the next
                    // row in this grid is occupied. The answer then applies to all remaining
                    // symbols.
                    if (!bAskedAbout)
                    {
                        //could happen, that all symbols are placed into input and firstfreeindex is not correct for output
                        bAskedAbout = !ShouldAddWithoutRequest(view, nFirstFreeIndex);
                        if (bAskedAbout)
                        {
                            //ask about overwrite
                            DialogResult dlgRes = MessageBox.Show(this.ParentForm, qualelia.Client.Messages.BrowserOverwiteSignals, this.ParentForm.Text,
                                                                  MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);
                            if (dlgRes == DialogResult.No)
                                bOverwrite = false;
                            else if (dlgRes == DialogResult.Yes)
                                bOverwrite = true;
                            else if (dlgRes == DialogResult.Cancel)
                                return;
                        } //ask
                    } //if (!bAskedAbout)

                    // Without overwriting, skip occupied rows and jump to the next empty row.
                    if (!bOverwrite) //don't overwrite but goto after the last filled signal
                        nFirstFreeIndex = FirstFreeIndex(view, nFirstFreeIndex);

                    if (isOutput)
                        nOutFirstFreeInd = nFirstFreeIndex; //set the free index for this grid
                    else
                        nInFirstFreeInd = nFirstFreeIndex; //set the free index for this grid

                    // Running off the end sets the flag, so a later call starts after the last
                    // row.
                    if (nFirstFreeIndex == view.DataRowCount)
                        //reached the end of the grid
                        m_bGridEndReached[isOutput ? 1 : 0] = true;
                }//for

                if (view == null)
                    return; //should not happen?

                //arrange tabs properly
                this.m_tabControl.SelectedTab = isOutput ? this.tabOutputs : this.tabInputs;

                //set focused row
                if (view0 != null)
                    view0.FocusedRowHandle = Math.Min(nInFirstFreeInd, view0.DataRowCount - 1);
                if (view1 != null)
                    view1.FocusedRowHandle = Math.Min(nOutFirstFreeInd, view1.DataRowCount - 1);

                view.LayoutChanged();
            }
            finally
            {
                m_bAddingSymbols = false;
            }
		}

		public bool AddSignalsToModule(List<SignalTreeType.IOSymbol> symbols, DataType dataType, string sTaskName)
		{
			return false;
		}

        /// <summary>
        /// The first row index usable for symbols: 0 here, overridable by derived controls.
        /// </summary>
        protected virtual int GridFirstFreeIndex(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            return 0;
        }
        /// <summary>
        /// Checks whether the next signal has free slot
        /// </summary>
        /// <param name="view"></param>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        private bool ShouldAddWithoutRequest(DevExpress.XtraGrid.Views.Grid.GridView view, int nIndex)
        {
            DevExpress.XtraGrid.Columns.GridColumn symbolColumn = view.Columns["Symbol"];
            if (symbolColumn != null)
            {
                object symb = view.GetRowCellValue(nIndex, symbolColumn);
                if (symb != null && symb.ToString() != "")
                    return false; 
            }
            return true;
        }

        /// <summary>
        /// Scans from nIndex, or from GridFirstFreeIndex when it is negative, for the first row
        /// with an empty Symbol cell. Returns -1 when none remain. Without a Symbol column the
        /// first scanned row counts as free.
        /// </summary>
        private int FirstFreeIndex(DevExpress.XtraGrid.Views.Grid.GridView view, int nIndex = -1)
        {
            if (view == null) return nIndex;
            DevExpress.XtraGrid.Columns.GridColumn symbolColumn = view.Columns["Symbol"];

            if (nIndex < 0)
                nIndex = GridFirstFreeIndex(view); //by default the signal after the planned feature signal

            //while we did not find a free signal
            for (int i = nIndex; i < view.DataRowCount ; ++i)
            {
                if (symbolColumn != null)
			    {
			        object symb = view.GetRowCellValue(i, symbolColumn);
				    if (symb != null && symb.ToString() != "")
					    continue;
				}
                return i; //symbol is free
            }
            return -1; //no free signals to the end
        }

        private void GetMinFreeIndices(DevExpress.XtraGrid.Views.Grid.GridView view,out int reservedFree, out int freeIndex, int nIndex = -1)
        {
            DevExpress.XtraGrid.Columns.GridColumn symbolColumn = view.Columns["Symbol"];
            if (nIndex < 0)
                nIndex = GridFirstFreeIndex(view); //by default the signal after the planned feature signal

            reservedFree = 0;
            for (int i = nIndex; i < view.DataRowCount ; ++i)
            {
                if (symbolColumn!=null)
			    {
			        object symb = view.GetRowCellValue(i, symbolColumn);
				    if (symb != null && symb.ToString() != "")
                        continue;
				}
                ++reservedFree;
            }
            // Max keeps the occupied count at 0 when nIndex lies at or beyond the last row, as
            // after an end-of-grid start.
            freeIndex = Math.Max(0, view.DataRowCount - nIndex - reservedFree); //actually reserved free
        }

        protected virtual bool IsVariableNumOfSignalsModule()
        {
            return (m_ioModule is IVariableNrSignalsModule);
        }

        /// <summary>
        /// Grows the module by the missing input and output counts, rounded up to multiples of 16.
        /// Example: 5 becomes 16, 17 becomes 32, and 0 or negative values stay non-positive and are
        /// skipped. Inputs are added to NrAnalogSignals and outputs to NrDigitalSignals.
        /// </summary>
        protected virtual void ExpandSignals(int nInAnal, int nOutAnal)
        {
            bool bEvenNumberOfSignals = false;

            IVariableNrSignalsModule varModule = m_ioModule as IVariableNrSignalsModule;
            if (varModule == null)
                return;

            //rounds up the expansion value
            nInAnal = 16 * ((nInAnal + 15) / 16);
            nOutAnal = 16 * ((nOutAnal + 15) / 16);

            int nInA = varModule.NrAnalogSignals + nInAnal;
            int nOutA = varModule.NrDigitalSignals + nOutAnal;

            //set the new value
            if (nInAnal > 0)
            {
                // If either count grows from zero, AddInputOutputTabs is called before the grids
                // are rebound.
                if (varModule.NrAnalogSignals == 0)
                    bEvenNumberOfSignals = true;

                varModule.NrAnalogSignals = nInA;
                // New rows exist after the former end, so the end flag no longer holds.
                m_bGridEndReached[0] = false;
            }
            if (nOutAnal > 0)
            {
                if (varModule.NrDigitalSignals == 0)
                    bEvenNumberOfSignals = true;
                varModule.NrDigitalSignals = nOutA;
                m_bGridEndReached[1] = false;
            }

            if (bEvenNumberOfSignals)
                AddInputOutputTabs();
	
            RebindGridData();
            this.propGrid.Refresh();
        }

        /// <summary>
        /// For each grid, finds the first row from GridFirstFreeIndex whose symbol is empty, and
        /// remembers the last symbol before it. Then it focuses those rows and opens the proposal
        /// form in symbol mode, scrolled to that symbol.
        /// </summary>
        private void linkEditSymbols_Click(object sender, EventArgs e)
        {
            int nFreeInput = -1;
            string sScrollInput = "";
            IOSignalGridRow[] gridrows = (m_ioModule.GetInputGridRows(IOSignal.Type.Analog, true)) as IOSignalGridRow[];
            int nFirstSymbol = GridFirstFreeIndex(this.dgvInput.GridView);

            // Example: symbols "A", "B", "" with a first index of 0 give nFreeInput 2 and
            // sScrollInput "B".
            if (gridrows.Length > nFirstSymbol)
            {
                sScrollInput = gridrows[nFirstSymbol].Symbol; //scrolling is set to the first signal containing symbol
                for (int i = nFirstSymbol; i < gridrows.Length; ++i)
                {
                    if (gridrows[i].Symbol == "")//free input: set focus to it
                    {
                        nFreeInput = i;
                        break;
                    }
                    sScrollInput = gridrows[i].Symbol;//scroll to the last used signal: maybe useful
                }
            }

            int nFreeOutput = -1;
            string sScrollOutput = "";
            gridrows = (m_ioModule.GetOutputGridRows(IOSignal.Type.Analog, true)) as IOSignalGridRow[];
            nFirstSymbol = GridFirstFreeIndex(this.dgvOutput.GridView);

            if (gridrows.Length > nFirstSymbol)
            {
                sScrollOutput = gridrows[nFirstSymbol].Symbol; //scrolling is set to the first signal containing symbol
                for (int i = nFirstSymbol; i < gridrows.Length; ++i)
                {
                    if (gridrows[i].Symbol == "")//free input: set focus to it
                    {
                        nFreeOutput = i;
                        break;
                    }
                    sScrollOutput = gridrows[i].Symbol;//scroll to the last used signal: maybe useful
                }
            }

            //which is bigger and should be scrolled into
            bool bOutputsFirst = (nFreeInput < 0) && (nFreeOutput >= 0);

            if (nFreeInput < 0)
            {
                // With no empty row, focus the last row and mark the end, so AddSymbolsToModule
                // starts after it.
                nFreeInput = this.dgvInput.GridView.DataRowCount - 1; //for logical focus
                m_bGridEndReached[0] = true;
            }

            if (nFreeOutput < 0)
            {
                nFreeOutput = this.dgvOutput.GridView.DataRowCount - 1;//for logical focus
                m_bGridEndReached[1] = true;
            }

            // Keeps RowFocusedChanged from clearing the end flags that were just set.
            m_bAddingSymbols = true;
            try
            {
                this.dgvInput.GridView.FocusedRowHandle = nFreeInput;
                this.dgvOutput.GridView.FocusedRowHandle = nFreeOutput;
            }
            finally
            {
                m_bAddingSymbols = false;
            }

            this.m_tabControl.SelectedTab = bOutputsFirst ? tabOutputs : tabInputs;
            SymbolProposalForm dlg = GetSymbolProposalForm();
            dlg.DataMode = DataMode.Symbols;
            dlg.DataTypeMode = DataTypeMode.Auto;
            dlg.SymbolName = bOutputsFirst ? sScrollOutput : sScrollInput;
            dlg.Show();
            dlg.Activate();
        }

        public void HideSymbolsMode()
        {
            if (symProposalForm != null)
                symProposalForm.HideSymbolsMode();
        }
		#endregion GUI

        #region Interface

        /// <summary>
        /// Stores the document properties and discards the proposal form when the scan cache calls
        /// for a reset, given whether a save happened since the last call. It then syncs the link's
        /// enabled state and marks the configuration as unsaved until the next save event.
        /// </summary>
        public override void OnSetIOModuleProperties(object modProp, object docProp)
        {
            base.OnSetIOModuleProperties(modProp, docProp);
            m_docProperties = docProp as IOConfigDocProperties;

            if (SymbolScanCache.Instance.ShouldReset(m_bConfigSaved))
                OnDocumentChanged();

            linkEditSymbols_Click();
            m_bConfigSaved = false;
        }

        private void ConfigSavedLocallyEvent(object sender, EventArgs e)
        {
            m_bConfigSaved = true;
        }
        #endregion
        #region SymbolProposalProvider Members

        /// <summary>
        /// On each early exit or caught exception this method calls Finished itself. When DoCommand
        /// returns true, finishing is left to the scan command, which receives the callback, IP
        /// address, port and server id in that order.
        /// </summary>
        public void StartScan(IQualeliaCallback callback)
        {
            if (callback == null)
                return;

            IDiagnoseProvider2 diagProv = MainForm.Instance.GetServer(true) as IDiagnoseProvider2;
            if (diagProv == null)
            {
                callback.Finished();
                return;
            }
            try
            {
                TCNetInterfaceSettings tcnetSettings = GetIFSettings();
                if (tcnetSettings == null)
                {
                    callback.Report(qualeliaMessageType.Error, Client.Messages.TCNetItfSettingsNull, false);
                    callback.Finished();
                    return;
                }

                if (!diagProv.DoCommand(DiagCommandType.Scan, new object[]
                        {callback, tcnetSettings.IPAdress, tcnetSettings.Port, tcnetSettings.DserverID}))
                    callback.Finished();
            }
            catch (Exception ex)
            {
                callback.Report(qualeliaMessageType.Error, ex.Message, false);
                callback.Finished();
            }
        }
        #endregion

        protected virtual void m_tabControl_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage previousSelected, Crownwood.DotNetMagic.Controls.TabPage selected)
        {
            // Any selected tab resyncs the view with the module; the property page also refreshes
            // its grid.
            if (selected != null)
                SynchronizeView(); //sync with module
            if (selected == this.panProperties)
                this.propGrid.Refresh();
        }

        private void RowFocusedChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Focus moves made by this control are not user choices and must not reset the end
            // flags.
            if (m_bAddingSymbols)
                return;

            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
                return;

            // A user focus change clears that grid's end flag, so the next add starts again from
            // the first free position.
            if (view == this.dgvInput.GridView)
                m_bGridEndReached[0] = false;//when something is edited try again to add signals from the first free position
            else if (view == this.dgvOutput.GridView)
                m_bGridEndReached[1] = false;

            IOSignalGridRow row = view.GetRow(e.FocusedRowHandle) as IOSignalGridRow;

            if (row == null)
                return;

            //change shown symbols
            if (symProposalForm != null && symProposalForm.Visible)
            {
                //if no symbols is available for this row, theh show the same symbol as in previous row
                if (row.Symbol != "")
                    symProposalForm.SymbolName = row.Symbol;
                else
                {
                    string symbolName = "";
                    int nPrevRow = e.FocusedRowHandle - 1;
                    if (nPrevRow >= 0)
                    {
                        IOSignalGridRow row2 = view.GetRow(nPrevRow) as IOSignalGridRow;
                        if (row2 != null && row2.Symbol != "")
                            symbolName = row2.Symbol;
                    }
                    symProposalForm.SymbolName = symbolName;
                }
                symProposalForm.Activate(); //actually this form should now be in the foreground
            }
        }
	}
}
