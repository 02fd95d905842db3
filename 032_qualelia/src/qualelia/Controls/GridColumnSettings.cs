/*
 * Holds an ordered list of grid column descriptions, keyed by Name, and persists order and widths
 * in the profile store under "SignalGrid" and ProfileKey. The known columns are filled in first
 * with SetColumns or InsertColumns. Load then reorders and resizes them from stored strings, but
 * only when the stored version and column count match. Save writes the version followed by one
 * semicolon-separated string per column. ParseColumn reads back name, kind and width and takes
 * caption, format and fixed from the in-memory column.
 */
using qualelia.Logging;
using qualelia.Processing;
using qualelia.Processing.Item;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace qualelia.Controls
{
	internal class GridColumnSettings
	{
		public int Version;

		public string ProfileKey;

		/// <summary>
		/// List order is display order; lookups by name use the first match.
		/// </summary>
		private List<GridColumnInfo> columns;

		public GridColumnSettings()
		{
			this.columns = new List<GridColumnInfo>();
			this.Version = 1;
			this.ProfileKey = "dummy";
		}

		public List<GridColumnInfo> Columns
		{
			get
			{
				return this.columns;
			}
		}

		public void SetColumns(GridColumnInfo[] columns)
		{
			for (int i = 0; i < columns.Length; i++)
			{
				this.SetColumn(columns[i]);
			}
		}

		/// <summary>
		/// Replaces a column with the same Name in place, keeping its position; otherwise appends
		/// it.
		/// </summary>
		public void SetColumn(GridColumnInfo column)
		{
			for (int i = 0; i < this.columns.Count; i++)
			{
				if (this.columns[i].Name == column.Name)
				{
					this.columns[i] = column;
					return;
				}
			}
			this.columns.Add(column);
		}

		/// <summary>
		/// The given columns are removed first, so re-inserting moves them rather than duplicating
		/// them. They go just after the column named after, or at 0 when after is null or empty; if
		/// after is not found they are appended. Example: A,B,C with after "B" gives index 2, so X
		/// yields A,B,X,C.
		/// </summary>
		public void InsertColumns(string after, GridColumnInfo[] column)
		{
			int index;
			foreach (GridColumnInfo columnInfo in column)
			{
				this.RemoveColumn(columnInfo.Name);
			}
			index = 0;
			if (!string.IsNullOrEmpty(after))
			{
				index = 0;
				while (index < this.columns.Count)
				{
					if (this.columns[index].Name == after)
					{
						index++;
						break;
					}
					index++;
				}
			}
			this.columns.InsertRange(index, column);
		}

		public void RemoveColumn(string columnName)
		{
			for (int i = 0; i < this.columns.Count; i++)
			{
				if (this.columns[i].Name == columnName)
				{
					this.columns.RemoveAt(i);
					return;
				}
			}
		}

		public void Clear()
		{
			this.columns.Clear();
		}

		public GridColumnInfo FindColumn(string columnName)
		{
			foreach (GridColumnInfo columnInfo in this.columns)
			{
				if (columnInfo.Name == columnName)
				{
					return columnInfo;
				}
			}
			// A stored "Name" entry still matches when only the NameWithoutPrefix column exists.
			if (columnName == "Name")
			{
				return this.FindColumn("NameWithoutPrefix");
			}
			return null;
		}

		public int IndexOf(string columnName)
		{
			for (int i = 0; i < this.columns.Count; i++)
			{
				if (this.columns[i].Name == columnName)
				{
					return i;
				}
			}
			return -1;
		}

		public void SetColumnVisible(string columnName, bool value)
		{
			foreach (GridColumnInfo columnInfo in this.columns)
			{
				if (columnInfo.Name == columnName)
				{
					columnInfo.Visible = value;
					return;
				}
			}
		}

		/// <summary>
		/// RemoveAt shifts later indexes down by one, so moving right inserts at columnIndexTo - 1.
		/// Example: A,B,C,D, moving A to 3 gives B,C,A,D; equal indexes change nothing.
		/// </summary>
		public void MoveColumn(GridColumnInfo column, int columnIndexTo)
		{
			int num = this.IndexOf(column.Name);
			if (num > columnIndexTo)
			{
				this.columns.RemoveAt(num);
				this.columns.Insert(columnIndexTo, column);
				return;
			}
			if (num < columnIndexTo)
			{
				this.columns.RemoveAt(num);
				this.columns.Insert(columnIndexTo - 1, column);
			}
		}

		public void Load()
		{
			try
			{
				string[] array = Profiler.ReadProfileMultiString("SignalGrid", this.ProfileKey);
				if (array != null && array.Length != 0)
				{
					int num;
					if (int.TryParse(array[0], out num))
					{
						if (num == this.Version)
						{
							// Stored data applies only with one entry per current column; a
							// mismatch, bad entry or exception logged below leaves the columns
							// unchanged.
							if (array.Length - 1 == this.columns.Count)
							{
								// A new list is built so an entry failing part-way keeps the old
								// list; the stored order becomes the new order.
								List<GridColumnInfo> list = new List<GridColumnInfo>(this.columns.Count);
								for (int i = 0; i < this.columns.Count; i++)
								{
									if (!this.ParseColumn(array[i + 1], list))
									{
										return;
									}
								}
								this.columns = list;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Exception loading signal grid columns from registry for {0}: {1}", this.ProfileKey, ex.ToString());
			}
		}

		public void Save()
		{
			string[] array = new string[this.columns.Count + 1];
			array[0] = this.Version.ToString();
			for (int i = 0; i < this.columns.Count; i++)
			{
				array[i + 1] = this.SerializeColumn(this.columns[i]);
			}
			Profiler.WriteProfileMultiString("SignalGrid", this.ProfileKey, array);
		}

		public void Delete()
		{
			Profiler.DeleteValue("SignalGrid", this.ProfileKey);
		}

		protected bool ParseColumn(string columnStr, List<GridColumnInfo> columnList)
		{
			if (string.IsNullOrEmpty(columnStr))
			{
				return false;
			}
			string[] array = columnStr.Split(new char[] { ';' });
			GridColumnInfo columnInfo = this.FindColumn(array[0]);
			if (columnInfo == null)
			{
				return false;
			}
			// A column whose kind changed since saving rejects the whole stored set.
			if (int.Parse(array[2]) != (int)columnInfo.Kind)
			{
				return false;
			}
			// Width uses the invariant culture both ways, so a value like 120.5 reads back the
			// same under any regional decimal separator.
			float num = float.Parse(array[3], CultureInfo.InvariantCulture);
			columnList.Add(new GridColumnInfo(columnInfo.Name, columnInfo.Caption, columnInfo.Kind, num, columnInfo.Format, columnInfo.Fixed));
			return true;
		}

		/// <summary>
		/// Produces Name;Caption;Kind as int;Width;Format;Fixed as 1 or 0, the field order
		/// ParseColumn indexes into.
		/// </summary>
		public string SerializeColumn(GridColumnInfo column)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(column.Name);
			builder.Append(';');
			builder.Append(column.Caption);
			builder.Append(';');
			builder.Append((int)column.Kind);
			builder.Append(';');
			builder.Append(column.Width.ToString(CultureInfo.InvariantCulture));
			builder.Append(';');
			builder.Append(column.Format);
			builder.Append(';');
			builder.Append(column.Fixed ? '1' : '0');
			return builder.ToString();
		}
	}
}
