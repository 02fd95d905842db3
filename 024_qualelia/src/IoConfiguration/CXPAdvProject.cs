using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using qualelia.Utility;

namespace qualelia.IoConfiguration
{
	/// <summary>
	/// The X-Pact advanced symbol tree: a project of configurations, each with resources (blocks and
	/// variables read from the resource's name table) and the reflective memory variables.
	/// </summary>
	public abstract class CXPAdvSymbolObject : IComparable
	{
		protected CXPAdvSymbolObject(CXPAdvSymbolObject parent, string name)
		{
			Parent = parent;
			Name = name;
		}

		public CXPAdvSymbolObject Parent { get; private set; }

		public string Name { get; private set; }

		/// <summary>The names from the configuration down to this object, joined by dots.</summary>
		public string GetFullSymbolName()
		{
			return Parent == null ? Name : Parent.GetFullSymbolName() + "." + Name;
		}

		/// <summary>Orders by name, numbers within names by value.</summary>
		public int CompareTo(object obj)
		{
			CXPAdvSymbolObject other = obj as CXPAdvSymbolObject;
			return other == null ? 1 : StringNumericComparer.Compare(Name, other.Name);
		}
	}

	public class CXPAdvProjectLocation
	{
		public CXPAdvProjectLocation(string path)
		{
			Path = path;
		}

		/// <summary>The X-Pact project folder, a local or UNC path.</summary>
		public string Path { get; set; }
	}

	public class CXPAdvProject
	{
		public CXPAdvProject()
		{
			Locations = new CXPAdvProjectLocation[0];
			Configurations = new List<CXPAdvConfig>();
		}

		public CXPAdvProjectLocation[] Locations { get; set; }

		public List<CXPAdvConfig> Configurations { get; private set; }

		/// <summary>Language of the second description of the reflective memory variables; empty for none.</summary>
		public string ExtraLanguage { get; set; }

		/// <summary>
		/// Connects the UNC project folders that are not reachable. The result tells per location
		/// whether it was connected here, for CloseNetworkShares.
		/// </summary>
		public bool[] OpenNetworkShares()
		{
			bool[] opened = new bool[Locations.Length];
			for (int i = 0; i < Locations.Length; i++)
			{
				string path = Locations[i].Path;
				if (path == null || !path.StartsWith(@"\\") || Directory.Exists(path))
					continue;
				try
				{
					NETRESOURCE resource = new NETRESOURCE { dwType = RESOURCETYPE_DISK, lpRemoteName = path.TrimEnd('\\') };
					opened[i] = WNetAddConnection2(ref resource, null, null, 0) == 0;
				}
				catch (Exception)
				{
					// no network provider (mpr.dll) on this system
				}
			}
			return opened;
		}

		public void CloseNetworkShares(bool[] opened)
		{
			for (int i = 0; i < opened.Length && i < Locations.Length; i++)
			{
				if (!opened[i])
					continue;
				try
				{
					WNetCancelConnection2(Locations[i].Path.TrimEnd('\\'), 0, true);
				}
				catch (Exception)
				{ }
			}
		}

		/// <summary>
		/// Writes the table of contents of the address books: the project locations and, per
		/// configuration, its resources and reflective memory with their address book files.
		/// </summary>
		public void SaveIniFile(string fileName)
		{
			StringBuilder ini = new StringBuilder();
			ini.AppendLine("[Project]");
			ini.AppendLine("NrLocations=" + Locations.Length);
			for (int i = 0; i < Locations.Length; i++)
				ini.AppendLine("Location" + i + "=" + Locations[i].Path);
			ini.AppendLine("ExtraLanguage=" + ExtraLanguage);
			ini.AppendLine("NrConfigurations=" + Configurations.Count);
			for (int c = 0; c < Configurations.Count; c++)
			{
				CXPAdvConfig cfg = Configurations[c];
				ini.AppendLine();
				ini.AppendLine("[Configuration" + c + "]");
				ini.AppendLine("Name=" + cfg.Name);
				ini.AppendLine("Id=" + cfg.Id);
				ini.AppendLine("ProjectNr=" + cfg.ProjectNr);
				ini.AppendLine("NrResources=" + cfg.Resources.Count);
				for (int r = 0; r < cfg.Resources.Count; r++)
				{
					CXPAdvResource res = cfg.Resources[r];
					ini.AppendLine("Resource" + r + "=" + res.Name);
					ini.AppendLine("Resource" + r + "File=" + res.FileName);
					ini.AppendLine("Resource" + r + "Time=" + res.LastModifiedTime.ToString("o"));
				}
				if (cfg.RfmVars != null)
				{
					ini.AppendLine("RfmFile=" + cfg.RfmVars.FileName);
					ini.AppendLine("RfmTime=" + cfg.RfmVars.LastModifiedTime.ToString("o"));
				}
			}
			File.WriteAllText(fileName, ini.ToString(), Encoding.GetEncoding(1252));
		}

