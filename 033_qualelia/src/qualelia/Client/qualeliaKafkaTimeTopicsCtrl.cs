/*
 * Edits the topic list of a Kafka time level configuration in a DevExpress grid. LoadConfiguration
 * wraps each KafkaTimeTopicConfiguration of kafkaLevelConfiguration.Topics in a KafkaTopicGridItem
 * kept in gridData, which is the grid's data source. Adding, removing, reading or reordering
 * topics changes Topics and gridData together, so that row i of the grid and Topics[i] refer to
 * the same topic, and then refreshes the view and marks the main form dirty. The toolbar and grid
 * handlers use kafkaLevelConfiguration, so LoadConfiguration must run first. SaveConfiguration
 * writes back only the JSON digital mode and the send-only-changed flag; copy and paste keep a
 * snapshot of the selected cells in copiedCells until the next copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.Archiver;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls.Grid;

namespace qualelia.Client
{
    public partial class qualeliaKafkaTimeTopicsCtrl : UserControl, IibaLockableCtrl, IibaPropertyPageCtrl
    {
        /// <summary>
        /// Context entry whose text PopupMenuShowing switches between activate and deactivate,
        /// using the same test as contextItem_ToggleActive_Click.
        /// </summary>
        protected ToolStripMenuItem contextItemToggleActive;
        protected ToolStripMenuItem contextItemRemoveTopic;
        /// <summary>
        /// Black pen, 4 pixels wide, created in the constructor and disposed, then set to null, in
        /// Dispose.
        /// </summary>
        protected Pen borderPen;

        /// <summary>
        /// Configuration being edited; it is null until LoadConfiguration receives a proxy item,
        /// and UpdateLockState does nothing while it is null.
        /// </summary>
        protected KafkaTimeLevelConfiguration kafkaLevelConfiguration;
        /// <summary>
        /// Kept index-parallel to kafkaLevelConfiguration.Topics; the move and remove methods use a
        /// grid row handle directly as an index into both lists.
        /// </summary>
        protected List<KafkaTopicGridItem> gridData;

        /// <summary>
        /// True only while the HeaderClicking helpers run, so that gridViewTopics_CellValueChanging
        /// ignores the values those helpers set.
        /// </summary>
        private bool headerClicking;

        public qualeliaKafkaTimeTopicsCtrl()
        {
            InitializeComponent();

            borderPen = new Pen(Color.Black, 4);

            gridData = new List<KafkaTopicGridItem>();
            // The grid is bound to the plain list, which raises no change notifications, so every
            // method that edits gridData calls LayoutChanged afterwards.
            gridCtrlTopics.DataSource = gridData;

            foreach (string metaData in KafkaTopicGridItem.MetaDataTypes.Values)
            {
                repItemCheckedComboBoxEdit.Items.Add(metaData);
            }

            // The encoding editor offers entries 0, 1 and 3 of EncodingTypes; entry 2 is not
            // added.
            repItemComboBoxEncoding.Items.Add(KafkaTopicGridItem.EncodingTypes[0]);
            repItemComboBoxEncoding.Items.Add(KafkaTopicGridItem.EncodingTypes[1]);
            repItemComboBoxEncoding.Items.Add(KafkaTopicGridItem.EncodingTypes[3]);

            repItemComboBoxIDType.Items.AddRange(KafkaTopicGridItem.IDTypes);

            // Item index 0 stands for JSONDigitalsAsFloat false and index 1 for true, as
            // LoadConfiguration and SaveConfiguration map it.
            cbJSONDigitalMode.Items.Add(@"true / false");
            cbJSONDigitalMode.Items.Add(@"1 / 0");

            //context menu items
            contextItemToggleActive = new ToolStripMenuItem(ClientResources.KafkaActivateTopics, null,
                contextItem_ToggleActive_Click);
            // The context-menu remove entry shares the toolbar handler, so both act on the current
            // grid selection.
            contextItemRemoveTopic = new ToolStripMenuItem(ClientResources.KafkaRemoveTopics, Properties.Resources.minus_16x16,
                tsbRemoveTopic_Click);

            contextMenu.Items.Add(contextItemToggleActive);
            contextMenu.Items.Add(contextItemRemoveTopic);

            tsbReadTopics.ToolTipText = ClientResources.KafkaReadTopics;
            tsbAddTopic.ToolTipText = ClientResources.KafkaAddTopic;
            tsbRemoveTopic.ToolTipText = ClientResources.KafkaRemoveTopic;
            tsbCopy.ToolTipText = ClientResources.tsbCopyTT;
            tsbPaste.ToolTipText = ClientResources.tsbPasteTT;
            // Paste stays disabled until tsbCopy_Click has stored at least one cell.
            tsbPaste.Enabled = false;
        }

        private void tsbReadTopics_Click(object sender, EventArgs e)
        {
            try
            {
                // Without an archiver client the read ends silently, with no message.
                var iArchiverDiagnoseProvider = MainForm.Instance.GetArchiverClient();
                if (iArchiverDiagnoseProvider == null)
                    return;

                using (new WaitCursor())
                {
                    // The as-cast turns a reply that is not a KafkaTopicsCollection into null,
                    // which the next line reports as a network read error.
                    KafkaTopicsCollection topics = iArchiverDiagnoseProvider.DoCommandEx(
                        ArchiverDiagCommandType.KafkaGetTopics,
                        kafkaLevelConfiguration.ConnectionConfig) as KafkaTopicsCollection;
                    string error = topics == null ? ClientResources.NetworkReadError : topics.ErrorMsg;

                    if (!string.IsNullOrEmpty(error))
                    {
                        qualeliaLogger.DebugFormat(
                            "Failed to retrieve topics list from {0}: {1}",
                            kafkaLevelConfiguration.ConnectionConfig.ClusterAddress,
                            error);
                        MessageBox.Show(this,
                            error,
                            ClientResources.KafkaReadTopics,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    else
                    {
                        bool wasChanged = false;
                        // Sorts the returned array in place, so new topics are appended to the
                        // grid in StringNumericComparer order.
                        Array.Sort(topics.Topics, new global::qualelia.Utility.StringNumericComparer());
                        foreach (string topic in topics.Topics)
                        {
                            // do not add default kafka time topics
                            if (string.Compare(topic, "__consumer_offsets", true) == 0
                                || string.Compare(topic, "_schema", true) == 0
                                || string.Compare(topic, "_schemas", true) == 0
                                || topic.StartsWith("__confluent")
                                || gridData.Find(delegate (KafkaTopicGridItem item)
                                {
                                    return 0 == string.Compare(topic, item.Name, true);
                                }) != null)
                                continue;

                            wasChanged = true;
                            var kafkaTimeConfig = new KafkaTimeTopicConfiguration();
                            kafkaTimeConfig.Name = topic;
                            kafkaLevelConfiguration.Topics.Add(kafkaTimeConfig);
                            gridData.Add(new KafkaTopicGridItem(kafkaTimeConfig));
                        }

                        // Only additions refresh the view and mark the form dirty; the finished
                        // message is shown even when nothing was new.
                        if (wasChanged)
                        {
                            gridViewTopics.LayoutChanged();
                            MainForm.Instance.SetDirty();
                        }
                        
                        MessageBox.Show(this,
                            ClientResources.KafkaTopicReadFinished,
                            ClientResources.KafkaReadTopics,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the archiver call, the sort or the list updates ends here, so
                // a partial read can leave some topics already added.
                qualeliaLogger.DebugFormat("Failed to retrieve topics list: {0}", ex);
                MessageBox.Show(this,
                    ex.Message,
                    ClientResources.KafkaReadTopics,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void tsbSignalMoveUp_Click(object sender, EventArgs e)
        {
            MoveTopicUp();
        }

        private void tsbSignalMoveDown_Click(object sender, EventArgs e)
        {
            MoveTopicDown();
        }

        private void tsbAddTopic_Click(object sender, EventArgs e)
        {
            AddTopic();
        }

        private void tsbRemoveTopic_Click(object sender, EventArgs e)
        {
            RemoveTopic();
        }

        private void AddTopic()
        {
            var config = new KafkaTimeTopicConfiguration();
            kafkaLevelConfiguration.Topics.Add(config);
            gridData.Add(new KafkaTopicGridItem(config));
            gridViewTopics.LayoutChanged();
            MainForm.Instance.SetDirty();
        }

        private void RemoveTopic()
        {
            // The designer disables sorting, grouping and filtering, so a row handle equals the
            // index into gridData and Topics.
            int[] selectedRows = gridViewTopics.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
                return;

            // Walks the handles from last to first, so that with ascending handles, removing a
            // later row does not shift the index of an earlier one still to be removed.
            for (int selectedRow = selectedRows.Length - 1; selectedRow >= 0; selectedRow--)
            {
                var gridItem = gridViewTopics.GetRow(selectedRows[selectedRow]) as KafkaTopicGridItem;
                if (gridItem != null)
                {
                    // The configuration entry is removed by reference, the grid item by index.
                    kafkaLevelConfiguration.Topics.Remove(gridItem.Config);
                    gridData.RemoveAt(selectedRows[selectedRow]);
                }
            }

            gridViewTopics.LayoutChanged();

            MainForm.Instance.SetDirty();
        }

        private void MoveTopicUp()
        {
            // Each pass handles the first remaining selected row and unselects it, so
            // GetSelectedRows shrinks until the loop ends. A row moves up only if it is not at the
            // top and the slot above is not already claimed in newIndices. With rows 2 and 3
            // selected, row 2 moves to 1, then row 3 moves to 2; with rows 0 and 1 selected,
            // neither moves.
            int[] selectedRows = gridViewTopics.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
                return;

            var newIndices = new List<int>();

            while (selectedRows != null && selectedRows.Length != 0)
            {
                gridViewTopics.UnselectRow(selectedRows[0]);
                if (selectedRows[0] > 0
                    && !newIndices.Contains(selectedRows[0] - 1))
                {
                    var gridItem = gridViewTopics.GetRow(selectedRows[0]) as KafkaTopicGridItem;
                    if (gridItem != null)
                    {
                        kafkaLevelConfiguration.Topics.Remove(gridItem.Config);
                        // Insert at the row's old index minus one is only right because Topics and
                        // gridData share indices.
                        kafkaLevelConfiguration.Topics.Insert(selectedRows[0] - 1, gridItem.Config);
                        KafkaTopicGridItem temp = gridData[selectedRows[0]];
                        gridData.RemoveAt(selectedRows[0]);
                        gridData.Insert(selectedRows[0] - 1, temp);
                        newIndices.Add(selectedRows[0] - 1);
                    }
                }
                else
                {
                    newIndices.Add(selectedRows[0]);
                }

                selectedRows = gridViewTopics.GetSelectedRows();
            }

            // Selection is restored after the layout refresh, at the rows' new positions.
            gridViewTopics.LayoutChanged();
            foreach (int newIndex in newIndices)
            {
                gridViewTopics.SelectRow(newIndex);
            }

            MainForm.Instance.SetDirty();
        }

        private void MoveTopicDown()
        {
            // Mirror of MoveTopicUp, taking the last remaining selected row each pass and moving
            // it down. With 5 rows and rows 3 and 4 selected, row 4 is already the last row and
            // stays, so row 3 finds slot 4 claimed and stays too.
            int[] selectedRows = gridViewTopics.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
                return;

            var newIndices = new List<int>();

            // Index of the last row; a row at this index cannot move down.
            int topItem = gridData.Count - 1;

            while (selectedRows != null && selectedRows.Length != 0)
            {
                int last = selectedRows[selectedRows.Length - 1];
                gridViewTopics.UnselectRow(last);
                if (last < topItem
                    && !newIndices.Contains(last + 1))
                {
                    var gridItem = gridViewTopics.GetRow(last) as KafkaTopicGridItem;
                    if (gridItem != null)
                    {
                        kafkaLevelConfiguration.Topics.Remove(gridItem.Config);
                        kafkaLevelConfiguration.Topics.Insert(last + 1, gridItem.Config);
                        KafkaTopicGridItem temp = gridData[last];
                        gridData.RemoveAt(last);
                        gridData.Insert(last + 1, temp);
                        newIndices.Add(last + 1);
                    }
                }
                else
                {
                    newIndices.Add(last);
                }

                selectedRows = gridViewTopics.GetSelectedRows();
            }

            gridViewTopics.LayoutChanged();
            foreach (int newIndex in newIndices)
            {
                gridViewTopics.SelectRow(newIndex);
            }

            MainForm.Instance.SetDirty();
        }

        /// <summary>
        /// Returns true when at least one selected row is inactive; with no selection or only
        /// active rows it returns false.
        /// </summary>
        private bool CanSubscribeSignals()
        {
            int[] selectedRows = gridViewTopics.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
                return false;

            for (int i = 0; i < selectedRows.Length; i++)
            {
                var o = gridViewTopics.GetRow(selectedRows[i]) as KafkaTopicGridItem;
                if (o != null && !o.Active)
                    return true;
            }
            return false;
        }

        private void contextItem_ToggleActive_Click(object sender, EventArgs e)
        {
            int[] selectedRows = gridViewTopics.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
                return;

            // One state for all selected rows: if any is inactive all become active, otherwise all
            // are deactivated; for example, one active and one inactive row both end up active.
            var newState = CanSubscribeSignals();
            for (int i = 0; i < selectedRows.Length; i++)
            {
                var o = gridViewTopics.GetRow(selectedRows[i]) as KafkaTopicGridItem;
                if (o != null)
                    o.Active = newState;
            }

            gridViewTopics.LayoutChanged();
            MainForm.Instance.SetDirty();
        }

        /// <summary>
        /// Snapshot of one copied cell: its row handle at copy time, its column and its value.
        /// </summary>
        private class CopiedCell
        {
            public int RowHandle;
            public GridColumn Column;
            public object Data;

            public CopiedCell(int rowHandle, GridColumn column, object data)
            {
                RowHandle = rowHandle;
                Column = column;
                Data = data;
            }
        }

        private CopiedCell[] copiedCells;
        private void tsbCopy_Click(object sender, EventArgs e)
        {
            // Values are read now, so later edits to the source cells do not change what is
            // pasted; the row handles are kept only for relative placement.
            GridCell[] cells = gridViewTopics.GetSelectedCells();
            if (cells == null || cells.Length == 0)
                return;

            copiedCells = new CopiedCell[cells.Length];
            for (int i = 0; i < cells.Length; i++)
            {
                int rowHandle = cells[i].RowHandle;
                GridColumn col = cells[i].Column;
                copiedCells[i] = new CopiedCell(rowHandle, col, gridViewTopics.GetRowCellValue(rowHandle, col));
            }
            tsbPaste.Enabled = true;
        }

        private void tsbPaste_Click(object sender, EventArgs e)
        {
            if (copiedCells == null || copiedCells.Length == 0)
                return;

            var cells = gridViewTopics.GetSelectedCells();
            if (cells == null || cells.Length == 0)
                return;

            // With one target cell, the copied block is pasted keeping its shape and columns, and
            // its top row lands on the selected row. For example, cells copied from rows 2 and 4
            // pasted at row 5 go to rows 5 and 7, and any row at or beyond gridData.Count is
            // skipped.
            if (cells.Length == 1)
            {
                var idx = cells[0].RowHandle;
                int minOffset = int.MaxValue;
                // find the row offset from the selected cell to the copied cell with the minimum row
                foreach (var copiedCell in copiedCells)
                    minOffset = Math.Min(copiedCell.RowHandle, minOffset);

                // paste all the copied cell values where the selected cell is the new offset
                foreach (var copiedCell in copiedCells)
                {
                    // The column comes from the copied cell, not from the selected cell, so only
                    // the row anchor is taken from the target.
                    var newRowHandle = idx + (copiedCell.RowHandle - minOffset);
                    if (newRowHandle >= gridData.Count)
                        continue;
                    gridViewTopics.SetRowCellValue(newRowHandle, copiedCell.Column, copiedCell.Data);
                }
            }
            else if (cells.Length > 1)
            {
                // With several target cells, each column's first copied value is written into
                // every selected cell of that column. If Key was copied from rows 1 and 2, the row
                // 1 value fills all selected Key cells, and selected cells in columns that were
                // not copied stay unchanged.
                Dictionary<GridColumn, object> colVals = new Dictionary<GridColumn, object>();

                foreach (var copiedCell in copiedCells)
                {
                    if (!colVals.ContainsKey(copiedCell.Column))
                        colVals[copiedCell.Column] = copiedCell.Data;
                }

                foreach (var cell in cells)
                {
                    if (colVals.ContainsKey(cell.Column))
                        gridViewTopics.SetRowCellValue(cell.RowHandle, cell.Column, colVals[cell.Column]);
                }
            }
        }

        public void UpdateLockState()
        {
            // Before any configuration is loaded, the controls keep their current enabled state.
            if (kafkaLevelConfiguration == null)
                return;

            bool locked = kafkaLevelConfiguration.Locked;
            gridCtrlTopics.Enabled = !locked;
            toolStrip.Enabled = !locked;
            label1.Enabled = !locked;
            cbJSONDigitalMode.Enabled = !locked;
            ckSendOnlyChanged.Enabled = !locked;
        }

        #region IibaPropertyPageCtrl Members

        public void LoadConfiguration(object data)
        {
            // The grid is cleared first, so data that is not a proxy item leaves an empty grid
            // while the previous kafkaLevelConfiguration is kept.
            gridData.Clear();

            var configPim = data as qualeliaCommonConfigurationProxyItem;
            if (configPim == null)
                return;

            kafkaLevelConfiguration = configPim.Configuration as KafkaTimeLevelConfiguration;
            // Requires the proxy's Configuration to be a KafkaTimeLevelConfiguration, because the
            // as-cast result is dereferenced here without a null check.
            cbJSONDigitalMode.SelectedIndex = (kafkaLevelConfiguration.JSONDigitalsAsFloat ? 1 : 0);

            foreach (KafkaTimeTopicConfiguration config in kafkaLevelConfiguration.Topics)
            {
                gridData.Add(new KafkaTopicGridItem(config));
            }

            ckSendOnlyChanged.Checked = kafkaLevelConfiguration.SendOnlyChanged;
            gridViewTopics.LayoutChanged();
        }

        public void SaveConfiguration()
        {
            // Index 1 maps to true; index 0 or no selection (-1) maps to false.
            kafkaLevelConfiguration.JSONDigitalsAsFloat = (cbJSONDigitalMode.SelectedIndex == 1);
            kafkaLevelConfiguration.SendOnlyChanged = ckSendOnlyChanged.Checked;
        }

        #endregion

        private void gridViewTopics_MouseDown(object sender, MouseEventArgs e)
        {
            var view = sender as GridView;
            if (null == view)
                return;

            // Acts only on clicks in the empty area below the rows, committing any open editor and
            // the current row there.
            if (view.CalcHitInfo(e.X, e.Y).HitTest == GridHitTest.EmptyRow)
            {
                // this fixes that it sometimes disables the editor
                view.CloseEditor();
                view.UpdateCurrentRow();
            }
        }

        private void gridViewTopics_MouseUp(object sender, MouseEventArgs e)
        {
            var view = sender as GridView;
            if (null == view)
                return;

            // skip if click is not left
            if (e.Button != MouseButtons.Left)
                return;

            // skip if clicking on split/move column
            if (view.IsSizingState || view.IsDraggingState)
                return;

            // Header clicks apply to the focused data row through the HeaderClicking helpers; the
            // Signals column is excluded, as are an invalid, new-item or group focused row.
            GridHitInfo hi = view.CalcHitInfo(new Point(e.X, e.Y));

            if (hi.InColumn)
            {
                GridColumn gridCol = hi.Column;
                if (ReferenceEquals(gridCol, this.colSignals))
                    return;

                int handle = view.FocusedRowHandle;
                if (handle == GridControl.InvalidRowHandle
                    || view.IsNewItemRow(handle) || view.IsGroupRow(handle))
                    return;

                headerClicking = true;
                if (ReferenceEquals(gridCol, this.colName))
                {
                    // take into account shift modifier for additive selection
                    HeaderClicking.HandleNameHeaderClicking(view, handle, gridCol, !ModifierKeys.HasFlag(Keys.Shift), false);
                }
                else
                {
                    HeaderClicking.HandleStandardHeaderClicking(view, handle, gridCol, false, false);
                }
                headerClicking = false;

                // Marks the form dirty after every handled header click, whether or not a value
                // changed.
                MainForm.Instance.SetDirty();
            }
        }

        private void gridViewTopics_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // Changes made by the header-click helpers are not copied to the grid item here.
            if (headerClicking)
                return;

            var gridItem = gridViewTopics.GetRow(e.RowHandle) as KafkaTopicGridItem;
            if (gridItem == null)
                return;

            // Runs while a cell is being edited, before the value is posted, and writes only Name
            // and Active straight into the grid item; other columns are left to the grid binding.
            if (ReferenceEquals(e.Column, colName))
            {
                gridItem.Name = e.Value as string;
                MainForm.Instance.SetDirty();
            }
            else if (ReferenceEquals(e.Column, colActive))
            {
                // The cast assumes a bool value, which the check-box editor on the Active column
                // provides.
                gridItem.Active = (bool) e.Value;
                MainForm.Instance.SetDirty();
            }
        }

        private void ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The focused row is converted to a data-source index, which, since the lists are
            // parallel, is also the topic's index in kafkaLevelConfiguration.Topics.
            MainForm.Instance.TopicClick(kafkaLevelConfiguration
                , gridViewTopics.ViewRowHandleToDataSourceIndex(gridViewTopics.FocusedRowHandle));

            // Closes the button editor after the main form has handled the click.
            gridViewTopics.CloseEditor();
        }

        private void textBox_Enter(object sender, EventArgs e)
        {
            ShowNotice(true);
        }

        private void comboBox_Enter(object sender, EventArgs e)
        {
            ShowNotice(false);
        }

        /// <summary>
        /// The Key text editor shows the extra key notice after a blank line; the ID type combo
        /// shows only the general notice. The designer sets the hint delay to 3600000 ms, one hour.
        /// </summary>
        private void ShowNotice(bool withKeyNotice)
        {
            string message = ClientResources.KafkaTopicsNoticeMessage;
            if (withKeyNotice)
                message = message + Environment.NewLine + Environment.NewLine + ClientResources.KafkaKeyNoticeMessage;
            toolTipController1.ShowHint(message, ToolTipLocation.BottomCenter);
        }

        private void textBox_Leave(object sender, EventArgs e)
        {
            // Shared by the Key text editor and the ID type combo, hiding whichever notice either
            // one showed.
            toolTipController1.HideHint();
        }

        private void gridViewTopics_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The menu appears only for clicks on a row, and the toggle text is recomputed from
            // the current selection just before it is shown.
            if (e.HitInfo.InRow)
            {
                var view = sender as GridView;
                contextItemToggleActive.Text = CanSubscribeSignals() ? ClientResources.KafkaActivateTopics : ClientResources.KafkaDeactivateTopics;
                contextMenu.Show(view.GridControl, e.Point);
            }
        }
    }
}
