/*
 * Provides a trigger panel: a grid of digital triggers plus a link that opens a modeless
 * expression editor for one row at a time. The editor form is created lazily, owned by the main
 * form, and kept in step with the grid through the focused-row event. While editing, a temporary
 * trailing row stands in for the grid's new-item row. suppressRowEvents keeps that row's own
 * insertion or removal from re-entering the sync, and hasTemporaryRow records whether it must be
 * deleted again. The control also fills two static slots, a list of HD store connections and a
 * folder tree form on a reader it owns, and runs a store picker when the add-event-store entry is
 * chosen.
 */
namespace qualelia.Controls
{
    class TriggerModuleControl : iomtd
    {
        /// <summary>
        /// Bottom-anchored panel in the General tab that holds the edit link.
        /// </summary>
        private iomw addPanel;
        protected System.Windows.Forms.LinkLabel linkEditTriggers;

        /// <summary>
        /// Created lazily in iomar, only to build the shared folder tree form; disconnected and
        /// disposed with the control.
        /// </summary>
        private qualelia.HD.Client.Interfaces.IHdReader hdReader;
        /// <summary>
        /// Original HideSelectionRow colors, captured in the constructor so that
        /// RestoreHideSelectionColors can undo the highlight colors applied by eed.
        /// </summary>
        private System.Drawing.Color hideSelectionBackColor;
        private System.Drawing.Color hideSelectionForeColor;

        /// <summary>
        /// Single editor instance. It is null until eed creates it and set back to null when the
        /// form is disposed; HideEditorForm only hides it.
        /// </summary>
        private TriggerExpressionEditor triggerEditorForm;
        /// <summary>
        /// Set around programmatic AddNewRow and DeleteRow calls so that OnTriggerRowFocusChanged
        /// ignores the focus changes they cause.
        /// </summary>
        private bool suppressRowEvents;
        /// <summary>
        /// True while the last grid row was added only to give the editor an empty trigger. ioma
        /// clears it on commit; otherwise iomd or the next focus change deletes that row.
        /// </summary>
        private bool hasTemporaryRow;


        public TriggerModuleControl()
        {
            InitializeComponent();
            // The Analog page is dropped, which leaves only the General and Digital tabs.
            iomcv.TabPages.Remove(iomdb);
            this.iomde.iomb.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnTriggerRowFocusChanged);
            linkEditTriggers.Text = global::iomf.ioma("EditTriggers");
            // Makes the link area cover the whole localized text instead of the fixed area set in
            // InitializeComponent.
            linkEditTriggers.LinkArea = new System.Windows.Forms.LinkArea(0, linkEditTriggers.Text.Length);
            DevExpress.Utils.AppearanceObject hsr = this.iomde.iomb.Appearance.HideSelectionRow;
            hideSelectionBackColor = hsr.BackColor;
            hideSelectionForeColor = hsr.ForeColor;
        }

        /// <summary>
        /// Adds the link panel to the General tab, titles the tabs and wires the link click, all
        /// between suspend and resume layout calls.
        /// </summary>
        private void InitializeComponent()
        {
            this.addPanel = new iomw();
            this.linkEditTriggers = new System.Windows.Forms.LinkLabel();

            this.iomcv.SuspendLayout();
            this.iomcw.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
            this.iomdb.SuspendLayout();
            this.iomdc.SuspendLayout();
            this.addPanel.SuspendLayout();
            this.SuspendLayout();

            this.iomcv.Controls.SetChildIndex(this.iomdc, 0);
            this.iomcv.Controls.SetChildIndex(this.iomdb, 0);
            this.iomcv.Controls.SetChildIndex(this.iomcw, 0);

            this.iomcw.Controls.Add(this.addPanel);
            this.iomcw.Title = "General";
            this.iomcw.Controls.SetChildIndex(this.iomcx, 0);
            this.iomcw.Controls.SetChildIndex(this.iomcy, 0);
            this.iomcw.Controls.SetChildIndex(this.addPanel, 0);
            this.iomcx.Size = new System.Drawing.Size(338, 461);

            this.iomdb.Title = "Analog";
            this.iomdc.Title = "Digital";

            this.addPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.addPanel.ioma = System.Drawing.SystemColors.ControlDark;
            this.addPanel.Controls.Add(this.linkEditTriggers);
            this.addPanel.Location = new System.Drawing.Point(16, 472);
            this.addPanel.Name = "addPanel";
            this.addPanel.Size = new System.Drawing.Size(338, 32);
            this.addPanel.TabIndex = 5;

            linkEditTriggers.AutoSize = true;
            linkEditTriggers.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            linkEditTriggers.LinkArea = new System.Windows.Forms.LinkArea(0, 22);
            linkEditTriggers.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            linkEditTriggers.Location = new System.Drawing.Point(11, 8);
            linkEditTriggers.Name = "linkEditTriggers";
            linkEditTriggers.Size = new System.Drawing.Size(65, 17);
            linkEditTriggers.TabIndex = 1;
            linkEditTriggers.TabStop = true;
            linkEditTriggers.Text = "Edit triggers";
            linkEditTriggers.UseCompatibleTextRendering = true;
            linkEditTriggers.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnEditTriggersLinkClicked);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Name = "TriggerModuleControl";
            this.iomcv.ResumeLayout(false);
            this.iomcw.ResumeLayout(false);
            this.iomcw.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
            this.iomdb.ResumeLayout(false);
            this.iomdc.ResumeLayout(false);

