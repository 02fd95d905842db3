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
