/*
 * Adds a reset-signal tab to the base sub-module control and drives its grid. Init builds the
 * reset grid and tab on the first Reset display, keeps that tab last, and detaches it in other
 * modes. The grid gets its columns from resetGridControl_GenericGridControl and its rows from
 * GetModuleLinks, which slices the module's connection array by module type and by which grid
 * asks. The ManualReset button editor is captured when the grid creates it and is resized on every
 * grid layout. A click on that button sends a diagnostic XML ResetError command for the row's
 * signal to the current device and reports the outcome in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using System.Data;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using qualelia.Utility;
using DevExpress.XtraEditors.Repository;

namespace qualelia.Client.IoManager
{
    internal class PaduSitSubModuleWithResetControl : PaduSitSubModuleControl
    {
        private System.ComponentModel.IContainer components = null;
        private Crownwood.DotNetMagic.Controls.TabPage tabPage3;
        /// <summary>
        /// Null until Init first runs in Reset mode, then reused for the lifetime of the control.
        /// </summary>
        private SitResetGridControl resetGridControl;
        /// <summary>
        /// Captured in resetGridControl_UnboundColumnRepEditCreated; Grid_Layout resizes its button
        /// and the click handler reuses its caption as the message box title.
        /// </summary>
        RepositoryItemButtonEdit repItemButtonManualReset = null;

        #region ctor

        public PaduSitSubModuleWithResetControl()
            : base()
        {
            InitializeComponent();
            // The digital grid shares the same FilteringApplied handler as the reset grid, so
            // Active edits on Sitput modules are treated alike in both.
            digitalGrid.FilteringApplied += analogGrid_FilteringApplied;
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only a reset tab that is currently detached from modTab is disposed here; an
                // attached one stays in modTab's page collection.
                if (tabPage3 != null && !modTab.TabPages.Contains(tabPage3))
                {
                    tabPage3.Dispose();
                    tabPage3 = null;
                }

                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PaduSitSubModuleWithResetControl));
            this.modTab.SuspendLayout();
            this.modTabPage.SuspendLayout();
            this.analogTab.SuspendLayout();
            this.digitalTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // modTab
            // 
            this.modTab.Name = "tabControl1";
            this.modTab.Controls.SetChildIndex(this.modTabPage, 0);
            this.modTabPage.Name = "modTab";
            this.modTabPage.Title = ((string)(resources.GetString("modTab.Title")));
            // 
            // propGrid
            // 
            this.propGrid.Name = "propGrid";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Name = "pictureBox1";
            // 
            // analogTab
            // 
            this.analogTab.Name = "analogTab";
            this.analogTab.Title = ((string)(resources.GetString("analogTab.Title")));
            // 
            // digitalTab
            // 
            this.digitalTab.Name = "digitalTab";
            this.digitalTab.Title = ((string)(resources.GetString("digitalTab.Title")));
            // 
            // analogGrid
            // 
            this.analogGrid.Name = "analogGrid";
            // 
            // digitalGrid
            // 
            this.digitalGrid.Name = "digitalGrid";
            // 
            // PaduSitSubModuleWithResetControl
            // 
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "PaduSitSubModuleWithResetControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.modTab.ResumeLayout(false);
            this.modTabPage.ResumeLayout(false);
            this.analogTab.ResumeLayout(false);
            this.digitalTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        protected override void Init(bool fillControls)
        {
            base.Init(fillControls);

            if (curTab == displayMode.Reset)
            {
                // The first Reset display creates the grid and tab and wires their events; later
                // displays reuse the tab and re-add it if it was removed.
                if (tabPage3 == null)
                {
                    resetGridControl = new SitResetGridControl();
                    resetGridControl.GenericGridControl += new EventHandler<GenericGridControlParameters>(resetGridControl_GenericGridControl);
                    resetGridControl.FilteringApplied += analogGrid_FilteringApplied;
                    resetGridControl.UnboundColumnRepEditCreated += resetGridControl_UnboundColumnRepEditCreated;
                    resetGridControl.ModuleLinksRequested += GetModuleLinks;
                    resetGridControl.ItemRepositoryCreated = true;

                    tabPage3 = new Crownwood.DotNetMagic.Controls.TabPage(
                        qualelia.Utility.Translator.Translate("GridResetSignalError"), resetGridControl, modTab.ImageList, 1);

                    // Every grid layout pass re-fits the ManualReset button to its column width.
                    resetGridControl.Grid.Layout += new EventHandler(Grid_Layout);
                    modTab.TabPages.Add(tabPage3);
                }
                else if (!modTab.TabPages.Contains(tabPage3))
                {
                    modTab.TabPages.Add(tabPage3);
                }
                // For SitModuleSubModule the digital tab is dropped while reset signals are shown.
                if (curModule is SitModuleSubModule && modTab.TabPages.Contains(digitalTab))
                    modTab.TabPages.Remove(digitalTab);
                //at the -end- position
                if (modTab.TabPages.IndexOf(tabPage3) != modTab.TabPages.Count - 1)
                {
                    modTab.TabPages.Remove(tabPage3);
                    modTab.TabPages.Add(tabPage3);
                }
                resetGridControl.FillInfoForModule(curModule, false, fillControls, curTab);
            }
            else
            {
                // Outside Reset mode the tab is only detached, so the same grid instance comes
                // back on the next Reset display.
                if (tabPage3 != null && modTab.TabPages.Contains(tabPage3))
                    modTab.TabPages.Remove(tabPage3);
            }
        }

        void resetGridControl_GenericGridControl(object sender, GenericGridControlParameters e)
        {
            GridParams p = e.gridParams;
            // The table name keys the stored layout, for example "SitModule.ResetSignals", or
            // "SitModule.ResetSignals.Locked" for a Sitput sub-module, so the two kinds keep
            // separate layouts.
            p.TableName = String.Format("{0}.ResetSignals", curModule.ModuleType);
            p.LayoutVersion = 1;

            IoModuleSubModuleSit subModule = curModule as IoModuleSubModuleSit;
            bool isSitput = subModule != null && subModule.IsSitput;
            if (isSitput)
                p.TableName += ".Locked";
            // InitTable runs only after the name is final, because the Sitput suffix changes it.
            p.InitTable();

            if (curModule.ModuleType == ModuleType.SitModule)
            {
                // Column widths add up to 1.0 (0.32 + 0.52 + 0.1 + 0.06); SitModule adds a
                // GroupName column with zero width. Active uses the GridEdit_Get_hide edit type
                // for Sitput sub-modules and a combo box otherwise.
                p.AddGridColumnParams(
                    new GridColumnParams("NameWithoutPrefix", "Name", GridEditType.GridEdit_ReadOnly_Text, 0.32f),
                    new GridColumnParams("Info", "Expression", GridEditType.GridEdit_Link, 0.52f),
                    new GridColumnParams("ManualReset", "ManualReset", GridEditType.GridEdit_Button, 0.1f),
                    new GridColumnParams("Active", "Active", isSitput ? GridEditType.GridEdit_Get_hide : GridEditType.GridEdit_ComboBox, 0.06f),
                    new GridColumnParams("GroupName", "", GridEditType.GridEdit_NoEdit, 0, 0, true)
                );
            }
            else
            {
                p.AddGridColumnParams(
                    new GridColumnParams("NameWithoutPrefix", "Name", GridEditType.GridEdit_ReadOnly_Text, 0.32f),
                    new GridColumnParams("Info", "Expression", GridEditType.GridEdit_Link, 0.52f),
                    new GridColumnParams("ManualReset", "ManualReset", GridEditType.GridEdit_Button, 0.1f),
                    new GridColumnParams("Active", "Active", isSitput ? GridEditType.GridEdit_Get_hide : GridEditType.GridEdit_ComboBox, 0.06f)
                );
            }
        }

        private IoModuleInfoEntry[] GetModuleLinks(
            SitResetGridControl sender, IoModuleSubModule subModule, bool analog,
            displayMode mode, bool resetSignalsGridControl)
        {
            // Signals mode returns every connection of the first link; the other modes work on the
            // second link.
            if (mode == displayMode.Signals)
                return subModule.Links[0].Connections;

            int arrLength = 0;
            int index = 0;
            // Most module types take a slice: the digital grid gets the first block and any other
            // grid gets the block after it. For SitModuleSplitDest, the digital grid copies 32
            // entries from index 0 and the reset grid copies 8 from index 32. Types not listed
            // leave arrLength at 0 and get an empty array.
            switch (subModule.ModuleType)
            {
                case ModuleType.SitPadu:
                case ModuleType.SitPaduSurround:
                    return subModule.Links[1].Connections;

                case ModuleType.SitFvs:
                    arrLength = 16;
                    index = (sender == digitalGrid) ? 0 : 16;
                    break;

                case ModuleType.SitModule:
                    arrLength = (sender == digitalGrid) ? 4 : 1;
                    index = (sender == digitalGrid) ? 0 : 4;
                    break;

                case ModuleType.SitModuleSplitDest:
                    arrLength = (sender == digitalGrid) ? 32 : 8;
                    index = (sender == digitalGrid) ? 0 : 32;
                    break;

                case ModuleType.SitModuleSplitSource:
                    arrLength = (sender == digitalGrid) ? 16 : 4;
                    index = (sender == digitalGrid) ? 0 : 16;
                    break;

                case ModuleType.SitFlex:
                    arrLength = (sender == digitalGrid) ? 4 : 2;
                    index = (sender == digitalGrid) ? 0 : 4;
                    break;
            }

            IoModuleInfoEntry[] links = new IoModuleInfoEntry[arrLength];
            // Array.Copy throws if Connections holds fewer than index + arrLength entries.
            Array.Copy(subModule.Links[1].Connections, index, links, 0, arrLength);
            return links;
        }

        public override void ReleaseResources()
        {
            base.ReleaseResources();

            // The reset grid exists only after a Reset display, so its repository is released only
            // when it was created.
            if (resetGridControl != null)
                resetGridControl.DisposeItemRepository();
        }

        public override void modTab_TabIndexChanged(object sender, object e)
        {
            base.modTab_TabIndexChanged(sender, e);

            // After a tab change, the analog grid is resized with the shared helper from the
            // frequency control.
            PaduSitSubModuleWithFreqControl.GenericGridView_ResizeGrid(analogGrid);
        }

        void Grid_Layout(object sender, EventArgs e)
        {
            GridColumn col = resetGridControl.Grid.Columns["ManualReset"];
            if (col != null && repItemButtonManualReset != null)
            {
                // Keeps the button 20 pixels narrower than its column; a 120-pixel column gives a
                // 100-pixel button.
                repItemButtonManualReset.Buttons[0].Width = col.VisibleWidth - 20;
            }
        }

        void resetGridControl_UnboundColumnRepEditCreated(RepositoryItemButtonEdit repositoryItem, GridColumn column, GridColumnParams columnParams)
        {
            // If the same repository item is reported again, the method returns early, so the
            // button is not rebuilt and no second ButtonClick handler is attached.
            if (repItemButtonManualReset == repositoryItem)
                return;

            repItemButtonManualReset = repositoryItem;
            repItemButtonManualReset.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            repItemButtonManualReset.Buttons.Clear();
            
            // The translated "Reset" caption also serves as the title of the result message boxes.
            EditorButton btnReset = new EditorButton(ButtonPredefines.Glyph, Translator.Translate("Reset"), column.VisibleWidth - 20, true, true, true, HorzAlignment.Center, (Image)null);
            repItemButtonManualReset.Buttons.Add(btnReset);
            repItemButtonManualReset.ButtonClick += new ButtonPressedEventHandler(repItemButtonManualReset_ButtonClick);
        }

        void repItemButtonManualReset_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                ButtonEdit be = sender as ButtonEdit;
                if (be == null)
                    return;

                GridView resetGridView = resetGridControl.Grid;
                // The in-place editor's location is used to find the grid row; a click outside a
                // row does nothing.
                GridHitInfo gridHitInfo = resetGridView.CalcHitInfo(be.Location);
                if (!gridHitInfo.InRow)
                    return;

                IoModuleInfoEntry entry = resetGridView.GetRow(gridHitInfo.RowHandle) as IoModuleInfoEntry;
                if (entry == null)
                    return;

                // SitModule signals are offset by 16 in the device command, so signal 3 is sent as
                // 19.
                int nr = (int)entry.Id.SignalNr;

                if (this.curModule.ModuleType == ModuleType.SitModule)
                    nr += 16;

                using (new WaitCursor())
                {
                    // If no current device offers IDiagnoseProvider3, the handler returns without
                    // any message.
                    IDiagnoseProvider3 diag = MainForm.Instance.GetCurrentPadu(false) as IDiagnoseProvider3;
                    if (diag == null)
                        return;

                    IoSitGlobalLic licSitGlobal = curModule as IoSitGlobalLic;
                    string xml = String.Format("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n<Diagnostic>\r\n\t<ResetError Signal=\"{0}\"/>\r\n</Diagnostic>", nr);
                    // The target port is 62100 plus the module instance, so instance 2 uses 62102,
                    // and the send waits up to 10 seconds.
                    SendXmlFileArgs args = new SendXmlFileArgs(licSitGlobal.IpLicense.IpAddress, 62100 + licSitGlobal.Instance, xml, TimeSpan.FromSeconds(10), false);
                    diag.DoCommandEx(DiagCommandType.SendXmlFile, args);

                    // The success message is shown only after DoCommandEx returns without
                    // throwing.
                    MessageBox.Show(MainForm.Instance, Translator.Translate("ChannelsResetOk"), repItemButtonManualReset.Buttons[0].Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception exc)
            {
                // Any exception from the lookup or the send is shown with its message instead of
                // being thrown on.
                MessageBox.Show(MainForm.Instance, Translator.Translate("ChannelsResetFailed", new object[] { exc.Message }), repItemButtonManualReset.Buttons[0].Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override bool NeedAnalogTab(bool analogGridNeeded)
        {
            IoModuleSubModuleSit subMod = curModule as IoModuleSubModuleSit;
            // In Reset mode a Sitput sub-module always needs the analog tab, whatever
            // analogGridNeeded says.
            if (subMod != null && subMod.IsSitput && curTab == displayMode.Reset)
                return true;

            // Otherwise the analog tab is needed only when it is requested, the module is
            // SitModuleSplitSource and Signals mode is shown.
            return analogGridNeeded && curModule != null && curModule.ModuleType == ModuleType.SitModuleSplitSource && curTab == displayMode.Signals;
        }

        protected override void modTab_SelectionChanging(GridView sender, GridRowCellRowArgs rcrArgs)
        {
            // Only edits that name a changed column are considered; otherwise Continue keeps its
            // incoming value.
            if (rcrArgs.CellValueChangedColumn == null)
                return;

            if ((rcrArgs.CellValueChangedColumn.FieldName == "DebounceFilterAsString" ||
                rcrArgs.CellValueChangedColumn.FieldName == "DebounceTime"))
            {
                IoModuleInfoEntry entry = sender.GetRow(rcrArgs.RowHandle) as IoModuleInfoEntry;
                if (entry != null)
                {
                    // Debounce edits on signal numbers 16 and above set Continue; lower numbers
                    // leave it unchanged.
                    if (entry.Id.SignalNr >= 16)
                        rcrArgs.Continue = true;
                }
            }

            IoModuleSubModuleSit subModule = curModule as IoModuleSubModuleSit;
            // Active edits set Continue only for Sitput sub-modules while Reset mode is shown.
            if (subModule != null && subModule.IsSitput && curTab == displayMode.Reset)
            {
                if (rcrArgs.CellValueChangedColumn.FieldName == "Active")
                    rcrArgs.Continue = true;
            }
        }

        /// <summary>
        /// Unlike modTab_SelectionChanging, this sets Continue for Active edits on any Sitput
        /// sub-module, whatever the current tab.
        /// </summary>
        protected void analogGrid_FilteringApplied(GridView sender, GridRowCellRowArgs e)
        {
            if (e.CellValueChangedColumn == null)
                return;

            if (e.CellValueChangedColumn.FieldName != "Active") 
                return;

            IoModuleSubModuleSit subModule = curModule as IoModuleSubModuleSit;
            if (subModule == null || !subModule.IsSitput)
                return;

            e.Continue = true;
        }
        #endregion
    }
}