            this.addPanel.ResumeLayout(false);
            this.addPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool a)
        {
            if (a)
            {
                // iocbji.ioca is a static slot built by iomar. Disposing the form and nulling the
                // slot means the next iomar call builds a fresh one.
                IoManagerSigmatek.PlusControl.FolderTreeForm sharedReader = iocbji.ioca as IoManagerSigmatek.PlusControl.FolderTreeForm;
                if (sharedReader != null)
                {
                    sharedReader.Dispose();
                }
                iocbji.ioca = null;
                // Disconnects before disposing, and only when a connection is open.
                if (hdReader != null && hdReader.IsConnected())
                {
                    hdReader.Disconnect();
                }
                hdReader?.Dispose(); hdReader = null;
            }
            base.Dispose(a);
        }

        public override void iomax(object a, object b)
        {
            base.iomax(a, b);
            // Clearing the descriptor makes eed assign it again from iomcz.iocc the next time the
            // editor is requested.
            if (this.triggerEditorForm != null) { this.triggerEditorForm.ConfigurationDescriptor = null; }
        }

        public override void iomay()
        {
            // Hides the editor and restores grid colors before the base handling runs.
            this.HideEditorForm();
            base.iomay();
        }

        public TriggerExpressionEditor eed()
        {
            if (this.triggerEditorForm == null) {
                this.triggerEditorForm = new TriggerExpressionEditor(this.iomcz.iocc, this);
                // The editor opens 10 pixels right of and below the parent form; a parent at
                // (200,100) places it at (210,110).
                System.Drawing.Point a = this.ParentForm.Location;
                a.Offset(10, 10);
                this.triggerEditorForm.Location = a;
                // Lets OnEditorFormDisposed clear the field so that a later call creates a new
                // form.
                this.triggerEditorForm.Disposed += new System.EventHandler(this.OnEditorFormDisposed);
                // As an owned form the editor stays above the main form.
                iomjp.ape.AddOwnedForm(this.triggerEditorForm);
            }
            else if (this.triggerEditorForm.ConfigurationDescriptor == null) {
                this.triggerEditorForm.ConfigurationDescriptor = this.iomcz.iocc;
            }
            // With highlight colors on HideSelectionRow, the focused grid row still looks selected
            // while focus is in the editor.
            DevExpress.Utils.AppearanceObject hsr = this.iomde.iomb.Appearance.HideSelectionRow;
            hsr.BackColor = System.Drawing.SystemColors.Highlight;
            hsr.ForeColor = System.Drawing.SystemColors.HighlightText;
            return this.triggerEditorForm;
        }

        private void OnEditorFormDisposed(object a, System.EventArgs b)
        {
            if (this.triggerEditorForm != null)
            {
                this.RestoreHideSelectionColors();
                iomjp mainForm = iomjp.ape;
                if (mainForm != null)
                {
                    mainForm.RemoveOwnedForm(this.triggerEditorForm);
                }
                // A fresh delegate unsubscribes correctly because delegate equality compares
                // target and method.
                this.triggerEditorForm.Disposed -= new System.EventHandler(this.OnEditorFormDisposed);
                this.triggerEditorForm = null;
                // Returns focus to the main form once the editor is gone.
                if (mainForm != null) mainForm.Activate();
            }
        }

        private void HideEditorForm()
        {
            if (this.triggerEditorForm != null)
            {
                this.RestoreHideSelectionColors();
                // Only hides the form, so eed reuses the same instance at the same position.
                this.triggerEditorForm.Hide();
            }
        }

        private void RestoreHideSelectionColors()
        {
            DevExpress.Utils.AppearanceObject hsr = this.iomde.iomb.Appearance.HideSelectionRow;
            hsr.BackColor = this.hideSelectionBackColor;
            hsr.ForeColor = this.hideSelectionForeColor;
        }

        private void OnEditTriggersLinkClicked(object a, System.Windows.Forms.LinkLabelLinkClickedEventArgs b)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = this.iomde.iomb;
            int num = -1;
            iocbjm trigger = null;
            iocbjm previousTrigger = null;
            // Finds the first digital trigger with an empty expression, remembering the trigger
            // just before it as its predecessor.
            iocbjm[] array = this.iomcz.iocl(iocahb.Digital, true) as iocbjm[];
            if (array.Length != 0) {
                for (int i = 0; i < array.Length; i++) {
                    // For expressions ["a","b","","c"], num is 2, trigger is array[2] and
                    // previousTrigger is array[1]. If no expression is empty, previousTrigger ends
                    // as the last trigger.
                    if (array[i].ioea == "") {
                        num = i;
                        trigger = array[i];
                        break;
                    }
                    previousTrigger = array[i];
                }
            }
            // No empty trigger exists, so a temporary row is appended with focus events
            // suppressed, and the new-item row is hidden so only that row is blank.
            if (num < 0) {
                view.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None;
                suppressRowEvents = true;
                view.AddNewRow();
                view.UpdateCurrentRow();
                // The appended row is the last data row; with 4 data rows afterwards, num is 3.
                num = view.DataRowCount - 1;
                suppressRowEvents = false;
                hasTemporaryRow = true;
                trigger = view.GetRow(num) as iocbjm;
                // If the new row is not a trigger, the editor is not opened.
                if (trigger == null) {
                    return;
                }
            }
            // Switches to the Digital tab and focuses the chosen row before opening the editor on
            // it.
            this.iomcv.SelectedTab = this.iomdc;
            view.Focus();
            view.FocusedRowHandle = num;
            view.ShowEditor();
            // eed creates or reuses the editor and applies the highlight colors; the form is shown
            // modeless with the trigger and its predecessor.
            TriggerExpressionEditor form = this.eed();
            form.Modeless = true;
            form.SetTrigger(trigger, previousTrigger);
            form.Show();
            form.Activate();
        }

        /// <summary>
        /// Commits the editor's expression, name and comment to the focused row, then moves on to
        /// the next row.
        /// </summary>
        public void ioma(TriggerExpressionEditor a)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = this.iomde.iomb;
            int focusedRowHandle = view.FocusedRowHandle;
            iocbjm trigger = view.GetRow(focusedRowHandle) as iocbjm;
            if (trigger == null) {
                return;
            }
            // The row now holds a real trigger, so it is no longer the temporary row.
            hasTemporaryRow = false;
            trigger.ioea = a.GetExpression();
            trigger.NameWithoutPrefix = a.TriggerName;
            trigger.Comment1 = a.TriggerComment;
            // Pushes the expression and name into the grid cells so the row displays the new
            // values.
            view.SetRowCellValue(focusedRowHandle, view.Columns["Expression"], trigger.ioea);
            view.SetRowCellValue(focusedRowHandle, view.Columns["NameWithoutPrefix"], trigger.NameWithoutPrefix);
            // When the committed row was the last data row, a new temporary row is appended. With
            // 5 data rows and focus on handle 4, the new row gets handle 5.
            if (focusedRowHandle == view.DataRowCount - 1) {
                suppressRowEvents = true;
                view.AddNewRow();
                suppressRowEvents = false;
                view.UpdateCurrentRow();
                hasTemporaryRow = true;
                view.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None;
            }
            else {
                // MoveNext is not suppressed, so OnTriggerRowFocusChanged loads the next row into
                // the editor.
                view.MoveNext();
            }
        }

        /// <summary>
        /// Restores the new-item row at the bottom and the grid colors, then deletes any temporary
        /// row left at the end.
        /// </summary>
        public void iomd()
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = this.iomde.iomb;
            view.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.RestoreHideSelectionColors();
            if (!this.hasTemporaryRow) {
                return;
            }
            hasTemporaryRow = false;
            int num = view.DataRowCount - 1;
            // Skips the delete when the grid has no data rows.
            if (num >= 0) {
                suppressRowEvents = true;
                view.DeleteRow(num);
                suppressRowEvents = false;
            }
        }

        protected void OnTriggerRowFocusChanged(object a, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs b)
        {
            if (this.suppressRowEvents)
            {
                return;
            }
            DevExpress.XtraGrid.Views.Grid.GridView view;
            view = a as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null)
            {
                return;
            }
            // Focus changes only drive the editor while it is visible.
            if (this.triggerEditorForm == null || !this.triggerEditorForm.Visible)
            {
                return;
            }

            // The flag is cleared before the delete, so a focus event raised by the delete finds
            // nothing left to remove.
            if (this.hasTemporaryRow)
            {
                this.hasTemporaryRow = false;
                int dataRowCount = view.DataRowCount - 1;
                if (dataRowCount >= 0)
                {
                    view.DeleteRow(dataRowCount);
                }
            }

            var focusedIndex = b.FocusedRowHandle;
            // If the user focuses the grid's new-item row, it is replaced by a real temporary row,
            // as in OnEditTriggersLinkClicked.
            if (view.IsNewItemRow(focusedIndex))
            {
                view.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None;
                suppressRowEvents = true;
                view.AddNewRow();
                view.UpdateCurrentRow();
                focusedIndex = view.DataRowCount - 1;
                suppressRowEvents = false;
                hasTemporaryRow = true;
            }
            var focusedRow = view.GetRow(focusedIndex) as iocbjm;
            if (focusedRow == null) { return; }

            // With no temporary row in use, the grid's own new-item row is shown again.
            if (!this.hasTemporaryRow)
            {
                view.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            }
            // A row with an expression is loaded without a predecessor; an empty row gets the row
            // above it, or null when it is the first row.
            if (focusedRow.ioea != "")
            {
                this.triggerEditorForm.SetTrigger(focusedRow, null);
            }
            else
            {
                iocbjm previousTrigger = null;
                if (focusedIndex > 0)
                {
                    previousTrigger = view.GetRow(focusedIndex - 1) as iocbjm;
                }
                this.triggerEditorForm.SetTrigger(focusedRow, previousTrigger);
            }
            this.triggerEditorForm.Activate();
        }

        protected override void iomar(qualelia.IDiagnoseProvider a, System.Collections.Generic.List<qualelia.DiagnoseRequest> b, ref int c)
        {
            base.iomar(a, b, ref c);
            // The shared list is built once while empty. The two added entries use port
            // int.MaxValue as a marker: Disabled goes first and AddEventStore last, and iomae
            // recognizes the latter.
            if (iocbjh.ioca == null || iocbjh.ioca.Count == 0) {
                iocbjh.ioca = (a as qualelia.IDiagnoseProvider3).DoCommandEx(qualelia.DiagCommandType.GetDataStoreOrEventStoreConnections, qualelia.Server.Archiver.DataStoreType.HD) 
                    as System.Collections.Generic.List<qualelia.HD.Common.HdStoreConnection>;
                iocbjh.ioca.Insert(0, new qualelia.HD.Common.HdStoreConnection(new qualelia.HD.Common.HdStoreId("", int.MaxValue, global::iomf.ioma("Disabled")), "", ""));
                iocbjh.ioca.Add(new qualelia.HD.Common.HdStoreConnection(new qualelia.HD.Common.HdStoreId("", int.MaxValue, global::iomf.ioma("AddEventStore")), "", ""));
            }
            // The folder tree form is shared through a static slot and built only when empty,
            // reusing this control's reader if it already exists.
            if (iocbji.ioca == null)
            {
                if (hdReader == null)
                {
                    hdReader = qualelia.HD.Client.HdClient.CreateReader(qualelia.HD.Common.HdUserType.PdaClient);
                    // The first Authenticate call takes null; its result passes through GetInfo
                    // and is used in a second Authenticate call.
                    object b2 = hdReader.Authenticate(null);
                    b2 = qualelia.HD.Client.HdReaderAuthenticator.GetInfo(b2);
                    hdReader.Authenticate(b2);
                    hdReader.ShowConnectionError = false;
                    // Connection errors are not shown, and the login prompt appears only when
                    // authentication fails.
                    hdReader.UserLoginOptions = qualelia.HD.Client.Interfaces.HdUserLoginOptions.ShowOnAuthenticationFailure;
                }
                iocbji.ioca = new IoManagerSigmatek.PlusControl.FolderTreeForm(hdReader);
            }
        }

        protected override void iopi(object a, System.EventArgs b)
        {
            DevExpress.XtraGrid.Views.Grid.GridView view = this.iomde.iomb;
            // The command box offers two choices joined by "|"; the returned index selects the
            // action below.
            int num = qualelia.View.Utility.TaskDialog.cTaskDialog.ShowCommandBox(null, qualelia.Client.Properties.Resources.iomf, qualelia.Client.Properties.Resources.iomi, qualelia.Client.Properties.Resources.iomh, "", "", "", qualelia.Client.Properties.Resources.iomf + "|" + qualelia.Client.Properties.Resources.iomg, true, qualelia.View.Utility.TaskDialog.eSysIcons.Warning, qualelia.View.Utility.TaskDialog.eSysIcons.Warning);
            // Result 0 marks each selected trigger inactive and refreshes its row, result 1
            // deletes the selected rows, and any other result does nothing.
            if (num == 0) {
                int[] selectedRows = this.iomde.iomb.GetSelectedRows();
                foreach (int row in selectedRows) {
                    iocbao trigger = view.GetRow(row) as iocbjm;
                    trigger.Active = false;
                    view.RefreshRow(row);
                }
            }
            else if (num == 1) {
                view.DeleteSelectedRows();
            }
        }

        protected override void iomae(object a, System.Windows.Forms.PropertyValueChangedEventArgs b)
        {
            base.iomae(a, b);
            // Only a change of the HDStore property is handled here.
            if (b.ChangedItem.PropertyDescriptor.Name == "HDStore") {
                iocbje triggerModule = this.iomcz as iocbje;
                qualelia.HD.Common.HdStoreConnection hDStore = triggerModule.HDStore;
                // The marker entry is recognized by both its int.MaxValue port and its localized
                // name.
                if (hDStore != null && hDStore.HdStoreId.ServerPort == int.MaxValue && hDStore.HdStoreId.StoreName == global::iomf.ioma("AddEventStore")) {
                    // The picker lists only event stores and starts with the ComputedValue writer
                    // feature checked.
                    using (qualelia.HD.Client.Dialogs.HdFormStorePicker hdFormStorePicker = new qualelia.HD.Client.Dialogs.HdFormStorePicker("", 9180)) {
                        hdFormStorePicker.StoreTypeFilters = new System.Collections.Generic.List<qualelia.HD.Common.HdStoreType>
                        {
                            qualelia.HD.Common.HdStoreType.Event
                        };
                        hdFormStorePicker.SetCheckedFeatures(new System.Collections.Generic.List<qualelia.HD.Common.ReaderFeature>(), new System.Collections.Generic.List<qualelia.HD.Common.WriterFeature>
                        {
                            qualelia.HD.Common.WriterFeature.ComputedValue
                        });
                        // The recent-server list is loaded from the profile and saved back after
                        // the dialog, whatever its result.
                        string serverList = qualelia.Utility.Profiler.ReadProfileString("Client", "HdServersMRUList", "");
                        hdFormStorePicker.LoadMRUList(serverList);
                        System.Windows.Forms.DialogResult dialogResult = hdFormStorePicker.ShowDialog();
                        if (dialogResult == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(hdFormStorePicker.SelectedStoreName)) {
                            triggerModule.HDStore = new qualelia.HD.Common.HdStoreConnection(hdFormStorePicker.SelectedServer, hdFormStorePicker.SelectedPort, hdFormStorePicker.SelectedStoreName, hdFormStorePicker.Username, hdFormStorePicker.Password);
                            // Inserting at index 1 keeps Disabled first and puts the new store at
                            // the top of the real entries.
                            if (!iocbjh.ioca.Contains(triggerModule.HDStore))
                            {
                                iocbjh.ioca.Insert(1, triggerModule.HDStore);
                            }
                        }
                        else {
                            // On cancel, or on OK with no store name, the previous store is
                            // restored; the message appears only in the OK case.
                            triggerModule.HDStore = (b.OldValue as qualelia.HD.Common.HdStoreConnection);
                            if (dialogResult == System.Windows.Forms.DialogResult.OK) {
                                System.Windows.Forms.MessageBox.Show(global::iomf.ioma("NoStoreSelected"), global::iomf.ioma("NoStoreSelectedHeader"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                            }
                        }
                        serverList = hdFormStorePicker.SaveMRUList();
                        qualelia.Utility.Profiler.WriteProfileString("Client", "HdServersMRUList", serverList);
                    }
                }
            }
        }
    }
}
