using System;
using System.IO;
using System.Text;

namespace qualelia.IoConfiguration
{
	/// <summary>
	/// Reads an address book text file line by line and splits each line into segments at the
	/// separators. Derived readers override ParseCurrentLine for their own line format.
	/// </summary>
	public class CAddressBook : IDisposable
	{
		protected StreamReader sr;
		protected char[] separators;
		protected string[] segments = new string[0];
		private readonly string fileName;
		private string currentLine;
		private int lineNr;

		/// <summary>unicode: the file is UTF-8 (a byte order mark is honoured); otherwise it is read in code page 1252.</summary>
		public CAddressBook(string fileName, bool unicode, char[] separators)
		{
			this.fileName = fileName;
			this.separators = separators;
			sr = new StreamReader(fileName, unicode ? Encoding.UTF8 : Encoding.GetEncoding(1252), true);
		}

		public string FileName { get { return fileName; } }

		/// <summary>1-based number of the current line; empty lines are counted.</summary>
		public int LineNr { get { return lineNr; } }

		public string CurrentLine { get { return currentLine; } }

		public int NrSegments { get { return segments.Length; } }

		public string this[int index] { get { return segments[index]; } }

		/// <summary>Byte position reached in the file (read ahead by the reader's buffer).</summary>
		public long GetPosition()
		{
			return sr.BaseStream.Position;
		}

		/// <summary>Moves to the next line holding more than white space; false at the end of the file.</summary>
		public bool NextNonEmptyLine()
		{
			do
			{
				currentLine = sr.ReadLine();
				if (currentLine != null)
					lineNr++;
			}
			while (currentLine != null && currentLine.Trim().Length == 0);

			ParseCurrentLine();
			return currentLine != null;
		}

		protected virtual void ParseCurrentLine()
		{
			segments = currentLine == null ? new string[0] : currentLine.Split(separators);
		}

		public void Dispose()
		{
			if (sr != null)
			{
				sr.Dispose();
				sr = null;
			}
		}
	}
}
