using System.Collections.Generic;
using qualelia;

/// <summary>
/// A folder of the symbol tree of a Plus control: its child folders (ioct) and symbols (iocbp).
/// Full names are the path of names joined by '.'.
/// </summary>
public class ioczl
{
    public ioczl(ioczl parent, string name)
    {
        Parent = parent;
        Name = name ?? "";
        if (parent != null)
            parent.ioct.Add(this);
    }

    public string Name { get; private set; }
    public ioczl Parent { get; private set; }
    public List<ioczl> ioct { get; } = new List<ioczl>();
    public List<ioczm> iocbp { get; } = new List<ioczm>();

    public string GetFullSymbolName()
    {
        return Parent == null || Parent.Name.Length == 0 ? Name : Parent.GetFullSymbolName() + "." + Name;
    }

    /// <summary>Collects the symbols of the folder and its sub-folders: the standard ones and the control symbols (ioczm.ioca).</summary>
    public void ioca(List<ioczm> symbols, List<ioczm> controlSymbols)
    {
        foreach (ioczm s in iocbp)
            (s.ioca ? controlSymbols : symbols).Add(s);
        foreach (ioczl child in ioct)
            child.ioca(symbols, controlSymbols);
    }
}

/// <summary>
/// A symbol of a Plus control: a control symbol (ioca) or a standard one, digital (iocb),
/// supported for acquisition (iocc), its data type (iocd) and the type's name (ioce), comment
/// (iocaa) and unit (iocbr).
/// </summary>
public class ioczm
{
    public ioczm(ioczl folder, string name)
    {
        Folder = folder;
        Name = name ?? "";
        if (folder != null)
            folder.iocbp.Add(this);
    }

    public string Name { get; private set; }
    public ioczl Folder { get; private set; }
    public bool ioca { get; set; }
    public bool iocb { get; set; }
    public bool iocc { get; set; }
    public DataType iocd { get; set; }
    public string ioce { get; set; } = "";

    /// <summary>The data type's name as the Sigmatek symbol cells take it (ioce).</summary>
    public string iocj { get { return ioce; } }
    public string iocaa { get; set; } = "";
    public string iocbr { get; set; } = "";

    public string GetFullSymbolName()
    {
        return Folder == null || Folder.Name.Length == 0 ? Name : Folder.GetFullSymbolName() + "." + Name;
    }
}
