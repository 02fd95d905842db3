using System;
using System.Collections.Generic;
using System.IO;
using qualelia;
using qualelia.IoConfiguration;

// The Codesys symbols the symbol browser (CodesysSymbolBrowser) shows: the address book of a
// controller (<address>_<port>.adr, CCodesysConfig.AddressbookName, in the client's Codesys folder
// where the server's books are put), read into folders (the parts of the names before the last '.')
// and variables.
//
// An address book holds tab-separated lines (a line starting with '#' is a comment):
//   <full name>  <type>  [<access right: 0 unknown, 1 read, 2 write, 3 read/write>]
// e.g. "PLC_PRG.rTemp  REAL  3"; a name starting with '.' is a global variable (folder GLOBAL). A type
// is an elementary IEC 61131 type, STRING(n) or "ARRAY [a..b{,c..d}] OF <elementary type>"; other
// types are listed as not supported.

/// <summary>Access right of a Codesys variable, in the order the browser names them.</summary>
public enum CodesysAccessRight
{
    Unknown = 0,
    Read = 1,
    Write = 2,
    ReadWrite = 3,
}

/// <summary>A folder of the Codesys symbols: a program, a global list or an application.</summary>
public class CodesysSymbolFolder
{
    readonly string path;

    public CodesysSymbolFolder(CodesysSymbolFolder parent, string name)
    {
        Parent = parent;
        path = parent == null ? name : parent.path + "." + name;
        Name = name.Length == 0 ? "GLOBAL" : name;
    }

    public CodesysSymbolFolder Parent { get; }
    public string Name { get; }
    /// <summary>Image of the browser's strip: a closed folder.</summary>
    public int ImageIndex { get { return 0; } }
    public List<CodesysSymbolFolder> Folders { get; } = new List<CodesysSymbolFolder>();
    public List<CodesysSymbolVariable> Variables { get; } = new List<CodesysSymbolVariable>();

    /// <summary>The names' common part of the folder's variables (the global folder's is "").</summary>
    public string GetFullSymbolName()
    {
        return path;
    }
}

/// <summary>A variable of the Codesys symbols; the kinds are scalars and arrays.</summary>
public abstract class CodesysSymbolVariable
{
    protected CodesysSymbolVariable(CodesysSymbolFolder folder, string name, string typeName, string elementType, CodesysAccessRight access)
    {
        Folder = folder;
        Name = name;
        TypeName = typeName;
        ElementTypeName = elementType;
        AccessRight = access;
    }

    protected CodesysSymbolFolder Folder { get; }
    public string Name { get; }
    /// <summary>The declared type (of an array: "ARRAY [..] OF ...").</summary>
    protected string TypeName { get; }
    protected string ElementTypeName { get; }
    public CodesysAccessRight AccessRight { get; }
    public virtual int Dimension { get { return 0; } }
    /// <summary>The type shown: an element's type once its indices are set, else the declared one.</summary>
    public virtual string DataTypeName { get { return TypeName; } }
    public DataType DataType { get { return CodesysSymbolSource.DataTypeOf(ElementTypeName); } }
    public bool IsDigital { get { return DataType == DataType.dtBool; } }
    public bool IsSupported { get { return DataType != DataType.Unsupported; } }
    /// <summary>A signal can read the variable: a scalar, or an array element with its indices set.</summary>
    public virtual bool IsLinkable { get { return Dimension == 0; } }

    public CodesysSymbolFolder GetParentFolder()
    {
        return Folder;
    }

    public virtual string GetFullSymbolName()
    {
        return Folder.GetFullSymbolName() + "." + Name;
    }

    /// <summary>Forgets the element indices set on an array.</summary>
    public virtual void ResetIndex()
    {
    }
}

/// <summary>A scalar variable.</summary>
public class CodesysScalarSymbol : CodesysSymbolVariable
{
    public CodesysScalarSymbol(CodesysSymbolFolder folder, string name, string typeName, CodesysAccessRight access)
        : base(folder, name, typeName, typeName, access)
    {
    }
}

/// <summary>A one-dimensional array; an element is a copy with its CurrentIndex set.</summary>
public class CodesysArraySymbol : CodesysSymbolVariable
{
    public CodesysArraySymbol(CodesysSymbolFolder folder, string name, string typeName, string elementType, int lower, int upper, CodesysAccessRight access)
        : base(folder, name, typeName, elementType, access)
    {
        LowerBound = lower;
        UpperBound = upper;
        CurrentIndex = int.MinValue;
    }

    public CodesysArraySymbol(CodesysArraySymbol array, CodesysSymbolFolder folder, int index)
        : this(folder, array.Name, array.TypeName, array.ElementTypeName, array.LowerBound, array.UpperBound, array.AccessRight)
    {
        CurrentIndex = index;
    }

