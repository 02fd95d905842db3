using System;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Utility;
using qualelia.Data;
using qualelia.LocalizedStrings;

namespace qualelia.IoConfiguration
{
	/// <summary>
	/// used to save and restore the layouts of the grids (the sizes of the columns and the order of the columns)
	/// </summary>
	public class GridLayout
	{
		/// <summary>
		/// object implementing method to create new contextmenu
		/// </summary>
		private IGridViewContextMenu m_contextHandler;

		/// <summary>
		/// the gridview we are saving
		/// </summary>
		private GridView m_view;
		
		/// <summary>
		/// all the columns 
		/// </summary>
		private System.Collections.Generic.List<ColumnInfo> m_columns;
		
		/// <summary>
		/// the tag of the gridview
		/// </summary>
		private string m_tag;

		/// <summary>
		/// this class is used to save/restore the visible columns and sizes of the grids
		/// </summary>
		/// <param name="view">the gridview we are saving/restoring</param>
		/// <param name="tag">some tag to identify the grid</param>
		public GridLayout(GridView view,string tag, int tagValue)
			: this(view, tag, tagValue, new DefaultContextHandler())
		{ }

		public GridLayout(GridView view, string tag, int tagValue, IGridViewContextMenu contextMenuHandler)
		{
			m_view = view;
			m_tag = tag;
			TagVal = tagValue;

			//note: m_columns.Capacity is set to all the columns not filtered by the Caption of the column
			//but when saving only the columns with captions will by be saved or restored
			m_columns = new System.Collections.Generic.List<ColumnInfo>(view.Columns.Count);
			foreach (GridColumn column in view.Columns)
			{
				// Uncaptioned columns are never saved, restored or listed. m_columns keeps the
				// layout as constructed, which Dispose and ResetItem restore.
				if (column.Caption.Length > 0) // do not include empty columns
					m_columns.Add(new ColumnInfo(column));
			}
			// The saved layout is applied before the handlers are hooked, so restoring widths
			// cannot trigger Save.
			ReadValues();
			view.ColumnWidthChanged += new ColumnEventHandler(View_ColumnWidthChanged);
			view.DragObjectDrop += new DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler(View_DragObjectDrop);
			view.MouseUp += View_MouseUp;
			m_contextHandler = contextMenuHandler;
		}
		
		/// <summary>
		/// unhooks from the gridview and restores the initial column settings (this does not remove the saved values from the registry)
		/// </summary>
		public void Dispose()
		{
			// A new delegate with the same target and method removes the handler that was added.
			m_view.ColumnWidthChanged -= new ColumnEventHandler(View_ColumnWidthChanged);
			m_view.DragObjectDrop -= new DevExpress.XtraGrid.Views.Base.DragObjectDropEventHandler(View_DragObjectDrop);
			m_view.MouseUp -= View_MouseUp;
			foreach (ColumnInfo column in m_columns)
				column.Apply();
		}

		/// <summary>
		/// return the tag of the gridview
		/// </summary>
		public string Tag
		{
			get{return m_tag;}
		}

		/// <summary>
		/// read the visible columns and widths from the registry
		/// </summary>
		public void ReadValues()
		{
			//read
			string[] values = Profiler.ReadProfileMultiString(RegistryFolder, m_tag);
			// Stored format: first TagVal, then one "FieldName;Width;VisibleIndex" per column. For
			// TagVal 2 that is {"2", "Name;120;0", "Symbol;200;1"}. A different TagVal discards
			// the saved layout.
			if (values == null || values.Length == 0 || values[0] != TagVal.ToString()) return;

			System.Collections.Generic.List<ColumnInfo> newColumns = new System.Collections.Generic.List<ColumnInfo>(values.Length - 1);

			for (int i = ValuesStart; i < values.Length; i++)
			{
				ColumnInfo info = new ColumnInfo();
				// Restoring is all or nothing. One unparsable entry or unknown field name aborts
				// it before any column is changed.
				if (!info.Deserialize(values[i])) return;
				info.Column = m_view.Columns[info.FieldName];
				if (info.Column == null) return;
				newColumns.Add(info);
			}
			//if succesfull assign to columns
			foreach (ColumnInfo info in newColumns)
			{
				info.Apply();
			}
		}

		/// <summary>
		/// save the column settings to the registry
		/// </summary>
		public void Save()
		{
			// The extra slot holds the TagVal entry.
			System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>(m_view.Columns.Count + 1);
			values.Add(TagVal.ToString());

			foreach (GridColumn column in m_view.Columns)
			{
				if (column.Caption.Length > 0) // do not include empty columns
				{
					ColumnInfo info = new ColumnInfo(column);
					// Hidden columns are stored with VisibleIndex -1, which keeps them hidden when
					// the layout is applied.
					values.Add(info.Serialize());
				}
			}
			Profiler.WriteProfileMultiString(RegistryFolder, m_tag, values.ToArray());
		}

		/// <summary>
		/// event from gridview
		/// </summary>
		private void View_ColumnWidthChanged(object sender, ColumnEventArgs e)
		{
			Save();
		}

		/// <summary>
		/// event from gridview
		/// </summary>
		private void View_DragObjectDrop(object sender, DragObjectDropEventArgs e)
		{
			// Only a completed drop of a column saves. Cancelled drags and other drag objects do
			// not.
			if ((!e.Canceled) && e.DragObject is GridColumn)
			{
				Save();
			}
		}