		/// <summary>Reads back a table of contents written by SaveIniFile.</summary>
		public static CXPAdvProject LoadIniFile(string fileName)
		{
			Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();
			Dictionary<string, string> section = null;
			foreach (string line in File.ReadAllLines(fileName, Encoding.GetEncoding(1252)))
			{
				string l = line.Trim();
				if (l.StartsWith("[") && l.EndsWith("]"))
					sections[l.Substring(1, l.Length - 2)] = section = new Dictionary<string, string>();
				else if (section != null && l.IndexOf('=') > 0)
					section[l.Substring(0, l.IndexOf('='))] = l.Substring(l.IndexOf('=') + 1);
			}
			Func<Dictionary<string, string>, string, string> get = (s, key) => s.ContainsKey(key) ? s[key] : "";
			Func<string, DateTime> time = t => { DateTime d; return DateTime.TryParse(t, null, System.Globalization.DateTimeStyles.RoundtripKind, out d) ? d : DateTime.MinValue; };

			CXPAdvProject project = new CXPAdvProject();
			Dictionary<string, string> proj;
			if (!sections.TryGetValue("Project", out proj))
				return project;
			int n;
			int.TryParse(get(proj, "NrLocations"), out n);
			project.Locations = new CXPAdvProjectLocation[n];
			for (int i = 0; i < n; i++)
				project.Locations[i] = new CXPAdvProjectLocation(get(proj, "Location" + i));
			project.ExtraLanguage = get(proj, "ExtraLanguage");
			int.TryParse(get(proj, "NrConfigurations"), out n);
			for (int c = 0; c < n; c++)
			{
				Dictionary<string, string> s;
				if (!sections.TryGetValue("Configuration" + c, out s))
					continue;
				int id, projectNr, nrRes;
				int.TryParse(get(s, "Id"), out id);
				int.TryParse(get(s, "ProjectNr"), out projectNr);
				int.TryParse(get(s, "NrResources"), out nrRes);
				CXPAdvConfig cfg = new CXPAdvConfig(get(s, "Name"), id, projectNr) { Folder = Path.GetDirectoryName(Path.GetFullPath(fileName)) };
				for (int r = 0; r < nrRes; r++)
					cfg.Resources.Add(new CXPAdvResource(cfg, get(s, "Resource" + r))
						{ FileName = get(s, "Resource" + r + "File"), LastModifiedTime = time(get(s, "Resource" + r + "Time")) });
				if (s.ContainsKey("RfmFile"))
					cfg.RfmVars = new CXPAdvRfmVars(cfg) { FileName = get(s, "RfmFile"), LastModifiedTime = time(get(s, "RfmTime")) };
				project.Configurations.Add(cfg);
			}
			return project;
		}

		const int RESOURCETYPE_DISK = 1;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct NETRESOURCE
		{
			public int dwScope, dwType, dwDisplayType, dwUsage;
			public string lpLocalName, lpRemoteName, lpComment, lpProvider;
		}

		[DllImport("mpr.dll", CharSet = CharSet.Unicode)]
		static extern int WNetAddConnection2(ref NETRESOURCE netResource, string password, string userName, int flags);

		[DllImport("mpr.dll", CharSet = CharSet.Unicode)]
		static extern int WNetCancelConnection2(string name, int flags, bool force);
	}

	public class CXPAdvConfig : CXPAdvSymbolObject
	{
		public CXPAdvConfig(string name, int id, int projectNr)
			: base(null, name)
		{
			Id = id;
			ProjectNr = projectNr;
			Resources = new List<CXPAdvResource>();
		}

		/// <summary>Object id of the configuration in the project database.</summary>
		public int Id { get; private set; }

		/// <summary>Index of the project location holding the configuration.</summary>
		public int ProjectNr { get; private set; }

		public List<CXPAdvResource> Resources { get; private set; }

		/// <summary>The reflective memory variables, null when the configuration has no RFM board.</summary>
		public CXPAdvRfmVars RfmVars { get; set; }

		/// <summary>The folder of the configuration's address book files (the folder of its toc.ini).</summary>
		public string Folder { get; set; }
	}

	public class CXPAdvResource : CXPAdvSymbolObject
	{
		public CXPAdvResource(CXPAdvConfig parent, string name)
			: base(parent, name)
		{
			FileName = "";
			Blocks = new List<CXPAdvBlock>();
		}

		/// <summary>Name of the address book file, without folder.</summary>
		public string FileName { get; set; }

		public DateTime LastModifiedTime { get; set; }

		public List<CXPAdvBlock> Blocks { get; private set; }

		/// <summary>The blocks have been read from the address book file.</summary>
		public bool Loaded { get; private set; }