    public int LowerBound { get; }
    public int UpperBound { get; }
    public int CurrentIndex { get; set; }
    public override int Dimension { get { return 1; } }
    bool IndexSet { get { return CurrentIndex >= LowerBound && CurrentIndex <= UpperBound; } }
    public override string DataTypeName { get { return IndexSet ? ElementTypeName : TypeName; } }
    public override bool IsLinkable { get { return IndexSet; } }

    public override string GetFullSymbolName()
    {
        return base.GetFullSymbolName() + (IndexSet ? "[" + CurrentIndex + "]" : "");
    }

    public override void ResetIndex()
    {
        CurrentIndex = int.MinValue;
    }
}

/// <summary>A multi-dimensional array; an element is a copy with its CurrentIndices set.</summary>
public class CodesysMultiDimArraySymbol : CodesysSymbolVariable
{
    public CodesysMultiDimArraySymbol(CodesysSymbolFolder folder, string name, string typeName, string elementType, int[] lower, int[] upper, CodesysAccessRight access)
        : base(folder, name, typeName, elementType, access)
    {
        LowerBounds = lower;
        UpperBounds = upper;
    }

    public CodesysMultiDimArraySymbol(CodesysMultiDimArraySymbol array, CodesysSymbolFolder folder, int[] indices)
        : this(folder, array.Name, array.TypeName, array.ElementTypeName, array.LowerBounds, array.UpperBounds, array.AccessRight)
    {
        CurrentIndices = (int[])indices.Clone();
    }

    public int[] LowerBounds { get; }
    public int[] UpperBounds { get; }
    /// <summary>The element's indices (null: none); the browser sets them while it names the elements.</summary>
    public int[] CurrentIndices { get; set; }
    public override int Dimension { get { return LowerBounds.Length; } }

    bool IndicesSet
    {
        get
        {
            if (CurrentIndices == null || CurrentIndices.Length != LowerBounds.Length)
                return false;
            for (int d = 0; d < LowerBounds.Length; d++)
                if (CurrentIndices[d] < LowerBounds[d] || CurrentIndices[d] > UpperBounds[d])
                    return false;
            return true;
        }
    }

    public override string DataTypeName { get { return IndicesSet ? ElementTypeName : TypeName; } }
    public override bool IsLinkable { get { return IndicesSet; } }

    public override string GetFullSymbolName()
    {
        return base.GetFullSymbolName() + (IndicesSet ? "[" + string.Join(",", CurrentIndices) + "]" : "");
    }

    public override void ResetIndex()
    {
        CurrentIndices = null;
    }
}

/// <summary>The symbols of one Codesys address book, read from its file on Load (again when the file changed).</summary>
public class CodesysSymbolSource
{
    DateTime loaded = DateTime.MinValue;

    public CodesysSymbolSource(string symbolFile, string fileName)
    {
        SymbolFile = symbolFile;
        FileName = fileName;
    }

    /// <summary>The address book's name.</summary>
    public string SymbolFile { get; }
    public string FileName { get; }
    public List<CodesysSymbolFolder> RootFolders { get; private set; } = new List<CodesysSymbolFolder>();

    /// <summary>The signal data type of an elementary type name (STRING(n): a string of n characters); Unsupported for others.</summary>
    public static DataType DataTypeOf(string typeName)
    {
        DataType type;
        if (TwinCATTypeInfo.TryElementaryDataType(typeName, out type))
            return type;
        if (!typeName.StartsWith("STRING"))
            return DataType.Unsupported;
        string len = typeName.Substring(6).Trim().TrimStart('(').TrimEnd(')');
        int n;
        return len.Length == 0 ? DataType.dtString0 + 80 : int.TryParse(len, out n) ? DataType.dtString0 + n : DataType.Unsupported;
    }

    /// <summary>The next Load reads the file again.</summary>
    public void Invalidate()
    {
        loaded = DateTime.MinValue;
    }

    public void Load()
    {
        DateTime time = File.Exists(FileName) ? File.GetLastWriteTimeUtc(FileName) : DateTime.MinValue;
        if (loaded != DateTime.MinValue && loaded == time)
            return;
        List<CodesysSymbolFolder> roots = new List<CodesysSymbolFolder>();
        if (time != DateTime.MinValue)
        {
            using (CAddressBook book = new CAddressBook(FileName, true, new[] { '\t' }))
            {
                while (book.NextNonEmptyLine())
                {
                    if (book.CurrentLine.StartsWith("#") || book.NrSegments < 2)
                        continue;
                    int access = 0;
                    if (book.NrSegments > 2 && (!int.TryParse(book[2], out access) || access < 0 || access > 3))
                        throw new InvalidDataException(string.Format("{0}, line {1}: the access right is 0 to 3.", FileName, book.LineNr));
                    Add(roots, book[0].Trim(), book[1].Trim(), (CodesysAccessRight)access);
                }
            }
        }
        RootFolders = roots;
        loaded = time;
    }

