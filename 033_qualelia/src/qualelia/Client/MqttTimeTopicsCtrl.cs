using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using qualelia.Client.Archiver;
using qualelia.Client.Properties;
using qualelia.Proxies;
using qualelia.Server.Archiver;
using qualelia.Utility;
using cytaRio.Shared.Gui.Controls.Grid;

namespace qualelia.Client
{
	public partial class MqttTimeTopicsCtrl : UserControl, IEnabledStateElem, IElem
	{
		protected ToolStripMenuItem m_miDeactivateTopic;
		protected ToolStripMenuItem m_miRemoveTopic;
		protected Pen m_penBorder;
		protected MqttLevelConfiguration m_level;
		protected List<MqttTopicGridItem> m_items;
		private MqttCopyCellData[] m_copyBuffer;

		public MqttTimeTopicsCtrl()
		{
			InitializeComponent();

			m_penBorder = new Pen(Color.Black, 4);

			m_items = new List<MqttTopicGridItem>();
			gridCtrlTopics.DataSource = m_items;

			foreach (var type in MqttTopicGridItem.MetaDataTypes.Values)
				repItemCheckedComboBoxEdit.Items.Add(type);

			repItemComboBoxEncoding.Items.AddRange(MqttTopicGridItem.EncodingTypes);
			repItemComboBoxIDType.Items.AddRange(MqttTopicGridItem.IDTypes);

			cbJSONDigitalMode.Items.Add(@"true / false");
			cbJSONDigitalMode.Items.Add(@"1 / 0");

			m_miDeactivateTopic = new ToolStripMenuItem(ClientResources.DeactivateTopic, null, miActivateDeactivateTopic_Click);
			m_miRemoveTopic = new ToolStripMenuItem(ClientResources.RemoveTopics, Resources.removeTool, tsbRemoveTopic_Click);
			contextMenu.Items.Add(m_miDeactivateTopic);
			contextMenu.Items.Add(m_miRemoveTopic);

			tsbAddTopic.ToolTipText = ClientResources.AddTopic;
			tsbRemoveTopic.ToolTipText = ClientResources.RemoveTopic;
			tsbCopy.ToolTipText = ClientResources.Copy;
			tsbPaste.ToolTipText = ClientResources.Paste;
			tsbPaste.Enabled = false;
		}

		private void tsbAddTopic_Click(object sender, EventArgs e)
		{
			MqttTopicConfiguration mqttTopicConfiguration = new MqttTopicConfiguration();
			mqttTopicConfiguration.Name = m_level.CheckTopicName(mqttTopicConfiguration.Name, null);
			m_level.Topics.Add(mqttTopicConfiguration);
			m_items.Add(new MqttTopicGridItem(mqttTopicConfiguration));
			gridViewTopics.LayoutChanged();
			MainForm.Instance.UpdateEditorText();
		}

		private void tsbRemoveTopic_Click(object sender, EventArgs e)
		{
			int[] rows = gridViewTopics.GetSelectedRows();
			if (rows == null || rows.Length == 0)
				return;

			// Walks the selection from the last index to the first, so RemoveAt on a higher row
			// never shifts the lower rows still to be removed. With rows 1 and 3 selected,
			// removing 3 first leaves row 1 in place.
			for (int i = rows.Length - 1; i >= 0; i--)
			{
				if (gridViewTopics.GetRow(rows[i]) is MqttTopicGridItem topic)
				{
					m_level.Topics.Remove(topic.Config);
					m_items.RemoveAt(rows[i]);
				}
			}
			gridViewTopics.LayoutChanged();
			MainForm.Instance.UpdateEditorText();
		}

