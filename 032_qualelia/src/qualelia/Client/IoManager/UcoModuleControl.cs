/*
 * Extends the module control with encoder-file commands, filtered and custom-sorted channel grids,
 * and a reset-counters tab. The constructor subscribes four encoder handlers to Shared.Client
 * events and fires the restore event at once; Dispose unsubscribes them. Loading, creating and
 * editing an encoder all end in TryLoadEncoderFile(path, title), which parses the file, copies it
 * into the local UCO folder and sends it to the server. The reset tab appears only in Vis mode and
 * is always kept last. Its button sends a ResetError diagnostic XML document to the unit.
 */
using qualelia.Data;
using qualelia.Properties;

namespace qualelia.Client.IoManager
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Windows.Forms;
    using qualeliaCCPlayer;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraEditors.Repository;
    using qualelia.IoConfiguration;
    using System.Collections.Generic;
    using qualelia.Utility;
    using System.IO;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using qualelia.IoConfiguration.Diagnostic;
    using qualelia.IoConfiguration.Exceptions;
    using DevExpress.XtraGrid;

    using qualeliaShared.ML;

    /// <summary>
    /// Summary description for ModuleControl.
    /// </summary>
    class UcoModuleControl : PaduSitSubModuleWithResetControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created lazily in RefreshTab and only removed from _tabControl outside Vis mode, so it
        /// is reused later.
        /// </summary>
        private Crownwood.DotNetMagic.Controls.TabPage resetTab;
        private ResetGrid resetGrid;

        public UcoModuleControl() : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            ApplyShowColumns(ChannelCount);

            // Because these are subscriptions on a shared object, the control stays reachable
            // through them until Dispose removes them.
            Shared.Client.TryRestoreEncoderFilepath += TryRestoreEncoderFilepath;
            Shared.Client.TryLoadEncoderFile += TryLoadEncoderFile;
            Shared.Client.TryEditEncoderFile += TryEditEncoderFile;
            Shared.Client.TryCreateEncoderFile += TryCreateEncoderFile;

            // Raising the event runs every current subscriber, this instance's handler included,
            // and the returned path is discarded here.
            Shared.Client.TryRestoreEncoderFilepath();

            // manual sorting of digital columns, the position is more important than the alphabetical order
            digitalGrid.CustomColumnSort += new CustomColumnSortEventHandler(OnCustomColumnSort);

            // filter rows for Sine Cosine Encoder
            ((GridView)analogGrid.View).CustomRowFilter += new RowFilterEventHandler(OnCustomRowFilter);
            ((GridView)digitalGrid.View).CustomRowFilter += new RowFilterEventHandler(OnCustomRowFilter);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handlers are removed before the base dispose runs, so shared events stop
                // calling into this control first.
                Shared.Client.TryRestoreEncoderFilepath -= TryRestoreEncoderFilepath;
                Shared.Client.TryLoadEncoderFile -= TryLoadEncoderFile;
                Shared.Client.TryEditEncoderFile -= TryEditEncoderFile;
                Shared.Client.TryCreateEncoderFile -= TryCreateEncoderFile;

                // Disposes the reset tab itself only while it is detached from _tabControl.
                if (resetTab != null && !_tabControl.TabPages.Contains(resetTab))
                {
                    resetTab.Dispose();
                    resetTab = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UcoModuleControl));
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
            this.Name = "UcoModuleControl";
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
            base.PropertyGrid_PropertyValueChanged(s, e);
            string label = e.ChangedItem.PropertyDescriptor.Name;
            // Only these three properties change the layout of the property grid and of the
            // channel grids.
            if (label == "ShowEncoderInputs" || label == "EncoderTypeDisplayString" || label == "Mode")
            {
                TipPropXmlDescriptor xdesc = e.ChangedItem.PropertyDescriptor as TipPropXmlDescriptor;
                if (xdesc != null && label == "EncoderTypeDisplayString")
                {
                    // Only the encoder type change goes on to update the descriptor's common part.
                    xdesc.XElement.UpdateCommonPart();
                }
                // The category and item labels are saved before DisplayModuleProperties rebuilds
                // the property grid, so the same-named item can be selected again afterwards.
                string parentName = propGrid.SelectedGridItem.Parent.Label;
                string selItemName = propGrid.SelectedGridItem.Label;

                DisplayModuleProperties();

                analogGrid.RefreshGrid();
                digitalGrid.RefreshGrid();

                // restore grid selection if the category changed
                try
                {
                    // Any exception here, for example from a missing parent item, is caught and
                    // ignored, leaving the selection as it is.
                    if (propGrid.SelectedGridItem.Parent.Label != parentName)
                    {
                        foreach (GridItem parent in propGrid.SelectedGridItem.Parent.Parent.GridItems)
                        {
                            if (parent.Label == parentName)
                            {
                                foreach (GridItem child in parent.GridItems)
                                {
                                    if (child.Label == selItemName)
                                    {
                                        propGrid.SelectedGridItem = child;
                                        break;
                                    }
                                }
                                // The search stops at the first category with the saved name,
                                // whether or not a matching child was found.
                                break;
                            }
                        }
                    }

                }
                catch (Exception)
                {
                }
            }
        }

        private void OnCustomRowFilter(object sender, RowFilterEventArgs e)
        {
            GridView view = sender as GridView;
            if (view == null) return;

            // Only ChannelElement rows are decided here: hidden channels are filtered out. Other
            // rows are left unhandled, so the grid's default filtering applies.
            ChannelElement elem = view.DataController.GetListSourceRow(e.ListSourceRow) as ChannelElement;
            if (elem != null)
            {
                bool hideChanel = elem.Hidden;
                e.Visible = !hideChanel;
                e.Handled = true;
            }
        }

        protected override bool ShowSignalCollectionGrids(bool isSin)
        {
            // In Acq mode, isSin alone forces the grids on; every other case defers to the base
            // rule.
            if (isSin)
            {
                if (_inputMode == InputTypeMode.Acq)
                    return true;
            }
            return base.ShowSignalCollectionGrids(isSin);
        }

        protected override void OnCollectionDataGridFormatCondition(GridView view, FormatConditionEventArgs e)
        {
            if (e.Column == null) return;

            // get XElement for this row
            XElement elem = view.GetRow(e.RowHandle) as XElement;
            if (elem != null)
            {
                if (e.Column.FieldName == "DebounceFilterAsString" || e.Column.FieldName == "DebounceTime")
                {
                    // Debounce cells are disabled for signal numbers 8 and above.
                    e.Disabled = ((NodeElement)elem).Id.SignalNr >= 8;
                }
            }
            // The base formatting is consulted only while the cell is still enabled.
            if (!e.Disabled)
            {
                base.OnCollectionDataGridFormatCondition(view, e);
            }
        }

        #region sorting of analog and digital grid
        void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // In Vis mode, rows keep the order of the list source.
            if (_inputMode == InputTypeMode.Vis)
            {
                // sort by rowhandle
                int result = e.ListSourceRowIndex1 - e.ListSourceRowIndex2;
                e.Result = (result < 0) ? -1 : (result > 0) ? 1 : 0;
            }
            else
            {
                // Outside Vis mode, rows are ordered first by the group from ConvertRow and then
                // by list index within a group. The results are always -1, 0 or 1.
                int rowHandle1 = ConvertRow(e.ListSourceRowIndex1);
                int rowHandle2 = ConvertRow(e.ListSourceRowIndex2);
                if (rowHandle1 == rowHandle2)
                {
                    int result = e.ListSourceRowIndex1 - e.ListSourceRowIndex2;
                    e.Result = (result < 0) ? -1 : (result > 0) ? 1 : 0;
                }
                else
                {
                    e.Result = (rowHandle1 < rowHandle2) ? -1 : 1;
                }
            }
            e.Handled = true;
        }

        // this code is for sorting the Sin/Cos signals as follows (RH = rowhandle)
        // AnalogRH   DigitalRH
        //  0           10 A+     would be after analog normal (RH < 8)
        //  1           11 B+
        //  2           12 Z+
        //  3           13 A-
        //  4           14 B-
        //  5           15 Z-
        //  6(7)          8 Hw B    would be between analag normal (RH < 8) and Z+
        //  8(9)          9 Hw Z
        
        int ConvertRow(int rowHandle)
        {
            // The handle is split into tens and units. Traced through the code: 0–7 give 0; 10–14
            // give 1; 15 gives 5; 8, 9 and 16–19 give 6; 20–24 give 2.
            int quotient = rowHandle / 10;
            int remainder = rowHandle % 10;

            // analog
            if (quotient == 0 && remainder < 8)
                return 0;  // signals 1-8 are analog normal

            if (remainder < 5)
                return quotient;

            if (remainder == 5)
                return 5;         // signals RH 15

            return 6;  // other cases 8,9
        }
        #endregion

        #region IDriver implementations

        protected string TryRestoreEncoderFilepath()
        {
            // The local UCO folder is returned even when the copy fails, because copy errors are
            // ignored.
            string deflt = ClientPath.GetAbsolutePath("UCO");
            try
            {
                Shared.Main.CopyManyFiles(deflt, "%serverpath%ConfigTemplates\\UCO", new string[] { "*.xml" });
            }
            catch (Exception) { }

            return deflt;
        }

        /// <summary>
        /// The first parameter holds the path of the file to load, and the second is the title used
        /// for its message boxes.
        /// </summary>
        protected string TryLoadEncoderFile(string caption, string defaultpath)
        {
            try
            {
                // The file is parsed first. A file that cannot be read throws, and the catch block
                // shows the error and returns null.
                var info = UcoEncoderInfo.FromFile(caption);

                var deflt = ClientPath.GetAbsolutePath("UCO");
                // The file is copied only when its path differs, ignoring case, from its target in
                // the local UCO folder. If the user declines to overwrite an existing file, the
                // method returns null.
                var newpath = Path.Combine(deflt, Path.GetFileName(caption));
                // path has changed
                if (string.Compare(newpath, caption, true) != 0)
                {
                    // ask for permission to overwrite if file already exists
                    if (File.Exists(newpath) && MessageBox.Show(this, IoConfigStringLoader.GetString("Uco_OverwriteEncoder", info.EncoderName), defaultpath, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return null;
                    // yes sure, overwrite:
                    File.Copy(caption, newpath, true);
                }

                // make sure file is transferred to server
                Shared.Main.CopyFilesToServer("%serverpath%ConfigTemplates\\UCO", new string[] { newpath });
                // The encoder name is the result that callers receive.
                return info.EncoderName;
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, defaultpath, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        protected string TryLoadEncoderFile()
        {
            string text = null;
            OpenFileDialog dlg = new OpenFileDialog
            {
                Filter = StringLoader.GetString("XmlFileFilter"),
                Multiselect = false
            };
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                text = dlg.FileName;
            }

            // The dialog is disposed before loading starts, and a cancelled dialog leaves text
            // null, so the method returns null.
            dlg.Dispose();

            if (string.IsNullOrEmpty(text)) return null;

            string caption = IoConfigStringLoader.GetString("Uco_LoadEncoder");

            return TryLoadEncoderFile(text, caption);
        }

        protected string TryCreateEncoderFile()
        {
            string loadedEncoder = null;
            try
            {
                // The last folder used is kept in the profile under "UCO"/"FilePath" and defaults
                // to the Personal folder. It is updated after each save.
                using (RalsaVik.FormMain frm = new RalsaVik.FormMain(true))
                {
                    frm.FilePath = Profiler.ReadProfileString("UCO", "FilePath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        string newFile = frm.SavedEncoderFile;
                        Profiler.WriteProfileString("UCO", "FilePath", Path.GetDirectoryName(newFile));
                        string caption = IoConfigStringLoader.GetString("Uco_CreateEncoder");
                        loadedEncoder = TryLoadEncoderFile(newFile, caption);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, IoConfigStringLoader.GetString("Uco_CreateEncoder"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return loadedEncoder;
        }

        protected string TryEditEncoderFile(string caption)
        {
            // The parameter holds an encoder name. For "Enc1", the editor opens Enc1.xml from the
            // local UCO folder.
            if (string.IsNullOrEmpty(caption)) return null;
            try
            {
                var file = ClientPath.GetAbsolutePath("UCO");
                file = Path.Combine(file, caption + ".xml");
                using (RalsaVik.FormMain frm = new RalsaVik.FormMain(true))
                {
                    frm.FilePath = Profiler.ReadProfileString("UCO", "FilePath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    frm.FileToLoad = file;
                    // A saved result is loaded through the same copy-and-upload path as any other
                    // load; a cancelled editor returns null.
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        string newFile = frm.SavedEncoderFile;
                        Profiler.WriteProfileString("UCO", "FilePath", Path.GetDirectoryName(newFile));
                        string loadCaption = IoConfigStringLoader.GetString("Uco_EditEncoder");
                        return TryLoadEncoderFile(newFile, loadCaption);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, IoConfigStringLoader.GetString("Uco_EditEncoder"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }
        #endregion

        // handling of ResetCounters
        protected override void RefreshTab(bool updateGraphic)
        {
            base.RefreshTab(updateGraphic);

            // Resetting works only in Vis mode, so in any other mode the tab is detached and the
            // method stops.
            if (_inputMode != InputTypeMode.Vis) // can only reset in VIS mode
            {
                if (resetTab != null && _tabControl.TabPages.Contains(resetTab))
                    _tabControl.TabPages.Remove(resetTab); // hide the tab
                return;
            }

            if (resetTab == null)
            {
                resetGrid = new ResetGrid();
                // The handlers are attached once, when the grid is created, and the Layout handler
                // keeps the reset button sized to its column.
                resetGrid.TextBoxMultilineChanged += OnResetGridTextBoxMultilineChanged;
                resetGrid.ButtonEditInit += InitButtonEdit;
                resetGrid.ReturnElements += OnResetGridReturnElements;
                resetGrid.CalculateElements += CalculateCountersElements;
                resetGrid.AllowExpressionEvaluation = true;

                resetTab = new Crownwood.DotNetMagic.Controls.TabPage(StringLoader.GetString("GridResetCounters"), resetGrid, _tabControl.ImageList, 1);
                resetGrid.View.Layout += ResetViewLayout;
                
                _tabControl.TabPages.Add(resetTab);
            }
            else
            {
                if (!_tabControl.TabPages.Contains(resetTab))
                    _tabControl.TabPages.Add(resetTab);  // show the tab
            }

            // Keeps the tab last even when the base refresh has added tabs after it. For [mod,
            // analog, reset, digital], the reset tab is removed and appended after digital.
            if (_tabControl.TabPages.IndexOf(resetTab) != _tabControl.TabPages.Count - 1)  // if not last tab
            {
                _tabControl.TabPages.Remove(resetTab);  // move to last position
                _tabControl.TabPages.Add(resetTab);
            }

            resetGrid.UpdateGrid(_uscModule, false, updateGraphic, _inputMode);
        }

        private void OnResetGridReturnElements(object sender, ResetGrid.SetupArgs e)
        {
            // update columns
            e.View.StateName = _uscModule.ModuleType.ToString() + ".ResetCounterSignals";
            e.View.GridType = 1;

            e.View.ColumnSetup();

            // The visible widths add up to 1.0 (0.32 + 0.52 + 0.1 + 0.06); GroupName is hidden.
            e.View.SetColumns(new ColumnDefinition("NameWithoutPrefix", "Name", GridEditType.ReadOnly, 0.32f),
                              new ColumnDefinition("Info", "Expression", GridEditType.FixedText, 0.52f),
                              new ColumnDefinition("ManualReset", "ManualReset", GridEditType.Edit, 0.1f),
                              new ColumnDefinition("Active", "Active", GridEditType.Bool, 0.06f),
                              new ColumnDefinition("GroupName", "", GridEditType.Hidden, 0f, 0, true));
        }

        private NodeElement[] CalculateCountersElements(ResetGrid view, UscModule module, bool includeDI, InputTypeMode type, bool isSplit)
        {
            // In Acq mode, every node element of the first link is returned; otherwise the four
            // counters at indices 8–11 of the second link.
            if (type == InputTypeMode.Acq)
                return module.Links[0].NodeElements;

            int count = 4;
            int start = 8;
            NodeElement[] resetCounters = new NodeElement[count];
            Array.Copy(module.Links[1].NodeElements, start, resetCounters, 0, count);
            return resetCounters;
        }

        public override void RefreshGridsAndGraphic()
        {
            base.RefreshGridsAndGraphic();
            if (resetGrid != null)
            {
                resetGrid.ResizeGrid();
            }
        }

        void ResetViewLayout(object sender, EventArgs arg)
        {
            // update layout
            GridColumn column = resetGrid.View.Columns["ManualReset"];
            if (column != null && _resetButtonEdit != null)
            {
                // Keeps the reset button 20 pixels narrower than the visible width of its column.
                _resetButtonEdit.Buttons[0].Width = column.VisibleWidth - 20;
            }
        }

        private RepositoryItemButtonEdit _resetButtonEdit;
        private void InitButtonEdit(RepositoryItemButtonEdit ctl, GridColumn column, ColumnDefinition dataColumn)
        {
            // Repeated calls with the same editor are ignored, so the button and the click handler
            // are each added only once.
            if (_resetButtonEdit == ctl) return;
            _resetButtonEdit = ctl;
            _resetButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            _resetButtonEdit.Buttons.Clear();
            EditorButton button = new EditorButton(ButtonPredefines.Glyph, StringLoader.GetString("Reset"), column.VisibleWidth - 20, true, true, true, DevExpress.Utils.HorzAlignment.Center, null);

            _resetButtonEdit.Buttons.Add(button);
            _resetButtonEdit.ButtonClick += new ButtonPressedEventHandler(OnButtonClicked);
        }

        private void OnButtonClicked(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                ButtonEdit be = sender as ButtonEdit;
                if (be == null)
                    return;
                GridView view = resetGrid.View;
                // The hit test uses the editor's location to find the row whose button was
                // pressed; a click outside a row is ignored.
                GridHitInfo info = view.CalcHitInfo(be.Location);
                if (!info.InRow)
                    return;
                NodeElement elem = view.GetRow(info.RowHandle) as NodeElement;
                if (elem == null)
                    return;
                // For PaduS4XUcoDiag, signal 9 becomes 9 - 8 + 16 = 17; other module types send
                // the signal number unchanged.
                int resetCounterNumber = (int)elem.Id.SignalNr;
                if (_uscModule.ModuleType == ModuleType.PaduS4XUcoDiag)
                    resetCounterNumber = resetCounterNumber - 8 + 16;

                using (new WaitCursor())
                {
                    // The provider is fetched on every click, and if it is missing the click does
                    // nothing.
                    IDiagnoseProvider3 diag = Shared.Main.GetDiagnoseProvider(false) as IDiagnoseProvider3; // could have been set to null at any time on disconnect
                    if (diag == null) return;
                    UnitConfiguration unit = _uscModule as UnitConfiguration;
                    string str = String.Format("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n<Diagnostic>\r\n\t<ResetError Signal=\"{0}\"/>\r\n</Diagnostic>", resetCounterNumber);
                    // The port is derived from the unit index, so unit 2 gets 62100 + 2 = 62102.
                    // The command waits for up to 10 seconds.
                    SendXmlFileArgs args = new SendXmlFileArgs(unit.LogicalLocation.IpAddress, 62100 + unit.UnitIndex, str, TimeSpan.FromSeconds(10), false);
                    diag.DoCommandEx(DiagCommandType.DiagSendFile, args);

                    // Success is reported once the send returns without throwing.
                    MessageBox.Show(Shared.Main, StringLoader.GetString("ResetCounterOk"), _resetButtonEdit.Buttons[0].Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception exc)
            {
                // Any exception along the way is shown to the user with its message.
                MessageBox.Show(Shared.Main, StringLoader.GetString("ResetCounterFailed", exc.Message), _resetButtonEdit.Buttons[0].Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
