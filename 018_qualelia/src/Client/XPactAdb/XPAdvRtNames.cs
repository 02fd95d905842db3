/*
 * Reads a comma-separated name table through CAddressBook. The constructor advances twice with
 * NextNonEmptyLine and records each cell of the line then current as a header mapped to its column
 * index, so GetColumnIndex can find columns by name. ParseCurrentLine splits each line with the
 * quote-aware Split and trims every cell; FileSize and IsEof expose the underlying stream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Client.XPactAdb
{
	internal class XPAdvRtNames : CAddressBook
	{
		private long fileSize;
		private Dictionary<string, int> columns;

		public XPAdvRtNames(string fileName)
			: base(fileName, false, new char[] { ',' })
		{
			columns = new Dictionary<string, int>();

			NextNonEmptyLine();
			NextNonEmptyLine();

			for (int i = 0; i < NrSegments; ++i)
			{
				// A duplicate header throws from Add and is skipped, so its first column wins.
				try { columns.Add(this[i], i); }
				catch (Exception) { }
			}

			fileSize = ((StreamReader)(object)this.sr).BaseStream.Length;
		}

		#region Public methods

		public int GetColumnIndex(string colName, bool bOptional)
		{
			int index;
			if (columns.TryGetValue(colName, out index))
				return index;

			// Missing optional columns give -1; a missing required one throws naming the column
			// and file.
			if (bOptional)
				return -1;

			throw new Exception(String.Format(Properties.Resources.ColumnNotFound, colName, FileName));
		}

		public bool IsEof()
		{
			return ((StreamReader)(object)sr).EndOfStream;
		}

		public long FileSize { get { return fileSize; } }

		#endregion

		#region CAddressbook implementation

		protected override void ParseCurrentLine()
		{
			if (CurrentLine == null)
			{
				segments = new string[0];
				return;
			}

			segments = Split(CurrentLine);
			for (int i = 0; i < segments.Length; i++)
				segments[i] = segments[i].Trim();
		}

		#endregion

		#region Private methods

		/// <summary>
		/// This function splits a CSV line to segments
		/// With respect to text in quotation marks
		/// Eg. "1","Line with two commas: , and ,","3"
		/// </summary>
		private string[] Split(string source)
		{ 
			char separator = separators[0];
			List<string> temp = new List<string>();

			int pos = 0;
			bool inquotes = false;
			char[] tempword = new char[source.Length];
			char lastChar = (char)0;

			foreach (char c in source)
			{
				if (inquotes)
				{
					if (c == '\"')
					{	// closing quote
						inquotes = false;
						lastChar = c;
						continue;
					}
				}
				else
				{
					if (c == separator)
					{	// on separator, write out segment
						temp.Add(new string(tempword, 0, pos));
						pos = 0;
						lastChar = c;
						continue;
					}

					// Quotes are dropped and separators inside them kept: a,"b,c",d gives a, b,c
					// and d. A quote after a backslash stays literal, backslash included.
					if (c == '\"' && lastChar != '\\')
					{	// opening quote
						inquotes = true;
						lastChar = c;
						continue;
					}
				}

				tempword[pos++] = c;
				lastChar = c;
			}

			// write out last segment
			temp.Add(new string(tempword, 0, pos));

			return temp.ToArray();
		}

		#endregion
	}
}
