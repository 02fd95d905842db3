/*
 * Reads a text hardware-configuration export into a tree of systems, slaves, blocks and signals.
 * ParseHwConfigFile finds system header lines and creates a CDPSystem for each one. It passes the
 * shared StreamReader to CDPSystem.Parse, which passes it on to CDPSlave.Parse for each slave.
 * Each level returns the first line it did not consume, and its caller checks that line instead of
 * reading a new one. The native symbol table pointer is stored in a static field only while
 * ParseHwConfigFile runs, so FindSymbol finds nothing outside a parse. GetSlotInfo looks up module
 * sizes in an optional tab-separated file beside the assembly and reloads it when its write time
 * changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

internal class CDPSignal
{
	public string Name;
	public string Comment;
	public string Operand;
	public int DataType;
	public int Address;
	public bool IsInput;
	public unsafe CDPSignal(string name, string comment, sbyte* operand,
											int dataType, [MarshalAs(UnmanagedType.U1)]bool bInput, int address)
	{
		Name = name;
		Comment = comment;
		// Copies the null-terminated native text into a managed string.
		Operand = new string(operand);
		DataType = dataType;
		IsInput = bInput;
		Address = address;
	}
}

internal class CDPBlock
{
	public string Name;
	public List<CDPSignal> Signals;
	public List<CDPBlock> Blocks;
	public CDPBlock(string name, string prefix)
	{
		// Example: prefix "DB" and name " Motor " give "(DB) Motor"; an empty prefix gives just
		// the trimmed name.
		if(prefix.Length > 0)
			Name = "(" + prefix + ") " + name.Trim();
		else
			Name = prefix + name.Trim();
		Signals = new List<CDPSignal>();
		Blocks = new List<CDPBlock>();
	}
}

internal partial class CDPSlave
{
	public string Name;
	public int SlaveNr;
	public List<CDPBlock> Blocks;
	public CDPSlave(string name, int slaveNr)
	{
		// Example: slave 5 named " Drive " becomes "(5) Drive".
		Name = "(" + slaveNr.ToString() + ") " + name.Trim();
		SlaveNr = slaveNr;
		Blocks = new List<CDPBlock>();
	}
}

internal class CDPSystem : IComparable<CDPSystem>
{
	public string Name;
	public int SystemNr;
	public List<CDPSlave> Slaves;

	public CDPSystem(string name, int nr)
	{
		Name = name.Trim();
		SystemNr = nr;
		Slaves = new List<CDPSlave>();
	}


	public virtual int CompareTo(CDPSystem other)
	{
		return SystemNr - other.SystemNr;
	}


	/// <summary>
	/// Consumes this system's slave lines and returns the first DPSUBSYSTEM line that does not
	/// belong to them, or null at the end of the stream; ParseHwConfigFile then treats that line as
	/// a possible new system header.
	/// </summary>
	public string Parse(StreamReader reader)
	{
		string line;
		// For system 1 this is "DPSUBSYSTEM 1", the first field that every slave line of this
		// system must carry.
		string sysTerminator = "DPSUBSYSTEM " + SystemNr;
		line = reader.ReadLine();
		while (line != null)
		{
			if (!line.StartsWith("DPSUBSYSTEM"))
			{
				line = reader.ReadLine();
				continue;
			}

            // check for "slave" tags
			List<string> parts = CHwConfig.SplitLine(line);
			// A slave line needs at least four fields: this system's prefix, then a field starting
			// with DPADDRESS, with the slave name in the fourth field. Any other DPSUBSYSTEM line
			// ends this system; the short-circuit stops before parts[1] is read when fewer fields
			// exist.
			if (parts[0] != sysTerminator || parts.Count < 4 || !parts[1].StartsWith("DPADDRESS"))
				break;
			int slaveNr = CHwConfig.GetNumberAtEnd(parts[1]);
			if (slaveNr < 0)
				break;
			CDPSlave dpSlave = new CDPSlave(parts[3], slaveNr);
			Slaves.Add(dpSlave);

            // parse inside slave
			line = dpSlave.Parse(reader, parts[0], parts[1]);
		}
		return line;
	}
}

internal class CDPSlotInfo
{
	public string MlfbNr;
	public bool IsDigital;
	public int InputSize;
	public int OutputSize;

	protected CDPSlotInfo()
	{
	}

	/// <summary>
	/// Example: fields "ABC","D","2","0" give MlfbNr "ABC", IsDigital true, InputSize 2, OutputSize
	/// 0. An empty first field, fewer than four fields or a non-integer size gives null.
	/// </summary>
	public static CDPSlotInfo Parse(string[] parts)
	{
		if (parts.Length >= 4 && !string.IsNullOrEmpty(parts[0]))
		{
			CDPSlotInfo info = new CDPSlotInfo();
			info.MlfbNr = parts[0].ToUpper();
			info.IsDigital = (parts[1] == "D");
			if (!int.TryParse(parts[2], out info.InputSize))
				return null;
			if (!int.TryParse(parts[3], out info.OutputSize))
				return null;
			return info;
		}
		else
			return null;
	}
}

internal partial class CHwConfig
{
	List<CDPSystem> systems;
	static unsafe CSymTable* pSymbolTable;
	public CHwConfig()
	{
		systems = new List<CDPSystem>();
	}
	/// <summary>
	/// An empty or missing path returns without adding systems. Read errors are reported through
	/// WriteErrorMessage rather than thrown, and systems parsed before the error remain.
	/// </summary>
	public unsafe void ParseHwConfigFile(string path, CSymTable *pSymbolTable)
	{
		if (string.IsNullOrEmpty(path))
			return;
		if (!File.Exists(path))
			return;
		CHwConfig.pSymbolTable = pSymbolTable;
		string line = null;
		try
		{
			using (StreamReader reader = new StreamReader(path, Encoding.Default))
			{
				line = reader.ReadLine();
				while (line != null)
				{
					if (!line.StartsWith("DPSUBSYSTEM"))
					{
						line = reader.ReadLine();
						continue;
					}

					List<string> parts = SplitLine(line);
					int sysNr = GetNumberAtEnd(parts[0]);
					// A system header must split into exactly two fields. For example, DPSUBSYSTEM
					// 1, "PROFIBUS" gives system 1 named PROFIBUS; other DPSUBSYSTEM lines are
					// skipped.
					if (sysNr < 0 || parts.Count != 2)
					{
						line = reader.ReadLine();
						continue;
					}

					CDPSystem sys = new CDPSystem(parts[1], sysNr);
					systems.Add(sys);

					line = sys.Parse(reader);
				}
			}
		}
		catch (Exception ex)
		{
			NativeMethods.WriteErrorMessage(string.Format("Error parsing HW configuration file {0}: {1}", path, ex.ToString()));
		}

		// Cleared even after a caught error, so FindSymbol returns false once parsing has ended.
		CHwConfig.pSymbolTable = null;
		GC.KeepAlive(this);
	}

	public int NrSystems { get { return systems.Count; } }


	/// <summary>
	/// Parses the text after the last space. Example: "DPSUBSYSTEM 12" gives 12. No space, a
	/// trailing space or a non-numeric tail gives -1.
	/// </summary>
	public static int GetNumberAtEnd(string text)
	{
		int space = text.LastIndexOf(' ');
		if (space < 0 || space == text.Length - 1)
			return -1;
        int result;
		return int.TryParse(text.Substring(space + 1), out result) ? result : -1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool FindSymbol(string name, S_CONN* pConn)
	{
		if (pSymbolTable == null)
			return false;

		// The name is copied into an ANSI heap buffer for the native lookup and freed once the
		// result is known.
		IntPtr pName = Marshal.StringToHGlobalAnsi(name);
		bool b = (NativeMethods.CSymTable_FindItem(pSymbolTable, (sbyte*)pName.ToPointer(), pConn) != 0);
		Marshal.FreeHGlobal(pName);
		return b;
	}


	/// <summary>
	/// A comma outside quotes ends a field, and spaces before a field's first character are
	/// dropped. A quote at the start of a field opens quoting; a quote just before a comma or at
	/// the end of the line closes it. Other quotes are kept. The result always has at least one
	/// element, so empty input gives one empty string.
	/// </summary>
	public static List<string> SplitLine(string input)
	{
		List<string> result = new List<string>();

		StringBuilder sb = new StringBuilder();
		int quoteCount = 0;
		bool bExpectItem = false;
		// Walking the string char by char gives ultimate control
		for (int i = 0; i < input.Length; i++)
		{
			char letter = input[i];

			switch (letter)
			{
				case ',':
					// Record the content
					if (quoteCount == 0)
					{
						result.Add(sb.ToString());
						sb.Clear();
					}
					else
						sb.Append(',');
					// This also runs for a comma inside quotes, so a space right after it is
					// dropped: "a, b",c gives "a,b" and "c".
					bExpectItem = false;
					break;
				case '"':
					// This letter is a double quote, does it really matter ?
					if (!bExpectItem)
					{
						quoteCount++;
						bExpectItem = true;
					}
					else if (i < input.Length - 1 && input[i + 1] == ',')
					{
						quoteCount--;
						// Closing a quote that was never opened keeps it as a literal character,
						// so ab",c gives ab" and c.
						if (quoteCount < 0)
						{
							quoteCount++;
							sb.Append('"');
						}
					}
					else if (i == input.Length - 1)
					{
						quoteCount--;
						if (quoteCount < 0)
						{
							quoteCount++;
							sb.Append('"');
						}
					}
					else
						sb.Append('"');
					break;

				default:
					// Otherwise, record the content
					if (bExpectItem)
						sb.Append(letter);
					else
					{
						if (letter != ' ')
						{
							bExpectItem = true;
							sb.Append(letter);
						}
					}
					break;
			}
		}

		result.Add(sb.ToString());

		return result;
	}

	/// <summary>
	/// Write time of the file at its last parse; the default value makes the first call with the
	/// file present parse it.
	/// </summary>
	static DateTime exFileTimeStamp = new DateTime();
	static List<CDPSlotInfo> exceptions;

	/// <summary>
	/// Returns the first entry whose MlfbNr occurs anywhere in the upper-cased argument, or null.
	/// Example: entry "ABC" matches "xabc-1".
	/// </summary>
	public static CDPSlotInfo GetSlotInfo(string mlfb)
	{
		// parse exception file if not yet done
		if(exceptions == null)
			exceptions = new List<CDPSlotInfo>();

		// If the file is removed, the next call clears the cached entries.
		string hwExFile = Path.Combine(Path.GetDirectoryName(typeof(CHwConfig).Assembly.Location), "S7ADB_HW.txt");
		if(File.Exists(hwExFile))
		{
			// reparse exceptions, if file has changed
			if (File.GetLastWriteTimeUtc(hwExFile) != exFileTimeStamp)
				ParseExceptionFile(hwExFile);
		}
		else if (exceptions.Count > 0)
			exceptions.Clear();

		mlfb = mlfb.ToUpper();
		// check if device is contained in exception list
		foreach (CDPSlotInfo exInfo in exceptions)
		{
			if (mlfb.Contains(exInfo.MlfbNr))
			{
				return exInfo;
			}
		}

		return null;
	}

	/// <summary>
	/// The list is cleared and the timestamp updated before reading, so a file that fails halfway
	/// keeps its partial entries and is not parsed again until it changes.
	/// </summary>
	static void ParseExceptionFile(string fileName)
	{
		string line = null;
		try
		{
			exceptions.Clear();
			exFileTimeStamp = File.GetLastWriteTimeUtc(fileName);

			using (StreamReader reader = new StreamReader(fileName, Encoding.Default))
			{
				line = reader.ReadLine();
				while (line != null)
				{
					// Empty lines and lines starting with # are skipped; lines that
					// CDPSlotInfo.Parse rejects are dropped.
					if (!line.StartsWith("#") && line.Length > 0)
					{
						string[] parts = line.Split('\t');
						CDPSlotInfo info = CDPSlotInfo.Parse(parts);
						if (info != null)
							exceptions.Add(info);
					}

					line = reader.ReadLine();
				}
			}
		}
		catch (Exception ex)
		{
			NativeMethods.WriteErrorMessage(string.Format("Error parsing HW exception file {0}: {1}", fileName, ex.ToString()));
		}
	}
}
