/*
 * Adds a frequency tab to the module control and narrows which channels the analog grid shows.
 * When the module is a PaduS4XSitC81Ch16Diag with ShowFreqSignals set and the input mode is Acq,
 * RefreshTab creates a second ResetGrid once and inserts its tab before the digital tab; otherwise
 * the tab is removed but kept for reuse. CalculateFrequencyElements feeds rows to both the analog
 * grid and the frequency grid by taking slices of the module's first link children. The analog
 * grid's Unit combobox is refilled by the static GenericGridView_ResizeGrid whenever the focused
 * row, the CurrentModeAsString cell or the signal set changes.
 */
namespace qualelia.Client.IoManager
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
    /// <summary>
    /// Summary description for ModuleControl.
    /// </summary>
    class PaduSitSubModuleWithFreqControl : PaduSitSubModuleControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created lazily in RefreshTab and only detached from _tabControl when hidden, so one
        /// instance is reused across show and hide cycles.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.TabPage _freqtab;
        private global::qualelia.Client.IoManager.ResetGrid _freqGrid;
        public PaduSitSubModuleWithFreqControl()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            this.InitializeComponent();

            // The analog grid takes its rows from the same slicing method as the frequency grid,
            // which tells the two grids apart by reference.
            this.analogGrid.CalculateElements += CalculateFrequencyElements;
            this.analogGrid.View.FocusedRowChanged += new FocusedRowChangedEventHandler(OnFocusedRowChange);
            this.analogGrid.View.CellValueChanged += new CellValueChangedEventHandler(View_CellValueChanged);
            ApplyShowColumns(ChannelCount);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes the frequency tab itself only while it is detached from _tabControl.
                if(this._freqtab != null && !_tabControl.TabPages.Contains(this._freqtab))
                {
                    this._freqtab.Dispose();
                    this._freqtab = null;
                }
                if (components != null) 
				{
					components.Dispose();
				}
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PaduSitSubModuleWithFreqControl));
            this._tabControl.SuspendLayout();
            this._modTab.SuspendLayout();
            this.analogTab.SuspendLayout();
            this.digitalTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tabControl
            // 
            this._tabControl.Name = "tabControl1";
            this._tabControl.Controls.SetChildIndex(this._modTab, 0);
            // 
            // _modTab
            // 
            this._modTab.Name = "modTab";
            this._modTab.Title = ((string)(resources.GetObject("modTab.Title")));
            this.propGrid.Name = "propGrid";
            this.groupBoxPicture.Name = "pictureBox1";
            this.analogTab.Name = "analogTab";
            this.analogTab.Title = ((string)(resources.GetObject("analogTab.Title")));
            this.digitalTab.Name = "digitalTab";
            this.digitalTab.Title = ((string)(resources.GetObject("digitalTab.Title")));
            this.analogGrid.Name = "analogGrid";
            this.digitalGrid.Name = "digitalGrid";
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "PaduSitSubModuleWithFreqControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this._tabControl.ResumeLayout(false);
            this._modTab.ResumeLayout(false);
            this.analogTab.ResumeLayout(false);
            this.digitalTab.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        protected override void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The base handler runs first, so the tab refresh below sees the state it leaves
            // behind.
            base.PropertyGrid_PropertyValueChanged(s, e);

            string label = e.ChangedItem.PropertyDescriptor.Name;
            // Resizes the frequency grid before RefreshTab, which then adds or removes the tab to
            // match the new flag.
            if (label == "ShowFreqSignals")
            {
                // update frequency tab
                if (_freqGrid != null)
                {
                    _freqGrid.ResizeGrid();
                }
                RefreshTab();
            }
            else if (label == "ShowCombinedSignals" || label == "Show100ASignals" || label == "Show1ASignals" || label == "Show625ASignals")
            {
                // possibly PADU SIT sub-modules changed visibility, so refresh datagrids
                RefreshTab();
                // The analog grid is resized after RefreshTab so it picks up the rows that the
                // refresh just recalculated.
                if (analogGrid != null)
                    analogGrid.ResizeGrid();
            }
        }

        protected override void RefreshTab(bool updateGraphic)
        {
            base.RefreshTab(updateGraphic);

            PaduS4XSitC81Ch16Diag sitDiag = _uscModule as PaduS4XSitC81Ch16Diag;
            // Everything below applies only to modules of the PaduS4XSitC81Ch16Diag class.
            if(sitDiag == null) return;

            if (((UscModule)sitDiag).ModuleType == IoConfiguration.ModuleType.PaduS4XSitC81Ch16Diag)
            {
                bool hasVisibleSignal = false;
                // Stops at the first GSignalConfiguration that is not hidden; if none is found,
                // the analog tab is removed.
                foreach (TreeListBase link in ((UscModule)sitDiag).GetVisibleLinks(_inputMode, updateGraphic))
                {
                    GSignalConfiguration sig = link as GSignalConfiguration;
                    if (sig != null && !sig.Hidden)
                    {
                        hasVisibleSignal = true;
                        break;
                    }
                }
                if (!hasVisibleSignal && _tabControl.TabPages.Contains(this.analogTab))
                    _tabControl.TabPages.Remove(this.analogTab);
            }

            // The frequency tab is shown only when both conditions hold; any other combination
            // takes the else branch and removes it.
            if (sitDiag.ShowFreqSignals && _inputMode == InputTypeMode.Acq)
            {
                if (_freqtab == null)
                {
                    // Both handlers are attached once, when the grid is first created, so later
                    // refreshes do not attach them again.
                    _freqGrid = new ResetGrid();
                    _freqGrid.ReturnElements += new EventHandler<ResetGrid.SetupArgs>(_freqGrid_ReturnElements);
                    _freqGrid.CalculateElements += CalculateFrequencyElements;

                    _freqtab = new Crownwood.DotNetMagic.Controls.TabPage(StringLoader.GetString("GridFrequency"), _freqGrid, _tabControl.ImageList, 0);
                }

                if (!_tabControl.TabPages.Contains(_freqtab))
                {
                    // IndexOf returns -1 when the digital tab is absent, and both -1 and 0 fall
                    // through to Add. For tabs [mod, analog, digital], index 2 puts the frequency
                    // tab between analog and digital.
                    int index = _tabControl.TabPages.IndexOf(digitalTab);
                    if (index > 0) _tabControl.TabPages.Insert(index, _freqtab);
                    else _tabControl.TabPages.Add(_freqtab);
                }
                _freqGrid.UpdateGrid(_uscModule, true, updateGraphic, _inputMode);
            }
            else
            {
                // The tab is only removed, not disposed, so the next refresh can insert the same
                // tab and grid again.
                if (_freqtab != null && _tabControl.TabPages.Contains(_freqtab))
                    _tabControl.TabPages.Remove(_freqtab);
            }
        }

        private void _freqGrid_ReturnElements(object sender, ResetGrid.SetupArgs e)
        {
            var view = e.View;
            // A separate state name keeps locked and unlocked layouts apart, for example
            // "PaduS4XSitC81Ch16Diag.Frequency.Locked".
            view.StateName = _uscModule.ModuleType.ToString() + ".Frequency";
            view.GridType = 3;
            ILockableModule lockable = _uscModule as ILockableModule;
            bool locked = lockable != null && lockable.IsLocked;
            if (locked)
            {
                view.StateName = view.StateName + ".Locked";
            }
            view.ColumnSetup();
            // The four positive widths add up to 1.0 (0.64 + 0.1 + 0.2 + 0.06). When the module is
            // locked, the mode column is read-only.
            view.SetColumns(new ColumnDefinition("NameWithoutPrefix", "Name", GridEditType.ReadOnly, 0.64f),
                            new ColumnDefinition("Unit", "Unit", GridEditType.Default, 0.1f),
                            new ColumnDefinition("FreqModeAsString", "SitFreqMode", locked ? GridEditType.ComboBoxReadOnly : GridEditType.ComboBox, 0.2f),
                            new ColumnDefinition("Active", "Active", GridEditType.Bool, 0.06f),
                            new ColumnDefinition("Comment1", "Comment1", GridEditType.Comment, -0.2f),
                            new ColumnDefinition("Comment2", "Comment2", GridEditType.Comment, -0.2f),
                            new ColumnDefinition("VisualMin", "VisualMin", GridEditType.Default, -0.12f),
                            new ColumnDefinition("VisualMax", "VisualMax", GridEditType.Default, -0.12f),
                            new ColumnDefinition("ScaleGain", "Gain", GridEditType.Float, -0.12f),
                            new ColumnDefinition("ScaleOffset", "Offset", GridEditType.Float, -0.12f));
        }

        private NodeElement[] CalculateFrequencyElements(ResetGrid grid, UscModule module, bool includeDI, InputTypeMode type, bool isSplit)
        {
            int nVisibleElements = 0;
            int currentModeIx = 0;
            NodeElement[] filteredSignals;
            if (module.ModuleType == ModuleType.PaduS4XSitC81Ch16Diag)
            {
                if (grid == analogGrid)
                {
                    // For the analog grid, this assumes at least 12 children that are all
                    // GSignalConfiguration, and it keeps only those that are not hidden.
                    TreeListBase[] links = module.Links[0].Children;
                    List<NodeElement> collChannels = new List<NodeElement>(12);
                    for (int i = 0; i < 12; i++)
                    {
                        if (!(links[i] as GSignalConfiguration).Hidden)
                        {
                            collChannels.Add((NodeElement)links[i]);
                        }
                    }
                    return collChannels.ToArray();
                }
                // Any other grid gets the three children that start at index 12, that is children
                // 12, 13 and 14.
                nVisibleElements = 3;
                currentModeIx = 12;
            }
            else
            {
                // this is within PADU module
                nVisibleElements = module.Links[0].Children.Length / 2;
                // The children are split in half. With 16 children, the analog grid gets indices
                // 0–7 and the other grid gets 8–15.
                currentModeIx = (grid == analogGrid) ? 0 : nVisibleElements;
            }

            filteredSignals = new NodeElement[nVisibleElements];
            Array.Copy(module.Links[0].Children, currentModeIx, filteredSignals, 0, nVisibleElements);
            return filteredSignals;
        }

        public override void RefreshGridsAndGraphic()
        {
            base.RefreshGridsAndGraphic();
            // The frequency grid exists only after its tab has first been shown, hence the null
            // check.
            if (_freqGrid != null) _freqGrid.ResizeGrid();
        }

        public override void Signals_Changed(object s, object args)
        {
            base.Signals_Changed(s, args);

            // update Unit combobox
            GenericGridView_ResizeGrid(this.analogGrid);
        }

        void View_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Only a change to the mode column can change the valid units, so other cell edits
            // leave the combobox alone.
            if (e.Column.FieldName == "CurrentModeAsString")
                // update Unit combobox
                GenericGridView_ResizeGrid(this.analogGrid);
        }

        void OnFocusedRowChange(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            GenericGridView_ResizeGrid(this.analogGrid); 
        }

        // moved here as this is also used by PADU SIT Acq
        public static void GenericGridView_ResizeGrid(ResetGrid grid)
        {
            // Returns silently if the grid has no view, no Unit column, or a Unit editor that is
            // not a combobox.
            var view = grid.View;
            if (view == null) return;

            GridColumn unitColumn = view.Columns["Unit"];
            if (unitColumn == null) return;

            var repo = unitColumn.ColumnEdit as RepositoryItemComboBox;
            if (repo == null) return;

            // The editor is shared by the whole column, so its items are rebuilt to match the row
            // that has focus.
            repo.Items.Clear();
            AnalogInSignalConfiguration anaConf = view.GetRow(view.FocusedRowHandle) as AnalogInSignalConfiguration;
            if (anaConf != null)
            {
                bool isPeriod = anaConf.IsPeriod;
                // Analog input rows get the frequency unit table: the first flag is true for
                // non-period signals and the second is true for period signals.
                foreach (string unit in XmlUCODescriptor.GetFrequencyUnitTable(!isPeriod, isPeriod))
                {
                    repo.Items.Add(unit);
                }
            }
            else
            {
                // Any other focused row, or no focused row at all, falls back to the unit table of
                // the grid's configuration.
                foreach (string unit in XmlUCODescriptor.GetUnitTable(grid.Configuration as UnitConfiguration))
                {
                    repo.Items.Add(unit);
                }
            }
        }

        protected override bool ShowSignalCollectionGrids(bool isSin)
        {
            // All four conditions must hold; in particular, a null module yields false.
            return isSin && _uscModule != null && _uscModule.ModuleType == ModuleType.PaduS431I01Diag && _inputMode == InputTypeMode.Acq;
        }

        protected override void OnCollectionDataGridFormatCondition(GridView view, FormatConditionEventArgs e)
        {
            if (e.Column != null)
            {
                if (e.Column.FieldName == "DebounceFilterAsString" || e.Column.FieldName == "DebounceTime")
                {
                    NodeElement elem = view.GetRow(e.RowHandle) as NodeElement;
                    if (elem != null)
                    {
                        // Debounce cells are disabled for signal numbers 4 and above; rows that
                        // are not NodeElement are left unchanged.
                        if (elem.Id.SignalNr >= 4)
                            e.Disabled = true;
                    }
                }
            }
        }
    }
}