    static void Add(List<CodesysSymbolFolder> roots, string fullName, string typeName, CodesysAccessRight access)
    {
        string[] parts = fullName.Split('.');
        if (parts.Length == 1)
            parts = new[] { "", fullName };
        List<CodesysSymbolFolder> folders = roots;
        CodesysSymbolFolder folder = null;
        for (int i = 0; i < parts.Length - 1; i++)
        {
            string name = parts[i];
            CodesysSymbolFolder next = folders.Find(f => f.GetFullSymbolName() == (folder == null ? name : folder.GetFullSymbolName() + "." + name));
            if (next == null)
                folders.Add(next = new CodesysSymbolFolder(folder, name));
            folder = next;
            folders = next.Folders;
        }
        folder.Variables.Add(Variable(folder, parts[parts.Length - 1], typeName, access));
    }

    static CodesysSymbolVariable Variable(CodesysSymbolFolder folder, string name, string typeName, CodesysAccessRight access)
    {
        int[] lower, upper;
        string element;
        if (!TwinCATTypeInfo.TryParseArray(typeName, out lower, out upper, out element))
            return new CodesysScalarSymbol(folder, name, typeName, access);
        if (lower.Length == 1)
            return new CodesysArraySymbol(folder, name, typeName, element, lower[0], upper[0], access);
        return new CodesysMultiDimArraySymbol(folder, name, typeName, element, lower, upper, access);
    }

    /// <summary>
    /// Finds the folder of a symbol name and the variable it names (an index is left out); both stay
    /// unchanged when no folder has the name's path.
    /// </summary>
    public void FindSymbol(string name, ref CodesysSymbolFolder parent, ref CodesysSymbolVariable variable)
    {
        int bracket = name.IndexOf('[');
        string bare = bracket < 0 ? name : name.Substring(0, bracket);
        int dot = bare.LastIndexOf('.');
        if (dot < 0)
            return;
        string path = bare.Substring(0, dot), varName = bare.Substring(dot + 1);
        CodesysSymbolFolder folder = Find(RootFolders, path);
        if (folder == null)
            return;
        parent = folder;
        variable = folder.Variables.Find(v => v.Name == varName);
    }

    static CodesysSymbolFolder Find(List<CodesysSymbolFolder> folders, string path)
    {
        foreach (CodesysSymbolFolder f in folders)
        {
            string own = f.GetFullSymbolName();
            if (own == path)
                return f;
            if (path.StartsWith(own + ".") || own.Length == 0)
            {
                CodesysSymbolFolder found = Find(f.Folders, path);
                if (found != null)
                    return found;
            }
        }
        return null;
    }
}

/// <summary>The I/O manager's shared Codesys address books: a symbol source per book, in the client's Codesys folder.</summary>
public class IoManagerApp
{
    readonly Dictionary<string, CodesysSymbolSource> sources = new Dictionary<string, CodesysSymbolSource>();

    public static IoManagerApp Instance { get; } = new IoManagerApp();

    /// <summary>The I/O configuration data set the envelope editor lists the modules and profiles of.</summary>
    public qualelia.IoConfiguration.IoConfigurationData Configuration { get; } = new qualelia.IoConfiguration.IoConfigurationData();

    /// <summary>The folder of the Codesys address books.</summary>
    public string CodesysFolder { get; set; } = qualelia.Utility.ClientPath.GetAbsolutePath("Codesys");

    /// <summary>Raised when the Codesys books were refreshed for the open browsers to show them again.</summary>
    public event EventHandler CodesysSymbolsChanged;

    public CodesysSymbolSource GetCodesysSymbolSource(string symbolFile)
    {
        CodesysSymbolSource source;
        if (!sources.TryGetValue(symbolFile, out source))
            sources[symbolFile] = source = new CodesysSymbolSource(symbolFile, Path.Combine(CodesysFolder, symbolFile + ".adr"));
        return source;
    }

    /// <summary>Every source reads its book again on its next Load; notify tells the open browsers.</summary>
    public void RefreshCodesysSymbols(bool notify)
    {
        foreach (CodesysSymbolSource source in sources.Values)
            source.Invalidate();
        if (notify && CodesysSymbolsChanged != null)
            CodesysSymbolsChanged(this, EventArgs.Empty);
    }
}
