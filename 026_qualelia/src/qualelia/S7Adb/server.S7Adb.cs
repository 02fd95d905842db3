/*
 * Reads a table file whose column layout is held as offset, length and name descriptors, each
 * carrying a value string. The constructor opens the file read-only while allowing other writers,
 * decodes text as Windows-1252, records the UTC last-write time and then calls ParseHeader.
 * Columns are found by case-insensitive name or read by index, and the reader stays open until
 * Close or Dispose.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace qualelia.S7Adb
{
	internal class CDbfField
	{
		public int offset;

		public int length;

		public string name;

		public string value;

		public CDbfField(int off, int l, string n)
		{
			this.offset = off;
			this.length = l;
			this.name = n;
			// The value starts empty rather than null.
			this.value = string.Empty;
		}
	}

	[DefaultProperty("Column")]
	internal partial class CDbfFile : IDisposable
	{
		public string FileName;

		public DateTime FileTime;

		protected BinaryReader sr;

		protected CDbfField[] fields;

		protected int recordNr;

		protected int nrRecords;

		protected int recordLength;

		public CDbfFile(string fileName)
		{
			this.FileName = fileName;
			// CreateException reports this number, so errors raised before any record is set show
			// -1.
			this.recordNr = -1;
			FileStream input = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			this.sr = new BinaryReader(input, System.Text.Encoding.GetEncoding(1252));
			DateTime lastWriteTimeUtc2 = new FileInfo(fileName).LastWriteTimeUtc;
			this.FileTime = lastWriteTimeUtc2;
			this.ParseHeader();
		}

		public int RecordNr
		{
			get
			{
				return this.recordNr;
			}
		}

		[IndexerName("Field")]
		public string this[int index]
		{
			get
			{
				CDbfField[] array = this.fields;
				// An index at or past the field count, or a missing field array, raises the
				// exception naming the file and current record.
				if (array != null && array.Length > index)
				{
					return array[index].value;
				}
				throw this.CreateException();
			}
		}

		public int NrFields
		{
			get
			{
				return this.fields.Length;
			}
		}

		public CDbfField GetField(string name)
		{
			int num = 0;
			CDbfField[] array = this.fields;
			while (num < array.Length)
			{
				// The case-insensitive compare means the first column matching the name wins, so
				// duplicates resolve to the earliest one.
				if (string.Compare(array[num].name, name, true) == 0)
				{
					return this.fields[num];
				}
				num++;
				array = this.fields;
			}
			// A missing column throws instead of returning null.
			throw new Exception($"Error missing column {name} in {this.FileName}");
		}

		public int GetFieldIndex(string name)
		{
			int num = 0;
			CDbfField[] array = this.fields;
			while (num < array.Length)
			{
				if (string.Compare(array[num].name, name, true) == 0)
				{
					return num;
				}
				num++;
				array = this.fields;
			}
			throw new Exception($"Error missing column {name} in {this.FileName}");
		}

		public void Close()
		{
			BinaryReader binaryReader = this.sr;
			if (binaryReader != null)
			{
				binaryReader.Close();
			}
			// Clearing the reader makes a later Close or Dispose do nothing.
			this.sr = null;
		}

		protected Exception CreateException()
		{
			int num = this.recordNr;
			return new Exception($"Error in {this.FileName} at record {num.ToString()}");
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.Close();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