		/// <summary>Reads the blocks and variables from the address book file once; a missing file leaves the resource empty.</summary>
		public void Load()
		{
			if (Loaded)
				return;
			Loaded = true;
			Blocks.Clear();
			string file = Path.Combine(((CXPAdvConfig)Parent).Folder ?? "", FileName);
			if (File.Exists(file))
				XPAdvAddressbookReader.ReadBlocks(this, file);
		}
	}

	public class CXPAdvBlock : CXPAdvSymbolObject
	{
		public CXPAdvBlock(CXPAdvSymbolObject parent, string name, int imageIndex)
			: base(parent, name)
		{
			ImageIndex = imageIndex;
			Blocks = new List<CXPAdvBlock>();
			Variables = new List<CXPAdvVar>();
		}

		public int ImageIndex { get; private set; }

		public List<CXPAdvBlock> Blocks { get; private set; }

		public List<CXPAdvVar> Variables { get; private set; }

		/// <summary>Number of array dimensions; 0 for a plain block.</summary>
		public virtual int Dimension { get { return 0; } }

		/// <summary>Makes sure the block's contents are there: loads the resource holding it.</summary>
		public void Load()
		{
			CXPAdvSymbolObject o = Parent;
			while (o != null && !(o is CXPAdvResource))
				o = o.Parent;
			if (o != null)
				((CXPAdvResource)o).Load();
		}
	}

	/// <summary>An array of structures; DataType is e.g. "ARRAY [1..4][0..1] OF STRUCT".</summary>
	public class CXPAdvArrayBlock : CXPAdvBlock
	{
		public CXPAdvArrayBlock(CXPAdvBlock parent, string name, int imageIndex, string dataType, int elementSize)
			: base(parent, name, imageIndex)
		{
			DataType = dataType;
			ElementSize = elementSize;
			int[] first, last;
			XPAdvArrayRanges.Parse(dataType, out first, out last);
			FirstIndex = first;
			LastIndex = last;
		}

		public string DataType { get; private set; }

		public int ElementSize { get; private set; }

		public int[] FirstIndex { get; private set; }

		public int[] LastIndex { get; private set; }

		public override int Dimension { get { return FirstIndex.Length; } }

		/// <summary>
		/// The element at index (one value per dimension): a block named e.g. "a[1][2]" beside the
		/// array, holding the array's members at the element's offsets.
		/// </summary>
		public CXPAdvBlock CreateBlock(int[] index)
		{
			int shift = XPAdvArrayRanges.Element(FirstIndex, LastIndex, index) * ElementSize;
			CXPAdvBlock element = new CXPAdvBlock(Parent, Name + XPAdvArrayRanges.Text(index), ImageIndex);
			XPAdvArrayRanges.CopyMembers(this, element, shift);
			return element;
		}
	}

	public class CXPAdvVar : CXPAdvSymbolObject
	{
		public CXPAdvVar(CXPAdvSymbolObject parent, string name, string datatype, int typeNr, int epNr, int offset, string description)
			: base(parent, name)
		{
			Datatype = datatype;
			TypeNr = typeNr;
			EpNr = epNr;
			Offset = offset;
			Description = description ?? "";
		}

		public string Datatype { get; private set; }

		/// <summary>The numerical type of the name table.</summary>
		public int TypeNr { get; private set; }

		/// <summary>Number of the entry point (memory area) holding the variable.</summary>
		public int EpNr { get; private set; }

		public int Offset { get; private set; }

		public string Description { get; private set; }

		/// <summary>A single bit (BOOL): a digital signal; every other type gives an analog one.</summary>
		public bool IsDigital { get { return string.Equals((Datatype ?? "").Trim(), "BOOL", StringComparison.OrdinalIgnoreCase); } }

		public virtual int Dimension { get { return 0; } }
	}

	/// <summary>An array of elementary values; Datatype is e.g. "ARRAY [0..7] OF INT".</summary>
	public class CXPAdvArrayVar : CXPAdvVar
	{
		public CXPAdvArrayVar(CXPAdvSymbolObject parent, string name, string datatype, int typeNr, int epNr, int offset, string description, int elementSize)
			: base(parent, name, datatype, typeNr, epNr, offset, description)
		{
			ElementSize = elementSize;
			int[] first, last;
			XPAdvArrayRanges.Parse(datatype, out first, out last);
			FirstIndex = first;
			LastIndex = last;
		}

		public int ElementSize { get; private set; }

		public int[] FirstIndex { get; private set; }

		public int[] LastIndex { get; private set; }

		public override int Dimension { get { return FirstIndex.Length; } }