		private void tsbSignalUp_Click(object sender, EventArgs e)
		{
			int[] rows = gridViewTopics.GetSelectedRows();
			if (rows == null || rows.Length == 0)
				return;

			// make a copy of selected rows because rows will change when moving signals
			// delete processed rows

			List<int> selectedRowsPostion = new List<int>();
			// Each pass handles the topmost selected row, unselects it and reads the selection
			// again, so the loop ends once every row is unselected. m_level.Topics and m_items are
			// moved in step, so list index and topic index stay equal.
			while (rows != null && rows.Length != 0)
			{
				gridViewTopics.UnselectRow(rows[0]);

				// test to see if this row is the first row or is right under a non-deleted row
				if (rows[0] > 0 && !selectedRowsPostion.Contains(rows[0] - 1))
				{
					if (gridViewTopics.GetRow(rows[0]) is MqttTopicGridItem topic)
					{
						m_level.Topics.Remove(topic.Config);
						m_level.Topics.Insert(rows[0] - 1, topic.Config);

						var item = m_items[rows[0]];
						m_items.RemoveAt(rows[0]);
						m_items.Insert(rows[0] - 1, item);
						selectedRowsPostion.Add(rows[0] - 1);
					}
				}
				else
				{
					selectedRowsPostion.Add(rows[0]);
				}

				rows = gridViewTopics.GetSelectedRows();
			}
			gridViewTopics.LayoutChanged();
			foreach (int i in selectedRowsPostion)
				gridViewTopics.SelectRow(i);
			MainForm.Instance.UpdateEditorText();
		}

		private void tsbSignalDown_Click(object sender, EventArgs e)
		{
			int[] rows = gridViewTopics.GetSelectedRows();
			if (rows == null || rows.Length == 0)
				return;

			// make a copy of selected rows because rows will change when moving signals
			// delete processed rows
			List<int> selectedRowsPostion = new List<int>();
			var lastRow = m_items.Count - 1;
			while (rows != null && rows.Length != 0)
			{
				// Works from the bottom selected row upward, so a row moved down never lands on a
				// row that is still waiting to be processed.
				var row = rows[rows.Length - 1];
				gridViewTopics.UnselectRow(row);

				// test to see if this row is the last row or is right above a non-deleted row
				if (row < lastRow && !selectedRowsPostion.Contains(row + 1))
				{
					if (gridViewTopics.GetRow(row) is MqttTopicGridItem topic)
					{
						m_level.Topics.Remove(topic.Config);
						m_level.Topics.Insert(row + 1, topic.Config);

						var item = m_items[row];
						m_items.RemoveAt(row);
						m_items.Insert(row + 1, item);
						selectedRowsPostion.Add(row + 1);
					}
				}
				else
				{
					selectedRowsPostion.Add(row);
				}

				rows = gridViewTopics.GetSelectedRows();
			}
			gridViewTopics.LayoutChanged();
			foreach (int i in selectedRowsPostion)
				gridViewTopics.SelectRow(i);
			MainForm.Instance.UpdateEditorText();
		}

		/// <summary>
		/// Returns true when at least one selected topic is inactive. The caller then activates all
		/// selected topics, and deactivates them only when every one is already active.
		/// </summary>
		private bool ShouldDeactivateTopic()
		{
			int[] rows = gridViewTopics.GetSelectedRows();
			if (rows == null || rows.Length == 0)
				return false;

			for (int i = 0; i < rows.Length; i++)
			{
				if (gridViewTopics.GetRow(rows[i]) is MqttTopicGridItem topic)
				{
					if (!topic.Active)
						return true;
				}
			}
			return false;
		}

		private void miActivateDeactivateTopic_Click(object sender, EventArgs e)
		{
			int[] rows = gridViewTopics.GetSelectedRows();
			if (rows == null || rows.Length == 0)
				return;

			// newActiveValue is true when any topic is inactive, so a mixed selection becomes all
			// active.
			var newActiveValue = ShouldDeactivateTopic();
			for (int i = 0; i < rows.Length; i++)
			{
				if (gridViewTopics.GetRow(rows[i]) is MqttTopicGridItem topic)
					topic.Active = newActiveValue;
			}
			gridViewTopics.LayoutChanged();
			MainForm.Instance.UpdateEditorText();
		}

