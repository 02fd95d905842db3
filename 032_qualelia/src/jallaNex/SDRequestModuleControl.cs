/*
 * Provides a request module control with an analog grid (gridDA on tab gridTB) and a binary grid
 * (gridDB on tab gridBB) that hold signal symbols. Symbols arrive by drag and drop, where the drop
 * helper decodes the dragged data. They are written through AddSymbol, which advances focus so
 * that repeated adds fill consecutive rows. A single EditSymbolForm is created lazily and shared
 * with the grid's ellipsis editor. The form is hidden on deactivation, and is disposed and rebuilt
 * after an update. The analog flag chosen at construction decides which drop helper, request item
 * and reload flag the control uses.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Utility.Win32;

namespace jallaNex
{
	internal class SDRequestModuleControl : IOModuleControlplc, ISDSymbolReceiver
	{
		WindowColorPanel addPanel;
		private LinkLabel linkEditSymbols;

		IContainer components;

		/// <summary>
		/// Fixed at construction; it selects the drop helper and, in UpdateModuleControls, which
		/// request type is verified and which reload flag is raised.
		/// </summary>
		bool analog;

		/// <summary>
		/// Decodes drag data into display entries and supplies the PLC id that prefixes dropped
		/// symbols.
		/// </summary>
		IDropHelper dropHelper;
		
		public SDRequestModuleControl( bool analog )
		{
			InitializeComponent();

			this.analog = analog;
			if (analog)
				this.dropHelper = AnalogDropHelper.Instance;
			else
				dropHelper = BinaryDropHelper.Instance;

			// enable drag & drop
			gridDA.AllowDrop = true;
			gridDA.DragOver += this.grid_DragOver;
			gridDA.DragDrop += this.grid_DragDrop;
			gridDB.AllowDrop = true;
			gridDB.DragOver += this.grid_DragOver;
			gridDB.DragDrop += this.grid_DragDrop;

			this.dataTabs.AllowDrop = true;
			// The tab control gets DragOver only, not DragDrop: hovering over it selects the
			// matching tab while the drop stays refused, so the drop itself must land on a grid.
			this.dataTabs.DragOver += this.grid_DragOver;

			this.linkEditSymbols.Text= MultiLanguageSupport.GetString( "SelectSymbols");
			// The link area is reset to cover the whole localized text, replacing the fixed
			// 30-character area set in InitializeComponent.
			this.linkEditSymbols.LinkArea = new LinkArea(0, this.linkEditSymbols.Text.Length);


		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.addPanel = new jallaNex.WindowColorPanel();
            this.linkEditSymbols = new System.Windows.Forms.LinkLabel();
            this.dataTabs.SuspendLayout();
            this.gridGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.gridTB.SuspendLayout();
            this.gridBB.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataTabs
            // 
            this.dataTabs.Controls.SetChildIndex(this.gridGB, 0);
            // 
            // gridGB
            // 
            this.gridGB.Controls.Add(this.addPanel);
            this.gridGB.Controls.SetChildIndex(this.addPanel, 0);
            this.gridGB.Controls.SetChildIndex(this.gridAD, 0);
            this.gridGB.Controls.SetChildIndex(this.repositoryItemCheckEdit1, 0);
            this.gridAD.Size = new System.Drawing.Size(338, 461);
            // 
            // addPanel
            // 
            this.addPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addPanel.BackColor2 = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.linkEditSymbols);
            this.addPanel.Location = new System.Drawing.Point(16, 472);
            this.addPanel.Name = "addPanel";
            this.addPanel.Size = new System.Drawing.Size(338, 32);
            this.addPanel.TabIndex = 6;
            // 
            // linkEditSymbols
            // 
            this.linkEditSymbols.AutoSize = true;
            this.linkEditSymbols.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkEditSymbols.LinkArea = new System.Windows.Forms.LinkArea(0, 30);
            this.linkEditSymbols.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkEditSymbols.Location = new System.Drawing.Point(6, 8);
            this.linkEditSymbols.Name = "linkEditSymbols";
            this.linkEditSymbols.Size = new System.Drawing.Size(80, 17);
            this.linkEditSymbols.TabIndex = 0;
            this.linkEditSymbols.TabStop = true;
            this.linkEditSymbols.Text = "Select symbols";
            this.linkEditSymbols.UseCompatibleTextRendering = true;
            this.linkEditSymbols.Click += new System.EventHandler(this.linkEditSymbols_Click);
            // 
            // SDRequestModuleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "SDRequestModuleControl";
            this.dataTabs.ResumeLayout(false);
            this.gridGB.ResumeLayout(false);
            this.gridGB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.gridTB.ResumeLayout(false);
            this.gridBB.ResumeLayout(false);
            this.addPanel.ResumeLayout(false);
            this.addPanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		protected override void SetReadOnly()
		{
			base.SetReadOnly();
			// After the base class applies its read-only handling, the symbol link is enabled only
			// while the configuration item is editable.
			linkEditSymbols.Enabled = !(ConfigItem.IsReadOnly);			
		}

		public override void SetDiagnose( qualelia.IDiagnoseProvider diagnoseProvider )
		{
		}

        public override void UpdateModuleControls(object SelectedIoItem, object ioModuleControlListBaseFunc)
        {
            base.UpdateModuleControls(SelectedIoItem, ioModuleControlListBaseFunc);

            if (this.analog)
            {
                // Verification runs only once the helper reports it is initialized; afterwards the
                // reload flag is raised and the symbol form is disposed, so the next GetSymbolForm
                // builds a new one.
                if (AnalogDropHelper.Instance.IsInitialized(false))
                {
                    //get all current pairs from Plc
                    IoConfiguration.CSDRequest sdReq = this.ConfigItem.IoConfig.FindParent(
                        IoConfiguration.IoDescription.GetIoItemId(IoConfiguration.PcInterfaceType.SDSREQ, 0)) as IoConfiguration.CSDRequest;
                    // The request item is looked up by interface type with index 0; if it is
                    // missing, verification is skipped but the reload flag is still set.
                    if (sdReq != null)
                        AnalogDropHelper.Instance.VerifySDSymbols( sdReq );
                    ModuleControlsReloadRequests.SDReqModCtrlReloadRequested = true;
                    this.CloseSymbolForm();
                }
            }
            else
            {
                if (BinaryDropHelper.Instance.IsInitialized(false))
                {
                    //get all current pairs from Plc
                    IoConfiguration.CSDRequest sdReq = this.ConfigItem.IoConfig.FindParent(
                        IoConfiguration.IoDescription.GetIoItemId(IoConfiguration.PcInterfaceType.SDCREQ, 0)) as IoConfiguration.CSDRequest;
                    if (sdReq != null)
                        BinaryDropHelper.Instance.VerifySDSymbols( sdReq );
                    ModuleControlsReloadRequests.SDCReqModCtrlReloadRequested = true;
                    this.CloseSymbolForm();
                }
            }
        }

		
		public override void DeactivateModule()
		{
			// The form is only hidden, so GetSymbolForm returns the same instance when the module
			// is used again.
			HideSymbolForm();
			base.DeactivateModule ();
		}

		EditSymbolForm editSymbolForm;

		/// <summary>
		/// Creates the dialog on first use, places it 10 pixels right and down from the parent
		/// form's top-left corner and makes the main form its owner; later calls return the same
		/// instance until it is disposed.
		/// </summary>
		public EditSymbolForm GetSymbolForm()
		{
			if ( this.editSymbolForm == null )
			{
				this.editSymbolForm = new EditSymbolForm(this);

				Point loc = this.ParentForm.Location;
				loc.Offset(10, 10);
				this.editSymbolForm.Location = loc;
				this.editSymbolForm.Disposed += new EventHandler(editSymbolForm_Disposed);
				MainForm.Instance.AddOwnedForm( this.editSymbolForm );
			}
			return this.editSymbolForm;
		}

		public void CloseSymbolForm()
		{
			if ( this.editSymbolForm != null )
			{
				// Dispose raises the Disposed event handled below, which also removes the
				// owned-form link and clears the field.
				this.editSymbolForm.Dispose();
				this.editSymbolForm = null;
			}
		}

		void HideSymbolForm()
		{
			if ( this.editSymbolForm != null )
			{
				this.editSymbolForm.Hide();
			}
		}

		/// <summary>
		/// Also runs when a modeless dialog is closed, because WinForms disposes a form shown with
		/// Show when it closes; the handler detaches the form from the main form, unhooks itself
		/// and reactivates the main form.
		/// </summary>
		void editSymbolForm_Disposed(object sender, EventArgs e)
		{
			// dialog was closed
			if ( this.editSymbolForm != null )
			{
				MainForm mainForm = MainForm.Instance;
				if ( mainForm != null )
					mainForm.RemoveOwnedForm( this.editSymbolForm );
				this.editSymbolForm.Disposed -= new EventHandler(editSymbolForm_Disposed);
				this.editSymbolForm = null;
				if ( mainForm != null )
					mainForm.Activate();
			}
		}

		private void linkEditSymbols_Click(object sender, EventArgs e)
		{
			// The search picks the first signal with an empty symbol, trying analog first; current
			// becomes the symbol just before that row. Example: analog symbols "A","B","" give row
			// 2 and current "B"; if row 0 is empty, current is tmp[0].Symbol, which is empty.
			int row = -1;
			bool analog = true;
			string current = "";

			IoConfiguration.CSDReqSymbol[] tmp = this.ConfigItem.GetAnalogSignals( IoConfiguration.SignalFilter.Used, true ) as IoConfiguration.CSDReqSymbol[];
			current = tmp.Length>0 ? tmp[0].Symbol : "";
			for ( int i = 0 ; i < tmp.Length ; i++ )
			{
				if ( tmp[i].Symbol == "" )
				{
					row = i;
					break;
				}
				else
					current = tmp[i].Symbol;
			}

			if ( row < 0 )
			{
				// no empty row found, check binary symbols
				analog = false;
				tmp = this.ConfigItem.GetDigitalSignals( IoConfiguration.SignalFilter.Used, true ) as IoConfiguration.CSDReqSymbol[];
				current = tmp.Length > 0 ? tmp[0].Symbol : "";
				for ( int i = 0 ; i < tmp.Length ; i++ )
				{
					if ( tmp[i].Symbol == "" )
					{
						row = i;
						break;
					}
					else
						current = tmp[i].Symbol;
				}
			}

			// When both lists are full, focus falls back to the first analog row, while current
			// keeps the last binary symbol.
			if ( row < 0 )
			{
				// no empty row found, insert at top
				row = 0;
				analog = true;
			}

			if ( analog )
			{
				this.gridTB.Selected = true;
				gridDA.Grid.FocusedRowHandle = row;
			}
			else
			{
				this.gridBB.Selected = true;
				gridDB.Grid.FocusedRowHandle = row;
			}

			
			EditSymbolForm form = this.GetSymbolForm();
			// Unlike the grid button, which opens the dialog modally as editable, this opens it
			// modeless with IsReadOnly set and automatic data type.
			form.IsReadOnly = true;
            form.BlockReq = qualelia.Client.IoManager.DataTypeMode.Auto;
			form.CurrentSymbol = current;
			form.Show();
			form.Activate();
		}

        public virtual IoConfiguration.ModuleType GetInterfaceType()
        {
            return this.ConfigItem.IoModuleType;
        }

        /// <summary>
        /// insert one symbol into grid
        /// </summary>
        public virtual bool AddSymbol( string symbol, IoConfiguration.CSDisplayEntry display )
        {
            GridView grid = null;
            bool switchedTab = false;
            // Binary entries target the binary grid and all others the analog grid; the matching
            // tab is selected if it was not already, and that switch is recorded.
            if ( display.IsBinary )
            {
                if ( !this.gridBB.Selected )
                {
                    this.dataTabs.SelectedTab = this.gridBB;
                    switchedTab = true;
                }
                grid = this.gridDB.Grid;
            }
            else
            {
                if ( !this.gridTB.Selected )
                {
                    this.dataTabs.SelectedTab = this.gridTB;
                    switchedTab = true;
                }
                grid = this.gridDA.Grid;
            }

            int index = grid.FocusedRowHandle;
            // After a tab switch the focused row is ignored and the first row whose Symbol cell is
            // null or empty is used instead; if there is none, an error box is shown and nothing
            // is added.
            if ( switchedTab )
            {
                // search for empty row
                bool found = false;
                GridColumn colSymbol = grid.Columns["Symbol"];
                for ( int i = 0; i < grid.DataRowCount; i++ )
                {
                    object val = grid.GetRowCellValue( i, colSymbol );
                    if ( val == null || val.ToString() == "" )
                    {
                        index = i;
                        grid.FocusedRowHandle = index;
                        found = true;
                        break;
                    }
                }
                if ( !found )
                {
                    System.Windows.Forms.MessageBox.Show( this.ParentForm, MultiLanguageSupport.GetString( "NoMoreFreeSignals" ),
                        this.ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
                    return false;
                }
            }
            // A negative focused handle, meaning no focused row, falls back to row 0.
            if ( index < 0 )
            {
                index = 0;
                grid.FocusedRowHandle = index;
            }


            IoConfiguration.CSDReqSignal data = grid.GetRow( index ) as IoConfiguration.CSDReqSignal;
            if ( data == null )
                return false;

            // add
            data.Symbol = symbol;
            grid.SetRowCellValue( index, grid.Columns["Symbol"], data.Symbol );

             
            if ( !display.IsBinary )
            {
                // The channel is looked up by the symbol's first two characters; only a digital
                // channel takes the entry's data type, and any other or missing channel gets
                // CanAttribute.
                IoConfiguration.CSDChannel channel = (this.ConfigItem as IoConfiguration.CSDRequestModule).GetReqChannel( symbol.Substring(0, 2) );
                if (channel != null && channel.ChannelType == IoConfiguration.CSDCChannelType.DIGITAL)
                {
                    data.DataType = display.DataType;
                }
                else
                    data.DataType = qualelia.DataType.CanAttribute;
            }
            
            // next index
            index++;
            // Focus moves one row down; past the last row it wraps to row 0 of the other grid.
            // Example: in a grid with 8 rows, adding at index 7 gives index 8, which equals
            // DataRowCount, so focus moves to the other tab's first row.
            if ( index == grid.DataRowCount )
            {
                // switch gridView
                if ( this.gridBB.Selected )
                {
                    grid = this.gridDA.Grid;
                    this.gridTB.Selected = true;
                }
                else
                {
                    grid = this.gridDB.Grid;
                    this.gridBB.Selected = true;
                }
                grid.FocusedRowHandle = -1;
                index = 0;
            }
            grid.FocusedRowHandle = index;

            return true;
        }

		private void grid_DragOver(object sender, DragEventArgs e)
		{
            e.Effect = DragDropEffects.None;
            
            if (this.ConfigItem.IsReadOnly)
                return;

            // Effect stays None unless the data decodes to an entry and the pointer is over a row.
            IoConfiguration.CSDisplayEntry des = dropHelper.GetValue( e.Data );
			if ( des != null )
			{
				bool analogSymbol = !des.IsBinary;

				// check location of cursor, tab control and grid control
				EditGridControl control = sender as EditGridControl;
                // The sender is the tab control: only the matching tab is selected, and the drop
                // stays refused.
                if (control == null)
                {
                    if (analogSymbol)
                        this.dataTabs.SelectedTab = this.gridTB;
                    else
                        this.dataTabs.SelectedTab = this.gridBB;
                    return;
                }

				GridView grid = control.Grid;

				// check if correct control
				if ( ( control == this.gridDB ) == analogSymbol )
				{
                    // switch to correct control
                    if (analogSymbol)
                    {
                        this.dataTabs.SelectedTab = this.gridTB;
                        grid = this.gridDA.Grid;
                    }
                    else
                    {
                        this.dataTabs.SelectedTab = this.gridBB;
                        grid = this.gridDB.Grid;
                    }
				}

				// Hit testing uses coordinates relative to the sender control, even when the view
				// comes from the other grid.
				GridHitInfo hit = grid.CalcHitInfo( control.PointToClient( new Point( e.X, e.Y ) ) );
				if ( hit.IsValid && hit.InRow )
				{
                    e.Effect = e.AllowedEffect;
				}
				this.ParentForm.Activate();
			}
		}

		private void grid_DragDrop(object sender, DragEventArgs e)
		{
            if (this.ConfigItem.IsReadOnly)
                return;

            IoConfiguration.CSDisplayEntry des = dropHelper.GetValue( e.Data );
			if ( des != null )
			{
				// check location of cursor, tab control and grid control
				EditGridControl control = sender as EditGridControl;
				GridView grid = control.Grid;
				bool analogSymbol = !des.IsBinary;

				// check if correct control
				if ( ( control == this.gridDB ) == analogSymbol )
				{
                    // switch to correct control
                    if (analogSymbol)
                    {
                        this.dataTabs.SelectedTab = this.gridTB;
                        grid = this.gridDA.Grid;
                    }
                    else
                    {
                        this.dataTabs.SelectedTab = this.gridBB;
                        grid = this.gridDB.Grid;
                    }
				}

                // Entries that are not readable are rejected with a message after the tab switch
                // and before any row is touched.
                if (!des.IsReadable)
                {
                    System.Windows.Forms.MessageBox.Show(
                        MultiLanguageSupport.GetString("ErrSDSymbolNotSupported", des.ParentAddress, des.GetFullSymbolName()));
                    return;
                }

				GridHitInfo hit = grid.CalcHitInfo( control.PointToClient( new Point( e.X, e.Y ) ) );
				if ( hit.IsValid && hit.InRow )
				{
                    // Because the matching tab is already selected at this point, AddSymbol sees
                    // no tab switch and writes into this focused row.
                    grid.FocusedRowHandle = hit.RowHandle;

					// get full path
                    string symbol = this.dropHelper.GetPlcId(des.Parent.Parent.Parent as IoConfiguration.CSDPlc) + "\\" + des.GetFullSymbolName();

                    this.AddSymbol(symbol, des);

                    // focus main wdw when in CFC
                    FocusWindowIfInCFC();
				}
			}
		}

        void FocusWindowIfInCFC()
        {
            // Walks the top-level windows; the callback brings the first one whose title starts
            // with "CFC" to the foreground.
            WindowsAPI.EnumWindows(EnumWindowProcess, 0);
        }

        // See whether this is one of the windows we are interested in
        static bool EnumWindowProcess(IntPtr hWnd, int lparam)
        {
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(1000);
            WindowsAPI.GetWindowText(hWnd, buffer, buffer.Capacity);
            // The title is read into a buffer of up to 1000 characters; returning false ends
            // EnumWindows at the first match.
            if (buffer.ToString().StartsWith("CFC"))
            {
                WindowsAPI.SetForegroundWindow(hWnd);
                return false; // Stop looking
            }
            return true; // Keep looking
        }
	}
}
