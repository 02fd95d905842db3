using System.Collections.Generic;
using System.IO;
using System.Linq;
using qualelia.IoConfiguration;

// The OPC UA client's offline symbols (address book files *.adr) and the settings of its browser.

/// <summary>Copies of structure member paths, so a caller's later changes do not reach the copy.</summary>
public static class iocanc
{
    public static OpcUAStructMember[] ioca(OpcUAStructMember[] members)
    {
        return members.Select(m => m == null ? null : new OpcUAStructMember(m)).ToArray();
    }
}

/// <summary>How signals made from OPC UA tags are named (ioca); the browser keeps it in the profile.</summary>
public static class iocani
{
    public static iocang ioca { get; set; } = iocang.iof;
}

/// <summary>
/// An OPC UA address book file: its tags (iocb), found by node id or by name, array indexes taken
/// from the name ("tag[1,2]"). ioly() reads the file again when it changed; the reading of the file
/// (Read) belongs to the OPC UA tag model.
/// </summary>
public partial class iocaoj : OpcUaAddressBookBase
{
    public iocaoj(string file) : base(file) { }

    /// <summary>The book's file, as the book was opened with.</summary>
    public new string ioca { get { return file; } }

    partial void Read(string path);

    protected override void ReadFile(string path)
    {
        Read(path);
    }
}

/// <summary>Base of iocaoj holding its methods named ioca (iocaoj.ioca is also the book's file).</summary>
public abstract class OpcUaAddressBookBase
{
    protected readonly string file;
    private System.DateTime loaded = System.DateTime.MinValue;

    protected OpcUaAddressBookBase(string file)
    {
        this.file = file;
    }

    public List<OpcUATag> iocb { get; } = new List<OpcUATag>();

    protected abstract void ReadFile(string path);

    public void ioly()
    {
        System.DateTime time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : System.DateTime.MinValue;
        if (time == loaded)
            return;
        loaded = time;
        iocb.Clear();
        ReadFile(time == System.DateTime.MinValue ? null : file);
    }

    /// <summary>Splits "name[1,2]" into the name and its indexes; a name without brackets leaves indexes as they are.</summary>
    public static string ioca(string text, ref int[] indexes)
    {
        if (text == null)
            return null;
        int open = text.LastIndexOf('[');
        if (open < 0 || !text.EndsWith("]"))
            return text;
        List<int> list = new List<int>();
        foreach (string part in text.Substring(open + 1, text.Length - open - 2).Split(','))
        {
            int i;
            if (!int.TryParse(part.Trim(), out i))
                return text;
            list.Add(i);
        }
        indexes = list.ToArray();
        return text.Substring(0, open);
    }

    /// <summary>The tag with the node id, given the array indexes; null when the book has none.</summary>
    public OpcUATag ioca(Opc.Ua.NodeId id, int[] indexes)
    {
        OpcUATag tag = All(iocb).FirstOrDefault(t => Equals(t.NodeId, id));
        if (tag != null)
            tag.Indexes = indexes;
        return tag;
    }

    /// <summary>The tag with the full name (array indexes taken from the text), or tag left as it is.</summary>
    public void ioca(string text, ref OpcUATag tag)
    {
        int[] indexes = null;
        string name = ioca(text, ref indexes);
        OpcUATag found = All(iocb).FirstOrDefault(t => t.GetFullSymbolName() == name);
        if (found == null)
            return;
        found.Indexes = indexes;
        tag = found;
    }

    private static IEnumerable<OpcUATag> All(IEnumerable<OpcUATag> tags)
    {
        if (tags == null)
            yield break;
        foreach (OpcUATag t in tags)
        {
            yield return t;
            foreach (OpcUATag s in All(t.SubTags))
                yield return s;
        }
    }
}

/// <summary>
/// The reading of an address book file: one tab-separated line per node, full name ⇥ node id ⇥ type
/// (⇥ comment), '#' lines are comments. The full name is the names from the top folder down, '.'
/// separated (as OpcUATag.GetFullSymbolName); the type is "Folder", a simple type's name
/// (OpcUAType.SimpleTypes; other names are kept as unsupported types) or one with index ranges for an
/// array ("Double[0..9]", "Int16[1..3,0..4]"). A parent the book has no line for (yet) is made as a
/// folder; its own line, when it comes, gives it its node id and type.
/// </summary>
public partial class iocaoj
{
    partial void Read(string path)
    {
        if (path == null)
            return;
        Dictionary<string, OpcUATag> tags = new Dictionary<string, OpcUATag>();
        foreach (string line in File.ReadAllLines(path))
        {
            string[] parts = line.Split('\t');
            Opc.Ua.NodeId id;
            OpcUAType type;
            int[] first, last;
            if (line.TrimStart().StartsWith("#") || parts.Length < 3)
                continue;
            try
            {
                id = Opc.Ua.NodeId.Parse(parts[1].Trim());
                type = TypeOf(parts[2].Trim(), out first, out last);
            }
            catch (System.Exception) // a node id or index range that can't be read: the line is left out
            {
                continue;
            }
            string name = parts[0].Trim();
            OpcUATag tag;
            if (!tags.TryGetValue(name, out tag))
            {
                tag = first != null ? new OpcUAArrayTag(first, last) : new OpcUATag();
                tag.Name = name.Substring(name.LastIndexOf('.') + 1);
                Add(tags, name, tag);
            }
            tag.Type = type;
            tag.NodeId = id;
            tag.Comment = parts.Length > 3 ? parts[3].Trim() : "";
        }
    }

    /// <summary>Puts the tag of the full name below its parent (made as a folder when missing) or at the top.</summary>
    private void Add(Dictionary<string, OpcUATag> tags, string name, OpcUATag tag)
    {
        tags[name] = tag;
        int dot = name.LastIndexOf('.');
        if (dot < 0)
        {
            iocb.Add(tag);
            return;
        }
        string parentName = name.Substring(0, dot);
        OpcUATag parent;
        if (!tags.TryGetValue(parentName, out parent))
            Add(tags, parentName, parent = new OpcUATag { Name = parentName.Substring(parentName.LastIndexOf('.') + 1), Type = OpcUAType.FolderType });
        parent.AddChild(tag);
    }

    /// <summary>The type of the text; first and last: the index ranges of an array type, else null.</summary>
    private static OpcUAType TypeOf(string text, out int[] first, out int[] last)
    {
        first = last = null;
        int open = text.IndexOf('[');
        if (open > 0 && text.EndsWith("]"))
        {
            string[] ranges = text.Substring(open + 1, text.Length - open - 2).Split(',');
            first = ranges.Select(r => int.Parse(r.Substring(0, r.IndexOf("..")).Trim())).ToArray();
            last = ranges.Select(r => int.Parse(r.Substring(r.IndexOf("..") + 2).Trim())).ToArray();
            text = text.Substring(0, open).Trim();
        }
        if (text == OpcUAType.FolderType.Name)
            return OpcUAType.FolderType;
        return OpcUAType.SimpleTypes.FirstOrDefault(t => t.Name == text) ?? new OpcUAType(new OpcUATypeId(Opc.Ua.NodeId.Null), text);
    }
}