		private void tsbCopy_Click(object sender, EventArgs e)
		{
			GridCell[] selections = gridViewTopics.GetSelectedCells();
			if (selections == null || selections.Length == 0)
				return;

			// Stores view row handles along with their columns and values. Paste only uses the row
			// offsets between stored entries, never the handles themselves.
			m_copyBuffer = new MqttCopyCellData[selections.Length];

			for (int i = 0; i < selections.Length; i++)
			{
				int row = selections[i].RowHandle;
				GridColumn col = selections[i].Column;
				m_copyBuffer[i] = new MqttCopyCellData(row, col, gridViewTopics.GetRowCellValue(row, col));
			}

			tsbPaste.Enabled = true;
		}

		private void tsbPaste_Click(object sender, EventArgs e)
		{
			if (m_copyBuffer == null || m_copyBuffer.Length == 0)
				return;

			GridCell[] selections = gridViewTopics.GetSelectedCells();
			if (selections == null || selections.Length == 0)
				return;

			// if one cell is selected we paste from copy buffer starting from that cell
			if (selections.Length == 1)
			{
				int firstVisibleRow = selections[0].RowHandle;
				// The smallest copied row is the anchor, and each value is pasted at the same
				// offset from the selected cell. If rows 3 and 4 were copied and row 7 is
				// selected, they go into rows 7 and 8.
				int firstBufferRow = Int32.MaxValue;
				foreach (MqttCopyCellData cellData in m_copyBuffer)
					firstBufferRow = Math.Min(cellData.m_row, firstBufferRow);

				foreach (MqttCopyCellData cellData in m_copyBuffer)
				{
					int visibleRow = firstVisibleRow + (cellData.m_row - firstBufferRow);
					// Rows that would fall past the last topic are dropped instead of creating new
					// rows.
					if (visibleRow < m_items.Count)
						gridViewTopics.SetRowCellValue(visibleRow, cellData.m_col, cellData.m_value);
				}

				return;
			}

			// if more cells are selected we paste all buffer values in same cells as in the copy buffer
			// if a column wasn't in the copy buffer, its fields aren't changed in the selected cells

			Dictionary<GridColumn, object> copyColumnData = new Dictionary<GridColumn, object>();
			// When a column was copied from several rows, only the first value met in the buffer
			// is used for that column.
			foreach (MqttCopyCellData cellData in m_copyBuffer)
			{
				if (!copyColumnData.ContainsKey(cellData.m_col))
					copyColumnData[cellData.m_col] = cellData.m_value;
			}

			foreach (GridCell selection in selections)
			{
				if (copyColumnData.ContainsKey(selection.Column))
					gridViewTopics.SetRowCellValue(selection.RowHandle, selection.Column, copyColumnData[selection.Column]);
			}
		}

		public void UpdateEnabledState()
		{
			// Returns without doing anything before SetObject has supplied a level.
			if (m_level == null)
				return;

			bool locked = m_level.Locked;
			gridCtrlTopics.Enabled = !locked;
			toolStrip.Enabled = !locked;
			ckSendOnlyChanged.Enabled = !locked;
			cbJSONDigitalMode.Enabled = !locked;
			label1.Enabled = !locked;
		}

		public void SetObject(object obj)
		{
			// The grid is cleared even when obj is not a MqttLevelItem. In that case m_level keeps
			// its previous value.
			m_items.Clear();

			MqttLevelItem levelItem = obj as MqttLevelItem;
			if (levelItem == null)
				return;

			m_level = levelItem.Level;
			// Index 1 is the "1 / 0" entry added in the constructor, which maps to
			// JSONDigitalsAsFloat being true.
			cbJSONDigitalMode.SelectedIndex = m_level.JSONDigitalsAsFloat ? 1 : 0;

			foreach (var topic in m_level.Topics)
			{
				m_items.Add(new MqttTopicGridItem(topic));
			}
			gridViewTopics.LayoutChanged();
			ckSendOnlyChanged.Checked = m_level.SendOnlyChanged;
		}

