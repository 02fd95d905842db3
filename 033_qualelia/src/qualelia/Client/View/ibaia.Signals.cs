using System;
using System.Collections.Generic;
using DevExpress.Utils.Menu;
using qualelia.HD.Client.Interfaces;
using qualelia.Server.Archiver;

namespace qualelia.Client.View
{
	// The trend signals of an event (gridSignals, grouped by graph and then by Y axis, see
	// btnSignalsRemove_Click): adding a row and picking its signal in the HD tree popup.
	public partial class ibaia
	{
		/// <summary>
		/// The button adds a signal to the axis of the focused row; the first item of its drop-down
		/// adds it in a new graph, the second in a new Y axis of the focused graph. The new row gets
		/// the focus and its signal is picked in the popup tree.
		/// </summary>
		private void btnSignalsAdd_Click(object sender, EventArgs e)
		{
			if (this.m_prevPropVals == null || this.m_prevPropVals.Count != 1)
			{
				return;
			}
			List<EventSignalConfig.TrendSignal> trendSignals = this.m_prevPropVals[0].TrendSignals;
			if (trendSignals == null)
			{
				return;
			}
			int item = -1;
			DXMenuItem menuItem = sender as DXMenuItem;
			DXPopupMenu menu = this.btnSignalsAdd.DropDownControl as DXPopupMenu;
			if (menuItem != null && menu != null)
			{
				item = menu.Items.IndexOf(menuItem);
			}
			EventSignalConfig.TrendSignal newSignal = new EventSignalConfig.TrendSignal();
			if (trendSignals.Count > 0)
			{
				EventSignalConfig.TrendSignal current = null;
				if (this.viewSignals.RowCount > 0)
				{
					int index = this.viewSignals.GetDataSourceRowIndex(GetBaseRowHandle(this.viewSignals));
					if (index >= 0 && index < trendSignals.Count)
					{
						current = trendSignals[index];
					}
				}
				if (current == null)
				{
					current = trendSignals[trendSignals.Count - 1];
				}
				if (item == 0)
				{
					// new graph after the last one, with its first axis
					int graphIndex = -1;
					trendSignals.ForEach(delegate (EventSignalConfig.TrendSignal ts) { graphIndex = Math.Max(graphIndex, ts.GraphIndex); });
					newSignal.GraphIndex = graphIndex + 1;
					newSignal.YAxisIndex = 0;
				}
				else if (item == 1)
				{
					// new axis after the last axis of the focused graph
					int yAxisIndex = -1;
					trendSignals.FindAll((EventSignalConfig.TrendSignal ts) => ts.GraphIndex == current.GraphIndex).ForEach(delegate (EventSignalConfig.TrendSignal ts) { yAxisIndex = Math.Max(yAxisIndex, ts.YAxisIndex); });
					newSignal.GraphIndex = current.GraphIndex;
					newSignal.YAxisIndex = yAxisIndex + 1;
				}
				else
				{
					newSignal.GraphIndex = current.GraphIndex;
					newSignal.YAxisIndex = current.YAxisIndex;
					newSignal.YAxisConfig = current.YAxisConfig;
				}
			}
			trendSignals.Add(newSignal);
			this.viewSignals.RefreshData();
			for (int i = 0; i < this.viewSignals.RowCount; i++)
			{
				int handle = this.viewSignals.GetVisibleRowHandle(i);
				if (!this.viewSignals.IsGroupRow(handle) && this.viewSignals.GetDataSourceRowIndex(handle) == trendSignals.Count - 1)
				{
					this.viewSignals.FocusedRowHandle = handle;
					break;
				}
			}
			this.btnSignalsRemove.Enabled = true;
			this.viewSignals.ShowEditor();
		}

		/// <summary>
		/// A signal picked in the popup tree becomes the signal of the focused row. Ignored while
		/// popupEditSignal_Popup selects the row's own signal in the tree (Tag set).
		/// </summary>
		private void signalTree_SelectionChanged()
		{
			if (this.popupEditSignal.Tag != null || this.m_prevPropVals == null || this.m_prevPropVals.Count != 1)
			{
				return;
			}
			string signalId = this.m_signalTree.SelectedSignalId;
			int focusedRowHandle = this.viewSignals.FocusedRowHandle;
			if (string.IsNullOrEmpty(signalId) || focusedRowHandle < 0 || focusedRowHandle >= this.viewSignals.RowCount)
			{
				return;
			}
			int index = this.viewSignals.GetDataSourceRowIndex(focusedRowHandle);
			List<EventSignalConfig.TrendSignal> trendSignals = this.m_prevPropVals[0].TrendSignals;
			if (trendSignals == null || index < 0 || index >= trendSignals.Count)
			{
				return;
			}
			trendSignals[index].SignalId = signalId;
			if (this.viewSignals.ActiveEditor != null)
			{
				this.viewSignals.ActiveEditor.Text = this.m_hdReader.GetDisplayName(signalId, HdSignalNamePermissions.Name, HdSignalNamePermissions.Name, true);
			}
			this.viewSignals.RefreshData();
		}
	}
}