		/// <summary>
		/// mouse up we want to show the context menu
		/// </summary>
		private void View_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right) return;

			GridControl gridControl = m_view.GridControl;
			if (!gridControl.IsFocused) gridControl.Focus();
			
			ContextMenuStrip menuStrip = m_contextHandler.Menu;
			if (menuStrip == null) return;
			// The menu comes from the handler and is rebuilt on every right click.
			menuStrip.Items.Clear();
			
			ToolStripMenuItem setColumns = new ToolStripMenuItem(IoGridStr.Columns);
			
			foreach (GridColumn gC in m_view.Columns)
			{
				if (gC.Caption.Length > 0)
				{
					// Multi-line captions are flattened. "Default-\r\nValue" becomes
					// "DefaultValue" and "Log.\r\nAddress" becomes "Log. Address".
					ToolStripMenuItem m = new ToolStripMenuItem(gC.Caption.Replace("-\r\n", "").Replace("\r\n", " "), null, new EventHandler(ColumnMenuItem_Click));
					m.Checked = gC.Visible;
					m.Tag = gC;
					setColumns.DropDownItems.Add(m);
				}
			} 
			// With no captioned columns no menu is shown.
			if (!setColumns.HasDropDownItems) return;

			//Add separator
			setColumns.DropDownItems.Add(new ToolStripSeparator());

			ToolStripMenuItem resetColumns = new ToolStripMenuItem(IoGridStr.Reset, null, new EventHandler(ResetItem));
			resetColumns.Tag = "reset";
			setColumns.DropDownItems.Add(resetColumns);
			// Keeps the drop-down open while columns are toggled. Only the reset item closes it.
			setColumns.DropDown.Closing += new ToolStripDropDownClosingEventHandler(DropDown_Closing);
			menuStrip.Items.Add(setColumns);
			menuStrip.Tag = setColumns;
			if (menuStrip.Items.Count > 0)
				menuStrip.Show(gridControl.PointToScreen(new System.Drawing.Point(e.X, e.Y)));
		}

		/// <summary>
		/// handles the toggle visible by clicking on the gridcolumn menu item
		/// </summary>
		protected virtual void ColumnMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem tsMenuItem = sender as ToolStripMenuItem;
			if (tsMenuItem == null)
				return;

			GridColumn gc = tsMenuItem.Tag as GridColumn;
			if (gc == null)
				return;

			gc.Visible = !gc.Visible;
			tsMenuItem.Checked = gc.Visible;
			this.Save();
		}

		private void DropDown_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
			{
				// The clicked item is found from the cursor position, because the event does not
				// carry it.
				ToolStripItem item = (sender as ToolStripDropDown).GetItemAt((sender as ToolStripDropDown).PointToClient(Cursor.Position));
				if (item != null && "reset" == item.Tag as string)
				{
					e.Cancel = false;
					return;
				}
				else
				{
					e.Cancel = true;
				}
			}

		}

		/// <summary>
		/// reset approperiate registry entries
		/// </summary>
		protected virtual void ResetItem(object sender, EventArgs e)
		{
			// Puts back the layout captured at construction and then removes the saved entry, which
			// the width changes on the way have saved again.
			foreach (ColumnInfo ci in m_columns)
			{
				ci.Apply();
			}
			Profiler.DeleteValue(RegistryFolder, m_tag);
		}

		#region internal info class

		/// <summary>
		/// class to save info about gridcolumns
		/// </summary>
		private class ColumnInfo
		{
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="column"></param>
			public ColumnInfo(GridColumn column)
			{
				FieldName = column.FieldName;
				Width = column.Width;
				Index = column.VisibleIndex;
				Column = column;
			}

			/// <summary>
			/// dummy constructor
			/// </summary>
			public ColumnInfo()
			{ }

			/// <summary>
			/// deserialize after reading from registry
			/// </summary>
			public bool Deserialize(string text)
			{
				string[] info = text.Split(new char[] { ';' });
				// Fewer than three parts or an empty field name fails. Parts after the third are
				// ignored.
				if (info.Length < 3) return false;
				FieldName = info[0];
				if (!Int32.TryParse(info[1], out Width)) return false;
				if (!Int32.TryParse(info[2], out Index)) return false;
				return FieldName.Length > 0;
			}

			/// <summary>
			/// serialize to write to registry
			/// </summary>
			public string Serialize()
			{
				StringBuilder info = new StringBuilder();
				info.Append(FieldName);
				info.Append(";");
				info.Append(Width);
				info.Append(";");
				info.Append(Index);
				return info.ToString();
			}

			/// <summary>
			/// field name of the column
			/// </summary>
			public string FieldName;

			/// <summary>
			/// width of the column
			/// </summary>
			public int Width;

			/// <summary>
			/// index of the column
			/// </summary>
			public int Index;

			/// <summary>
			/// hook for the column, only used on apply
			/// </summary>
			public GridColumn Column;

			public void Apply()
			{
				// Column must already be set. A ColumnInfo from the parameterless constructor gets
				// it in ReadValues.
				Column.VisibleIndex = Index;
				Column.Width = Width;
			}
		}


		#endregion internal info class

		private const string RegistryFolder = "GridLayout";
		private int TagVal;
		/// <summary>
		/// Index of the first column entry, after the TagVal entry.
		/// </summary>
		private const int ValuesStart = 1;
	}
}