		/// <summary>
		/// Needs an earlier SetObject with a valid level, because m_level is used without a check.
		/// </summary>
		public void GetObject()
		{
			// set back values invisible to the user 
			m_level.JSONDigitalsAsFloat = cbJSONDigitalMode.SelectedIndex == 1;
			m_level.SendOnlyChanged = ckSendOnlyChanged.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				if (m_penBorder != null)
				{
					m_penBorder.Dispose();
					m_penBorder = null;
				}
			}
			base.Dispose(disposing);
		}
   #region Grid Event handling methods
		// When user clicks up the mouse button on last row, the popup menu close button needs to be ignored
		// (so updateCurrentRow is called). Otherwise, the new value of that cell won't be set.
		private void gridViewTopics_MouseDown(object sender, MouseEventArgs e)
		{
			GridView view = sender as GridView;
			if (view == null)
				return;

			GridHitInfo hitInfo = view.CalcHitInfo(e.X, e.Y);
			// Only a click on the empty area below the last row commits the open editor.
			if (hitInfo.HitTest == GridHitTest.EmptyRow)
			{
				view.CloseEditor();
				view.UpdateCurrentRow();
			}
		}

		// sort topics by clicking on active column
		// because active column is in editmode, a single manual click is not recognized
		// so we handle this here
		// no other (multirow) manual selections supported
		private bool m_inSort = false;
		/// <summary>
		/// Without this, m_inSort being set would let CellValueChanged and CellValueChanging react
		/// to the cell writes made while sorting. Those handlers skip all work while the flag is
		/// true.
		/// </summary>
		private void gridViewTopics_MouseUp(object sender, MouseEventArgs e)
		{
			GridView view = sender as GridView;
			if (view == null || e.Button != System.Windows.Forms.MouseButtons.Left)
				return;

			if (view.IsSizingState || view.IsDraggingState)
				return;

			GridHitInfo hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
			if (hitInfo.InColumn)
			{
				GridColumn col = hitInfo.Column;
				if (col == colSignals)
					return;

				int selectedRow = view.FocusedRowHandle;
				// int.MinValue is the grid's handle for "no row", and the new-item row and group
				// rows carry no topic. In all three cases nothing is sorted.
				if (selectedRow == int.MinValue || view.IsNewItemRow(selectedRow) || view.IsGroupRow(selectedRow))
					return;

				m_inSort = true;
				if (col == colName)
					HeaderClicking.HandleNameHeaderClicking(view, selectedRow, col, !Control.ModifierKeys.HasFlag(Keys.Shift), false);
				else
					HeaderClicking.HandleStandardHeaderClicking(view, selectedRow, col, false, false);
				m_inSort = false;
				MainForm.Instance.UpdateEditorText();
			}
		}

		// The name setter may change the value, because of checks (duplicate naming, ...)
		// So, the grid value needs to be updated
		private void gridViewTopics_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (m_inSort)
				return;
			MqttTopicGridItem topic = gridViewTopics.GetRow(e.RowHandle) as MqttTopicGridItem;
			if (topic == null)
				return;