		/// <summary>The element at index (one value per dimension), e.g. "x[3]" of type INT at its own offset.</summary>
		public CXPAdvVar CreateVar(int[] index)
		{
			int shift = XPAdvArrayRanges.Element(FirstIndex, LastIndex, index) * ElementSize;
			string type = Datatype.Substring(Datatype.LastIndexOf(" OF ", StringComparison.OrdinalIgnoreCase) + 4).Trim();
			return new CXPAdvVar(Parent, Name + XPAdvArrayRanges.Text(index), type, TypeNr, EpNr, Offset + shift, Description);
		}
	}

	/// <summary>The reflective memory variables of a configuration, one block per global variable instance.</summary>
	public class CXPAdvRfmVars : CXPAdvSymbolObject
	{
		public CXPAdvRfmVars(CXPAdvConfig parent)
			: base(parent, "RfmVars")
		{
			FileName = "";
			Blocks = new List<CXPAdvRfmBlock>();
		}

		public string FileName { get; set; }

		public DateTime LastModifiedTime { get; set; }

		public List<CXPAdvRfmBlock> Blocks { get; private set; }

		/// <summary>The blocks have been read from the address book file.</summary>
		public bool Loaded { get; private set; }

		/// <summary>Reads the blocks and variables from the address book file once; a missing file leaves it empty.</summary>
		public void Load()
		{
			if (Loaded)
				return;
			Loaded = true;
			Blocks.Clear();
			string file = Path.Combine(((CXPAdvConfig)Parent).Folder ?? "", FileName);
			if (File.Exists(file))
				XPAdvAddressbookReader.ReadRfmBlocks(this, file);
		}
	}

	public class CXPAdvRfmBlock : CXPAdvSymbolObject
	{
		public CXPAdvRfmBlock(CXPAdvRfmVars parent, string name)
			: base(parent, name)
		{
			Variables = new List<CXPAdvRfmVar>();
		}

		public List<CXPAdvRfmVar> Variables { get; private set; }
	}

	public class CXPAdvRfmVar : CXPAdvVar
	{
		public CXPAdvRfmVar(CXPAdvRfmBlock parent, string name, string datatype, string unit, string description, string description2, int rfmOffset)
			: base(parent, name, datatype, 0, 0, 0, description)
		{
			Unit = unit ?? "";
			Description2 = description2 ?? "";
			RfmOffset = rfmOffset;
		}

		public string Unit { get; private set; }

		/// <summary>The description in the project's extra language.</summary>
		public string Description2 { get; private set; }

		/// <summary>Byte offset of the variable in the reflective memory.</summary>
		public int RfmOffset { get; private set; }
	}

	static class XPAdvArrayRanges
	{
		static readonly Regex range = new Regex(@"\[\s*(-?\d+)\s*\.\.\s*(-?\d+)\s*\]");

		/// <summary>The bounds of each "[first..last]" in the data type, in order.</summary>
		public static void Parse(string dataType, out int[] first, out int[] last)
		{
			MatchCollection matches = range.Matches(dataType ?? "");
			first = new int[matches.Count];
			last = new int[matches.Count];
			for (int i = 0; i < matches.Count; i++)
			{
				first[i] = int.Parse(matches[i].Groups[1].Value);
				last[i] = int.Parse(matches[i].Groups[2].Value);
			}
		}

		/// <summary>The row-major number of the element at index; the last dimension varies fastest.</summary>
		public static int Element(int[] first, int[] last, int[] index)
		{
			int n = 0;
			for (int i = 0; i < first.Length; i++)
				n = n * (last[i] - first[i] + 1) + index[i] - first[i];
			return n;
		}

		public static string Text(int[] index)
		{
			StringBuilder text = new StringBuilder();
			foreach (int i in index)
				text.Append('[').Append(i).Append(']');
			return text.ToString();
		}

		/// <summary>Copies the members of an array of structures into one element, offsets moved by shift.</summary>
		public static void CopyMembers(CXPAdvBlock from, CXPAdvBlock to, int shift)
		{
			foreach (CXPAdvVar v in from.Variables)
			{
				CXPAdvArrayVar a = v as CXPAdvArrayVar;
				to.Variables.Add(a != null
					? new CXPAdvArrayVar(to, v.Name, v.Datatype, v.TypeNr, v.EpNr, v.Offset + shift, v.Description, a.ElementSize)
					: new CXPAdvVar(to, v.Name, v.Datatype, v.TypeNr, v.EpNr, v.Offset + shift, v.Description));
			}
			foreach (CXPAdvBlock b in from.Blocks)
			{
				CXPAdvArrayBlock a = b as CXPAdvArrayBlock;
				CXPAdvBlock copy = a != null ? new CXPAdvArrayBlock(to, b.Name, b.ImageIndex, a.DataType, a.ElementSize) : new CXPAdvBlock(to, b.Name, b.ImageIndex);
				to.Blocks.Add(copy);
				CopyMembers(b, copy, shift);
			}
		}
	}
}