			if (e.Column == colName)
			{
				// CheckTopicName gets the topic's own config, so the topic is not counted against
				// itself when the name is checked for duplicates.
				topic.Name = m_level.CheckTopicName(e.Value as string, topic.Config);
				MainForm.Instance.UpdateEditorText();
				// Writing the corrected name back raises CellValueChanged again. That second pass
				// finds the name already valid, so the handler stops there.
				if (topic.Name != e.Value as string)
				{
					gridViewTopics.SetRowCellValue(e.RowHandle, colName, topic.Name);
					gridViewTopics.InvalidateRowCell(e.RowHandle, colName);
				}
			}
		}

		// The name and active need to be assigned now, otherwise the name check and setting of active will be based on old values
		private void gridViewTopics_CellValueChanging(object sender, CellValueChangedEventArgs e)
		{
			if (m_inSort)
				return;
			MqttTopicGridItem topic = gridViewTopics.GetRow(e.RowHandle) as MqttTopicGridItem;
			if (topic == null)
				return;

			if (e.Column == colName)
			{
				// Writes the raw typed name straight into the topic while the edit is still in
				// progress. The name check runs later, in CellValueChanged.
				topic.Name = e.Value as string;
				MainForm.Instance.UpdateEditorText();
				return;
			}

			if (e.Column == colActive)
			{
				// A direct cast, so e.Value must be a bool for the check-edit column.
				topic.Active = (bool)e.Value;
				MainForm.Instance.UpdateEditorText();
			}
		}

		private void gridViewTopics_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			// delete old signals and add new signals
			MainForm.Instance.ShowMqttSelectSignalsDlg(m_level, gridViewTopics.ViewRowHandleToDataSourceIndex(gridViewTopics.FocusedRowHandle));
			gridViewTopics.CloseEditor();
		}

		private void repItemComboChecked_ValidateEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
		}
  #endregion
		#region Grid Customization Events
		private void gridViewTopics_ShowingEditor(object sender, CancelEventArgs e)
		{
			var view = sender as GridView;
			if (view.FocusedColumn == colMetaData)
			{
				// if not a json encoded topic, cancel edit
				MqttTopicGridItem mqttTopicGridItem = view.GetFocusedRow() as MqttTopicGridItem;
				// Metadata can only be edited for topics encoded as JSON or BSON. CustomDrawCell
				// uses the same condition to grey out the cell, so the two must stay in step.
				if (mqttTopicGridItem != null && mqttTopicGridItem.Encoding != ClientResources.JSON && mqttTopicGridItem.Encoding != ClientResources.BSON)
					e.Cancel = true;
			}
		}

		private void cbJSONDigitalMode_EditValueChanged(object sender, EventArgs e)
		{
			// Hooked to the encoding combo's EditValueChanged. Closing the editor commits the new
			// encoding at once, so the metadata cell is redrawn and rechecked against it.
			gridViewTopics.CloseEditor();
		}

		private void AlterEncoding_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;
			// Draw a custom background for a specified column.
			if (e.Column == colMetaData)
			{
				// if not a json encoded topic, draw the cell as not editable
				MqttTopicGridItem mqttTopicGridItem = view.GetRow(e.RowHandle) as MqttTopicGridItem;
				if (mqttTopicGridItem != null && mqttTopicGridItem.Encoding != ClientResources.JSON && mqttTopicGridItem.Encoding != ClientResources.BSON)
				{
					// Grows the rectangle one pixel on each side so the fill also covers the
					// cell's grid lines.
					Rectangle r = new Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, e.Bounds.Width + 2, e.Bounds.Height + 2);
					// Draw column cells with the custom background.
					e.Graphics.FillRectangle(SystemBrushes.Control, r);

					// Handled stops the default drawing, so the cell's text is not drawn on top of
					// the fill.
					e.Handled = true;
				}
			}
		}

		private void gridViewTopics_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			// if clicked on a gridrow, show custom menu
			if (e.HitInfo.InRow)
			{
				GridView view = sender as GridView;
				// The menu label follows the same rule as the click handler, so it always names
				// the action the click will perform.
				if (ShouldDeactivateTopic())
					m_miDeactivateTopic.Text = ClientResources.ActivateTopic;
				else
					m_miDeactivateTopic.Text = ClientResources.DeactivateTopic;
				contextMenu.Show(view.GridControl, e.Point);
			}
		}
  #endregion

		private class MqttCopyCellData
		{
			public int m_row;
			public GridColumn m_col;
			public object m_value;

			public MqttCopyCellData(int row, GridColumn col, object value)
			{
				m_row = row;
				m_col = col;
				m_value = value;
			}
		}
	}
}
