using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using qualelia.IoConfiguration;

// The TwinCAT symbols the symbol browser (qualelia.Controls.TwinCATSymbolBrowser) shows: the address
// book of a controller (<AdsAddress>_<AdsPort>.adr, CTwinCATConfig.AddressbookName, in the client's
// TwinCAT folder where TwinCATSymbolFileManager puts the server's books), read into its programs and
// global lists (objects) with their variables; struct and array types unfold when they are opened.
//
// An address book holds tab-separated lines (a line starting with '#' is a comment):
//   TYPE    <name>  <size in bytes>                 a struct type; its FIELD lines follow it
//   FIELD   <name>  <type>  <byte offset>
//   SYMBOL  <full name>  <type>  <index group>  <index offset>  [comment]
// Numbers are decimal or hex (0x...). A type is an elementary IEC 61131 type, STRING(n), WSTRING(n),
// a TYPE name or "ARRAY [a..b{,c..d}] OF <type>" (an array of arrays is a nested array). A name
// starting with '.' is a global variable, else "<program>.<variable>".
namespace qualelia
{
    /// <summary>A field of a struct type at its byte offset.</summary>
    public class TwinCATTypeField
    {
        public TwinCATTypeField(string name, TwinCATTypeInfo type, int offset)
        {
            Name = name;
            Type = type;
            Offset = offset;
        }

        public string Name { get; }
        public TwinCATTypeInfo Type { get; }
        public int Offset { get; }
    }

    /// <summary>A data type of an address book: elementary (its size known), a struct (Fields) or unknown (size 0).</summary>
    public class TwinCATTypeInfo
    {
        static readonly Dictionary<string, KeyValuePair<int, DataType>> elementary = new Dictionary<string, KeyValuePair<int, DataType>>
        {
            { "BOOL", Kv(1, DataType.dtBool) }, { "BIT", Kv(1, DataType.dtBool) },
            { "BYTE", Kv(1, DataType.dtByte) }, { "USINT", Kv(1, DataType.dtByte) }, { "SINT", Kv(1, DataType.dtSInt8) },
            { "INT", Kv(2, DataType.dtInt16) }, { "UINT", Kv(2, DataType.dtUInt16) }, { "WORD", Kv(2, DataType.dtUInt16) },
            { "DINT", Kv(4, DataType.dtInt32) }, { "UDINT", Kv(4, DataType.dtUInt32) }, { "DWORD", Kv(4, DataType.dtUInt32) },
            { "TIME", Kv(4, DataType.dtUInt32) }, { "REAL", Kv(4, DataType.dtFloat) },
            { "LINT", Kv(8, DataType.dtInt64) }, { "LREAL", Kv(8, DataType.dtDouble) },
        };

        static KeyValuePair<int, DataType> Kv(int size, DataType type) { return new KeyValuePair<int, DataType>(size, type); }

        public TwinCATTypeInfo(string name, int size)
        {
            Name = name;
            Size = size;
        }

        public string Name { get; }
        public int Size { get; }
        /// <summary>The fields of a struct type; null for other types.</summary>
        public List<TwinCATTypeField> Fields { get; internal set; }
        public bool IsStruct { get { return Fields != null; } }
        public virtual int Dimension { get { return 0; } }
        /// <summary>The type of the values: an array's element type, else this type.</summary>
        public virtual TwinCATTypeInfo ValueType { get { return this; } }

        public bool IsBool() { return ValueType.Name == "BOOL" || ValueType.Name == "BIT"; }
        public bool IsNumeric() { return elementary.ContainsKey(ValueType.Name) && !IsBool(); }
        public bool IsString() { return ValueType.Name.StartsWith("STRING") || ValueType.Name.StartsWith("WSTRING"); }

        /// <summary>The signal data type of the values (a string with its length); dtDummy when not supported.</summary>
        public DataType DataType
        {
            get
            {
                KeyValuePair<int, DataType> e;
                if (elementary.TryGetValue(ValueType.Name, out e))
                    return e.Value;
                if (!IsString())
                    return DataType.dtDummy;
                bool wide = ValueType.Name.StartsWith("W");
                return (wide ? DataType.dtWString0 : DataType.dtString0) + (wide ? ValueType.Size / 2 - 1 : ValueType.Size - 1);
            }
        }

        /// <summary>The signal data type of an elementary type name (not a string).</summary>
        internal static bool TryElementaryDataType(string name, out DataType type)
        {
            KeyValuePair<int, DataType> e;
            bool found = elementary.TryGetValue(name, out e);
            type = e.Value;
            return found;
        }

        /// <summary>Reads "ARRAY [a..b{,c..d}] OF &lt;element&gt;": the bounds per dimension and the element type's name.</summary>
        internal static bool TryParseArray(string name, out int[] min, out int[] max, out string element)
        {
            min = max = null;
            element = null;
            int open = name.IndexOf('['), close = name.IndexOf(']');
            int of = close < 0 ? -1 : name.IndexOf(" OF ", close, StringComparison.OrdinalIgnoreCase);
            if (!name.StartsWith("ARRAY", StringComparison.OrdinalIgnoreCase) || open < 0 || close < open || of < 0)
                return false;
            string[] ranges = name.Substring(open + 1, close - open - 1).Split(',');
            min = new int[ranges.Length];
            max = new int[ranges.Length];
            for (int d = 0; d < ranges.Length; d++)
            {
                string[] b = ranges[d].Split(new[] { ".." }, StringSplitOptions.None);
                min[d] = int.Parse(b[0].Trim(), CultureInfo.InvariantCulture);
                max[d] = int.Parse(b[b.Length - 1].Trim(), CultureInfo.InvariantCulture);
            }
            element = name.Substring(of + 4).Trim();
            return true;
        }

        /// <summary>An elementary or string type by name (STRING is STRING(80)); null when it is neither.</summary>
        internal static TwinCATTypeInfo Elementary(string name)
        {
            KeyValuePair<int, DataType> e;
            if (elementary.TryGetValue(name, out e))
                return new TwinCATTypeInfo(name, e.Key);
            bool wide = name.StartsWith("WSTRING");
            if (!wide && !name.StartsWith("STRING"))
                return null;
            string len = name.Substring(wide ? 7 : 6).Trim().TrimStart('(', '[').TrimEnd(')', ']');
            int n = len.Length == 0 ? 80 : int.Parse(len, CultureInfo.InvariantCulture);
            return new TwinCATTypeInfo(name, wide ? 2 * (n + 1) : n + 1);
        }
    }

    /// <summary>An array type: bounds per dimension (a nested array has one dimension per level) and its element type.</summary>
    public class TwinCATArrayTypeInfo : TwinCATTypeInfo
    {
        public TwinCATArrayTypeInfo(string name, int[] minBounds, int[] maxBounds, TwinCATTypeInfo elementType, bool nested)
            : base(name, Count(minBounds, maxBounds, 0) * elementType.Size)
        {
            MinBounds = minBounds;
            MaxBounds = maxBounds;
            ElementType = elementType;
            IsNested = nested;
        }

        public int[] MinBounds { get; }
        public int[] MaxBounds { get; }
        public TwinCATTypeInfo ElementType { get; }
        public bool IsNested { get; }
        public override int Dimension { get { return MinBounds.Length; } }
        public override TwinCATTypeInfo ValueType { get { return ElementType; } }

        static int Count(int[] min, int[] max, int from)
        {
            int n = 1;
            for (int d = from; d < min.Length; d++)
                n *= max[d] - min[d] + 1;
            return n;
        }

        /// <summary>Byte offset of the element at the indices (row by row; an index not set counts as the lower bound).</summary>
        public int ElementOffset(int[] values)
        {
            int index = 0;
            for (int d = 0; d < MinBounds.Length; d++)
            {
                int v = values != null && d < values.Length && values[d] >= MinBounds[d] && values[d] <= MaxBounds[d] ? values[d] : MinBounds[d];
                index += (v - MinBounds[d]) * Count(MinBounds, MaxBounds, d + 1);
            }
            return index * ElementType.Size;
        }

        /// <summary>
        /// The index text of the leading indices that are within the bounds ("[1,2]", nested "[1][2]");
        /// stopAtOpen false writes the range of each open dimension ("[1,0..3]").
        /// </summary>
        public string IndexText(int[] values, bool stopAtOpen)
        {
            List<string> parts = new List<string>();
            for (int d = 0; d < MinBounds.Length; d++)
            {
                bool set = values != null && d < values.Length && values[d] >= MinBounds[d] && values[d] <= MaxBounds[d];
                if (!set && stopAtOpen)
                    break;
                parts.Add(set ? values[d].ToString(CultureInfo.InvariantCulture) : MinBounds[d] + ".." + MaxBounds[d]);
            }
            if (parts.Count == 0)
                return "";
            return IsNested ? "[" + string.Join("][", parts) + "]" : "[" + string.Join(",", parts) + "]";
        }
    }

    /// <summary>A symbol of the browser's tree: its name below its parent, type and ADS address.</summary>
    public abstract class TwinCATSymbolBase
    {
        protected TwinCATSymbolBase(TwinCATSymbolBase parent, string name, TwinCATTypeInfo type, string typeName, uint group, uint offset)
        {
            Parent = parent;
            Name = name;
            TypeInfo = type;
            TypeName = typeName ?? (type == null ? "" : type.Name);
            IndexGroup = group;
            Offset = offset;
        }

        public TwinCATSymbolBase Parent { get; }
        public string Name { get; }
        public TwinCATTypeInfo TypeInfo { get; }
        public string TypeName { get; set; }
        public uint IndexGroup { get; }
        /// <summary>Index offset of the symbol (of an array: of its first element).</summary>
        protected uint Offset { get; }
        public virtual uint IndexOffset { get { return Offset; } }
        public int Dimension { get { return TypeInfo == null ? 0 : TypeInfo.Dimension; } }
        protected TwinCATArrayTypeInfo ArrayType { get { return TypeInfo as TwinCATArrayTypeInfo; } }
        public int[] MinBounds { get { return ArrayType?.MinBounds; } }
        public int[] MaxBounds { get { return ArrayType?.MaxBounds; } }
        public bool IsNestedArray { get { return ArrayType != null && ArrayType.IsNested; } }

        /// <summary>The name the controller knows: the parents' names joined by '.' (a global variable starts with '.').</summary>
        public virtual string GetFullSymbolName()
        {
            return Parent == null ? Name : Parent.GetFullSymbolName() + "." + Name;
        }

        public TwinCATObjectSymbol GetParentObject()
        {
            return Parent as TwinCATObjectSymbol;
        }
    }

    /// <summary>A program, the global list, a struct or an array of structs: it holds objects and variables.</summary>
    public class TwinCATObjectSymbol : TwinCATSymbolBase
    {
        readonly List<TwinCATObjectSymbol> objects = new List<TwinCATObjectSymbol>();
        readonly List<TwinCATVariableSymbol> variables = new List<TwinCATVariableSymbol>();
        bool unfolded;

        /// <summary>An object without a type of its own (the browser groups array elements under one).</summary>
        public TwinCATObjectSymbol(TwinCATObjectSymbol parent, string name, string typeName)
            : base(parent, name, null, typeName, 0, 0)
        {
        }

        internal TwinCATObjectSymbol(TwinCATSymbolBase parent, string name, TwinCATTypeInfo type, uint group, uint offset)
            : base(parent, name, type, null, group, offset)
        {
        }

        /// <summary>Image of the browser's strip: the global list, an array of structs or a struct/program.</summary>
        public int ImageIndex { get { return Parent == null && Name.Length == 0 ? 8 : Dimension > 0 ? 7 : 9; } }
        public bool IsStruct { get { return !(TypeInfo is TwinCATArrayTypeInfo); } }
        public List<TwinCATObjectSymbol> Objects { get { ReloadValues(); return objects; } }
        public List<TwinCATVariableSymbol> Variables { get { ReloadValues(); return variables; } }

        /// <summary>Unfolds a struct's fields into objects and variables once.</summary>
        public void ReloadValues()
        {
            if (unfolded || TypeInfo == null || !TypeInfo.IsStruct)
                return;
            unfolded = true;
            foreach (TwinCATTypeField field in TypeInfo.Fields)
                Add(field.Name, field.Type, IndexGroup, IndexOffset + (uint)field.Offset, "");
        }

        /// <summary>Adds a member of the type's kind: an object for structs and arrays of structs, else a variable.</summary>
        internal void Add(string name, TwinCATTypeInfo type, uint group, uint offset, string comment)
        {
            TwinCATArrayTypeInfo array = type as TwinCATArrayTypeInfo;
            if (array != null && array.ElementType.IsStruct)
                objects.Add(new TwinCATObjectArraySymbol(this, name, array, group, offset));
            else if (type.IsStruct)
                objects.Add(new TwinCATObjectSymbol(this, name, type, group, offset));
            else if (array != null && array.Dimension == 1)
                variables.Add(new TwinCATVariableArraySymbol(this, name, array, group, offset, comment));
            else if (array != null)
                variables.Add(new TwinCATVariableMultiArraySymbol(this, name, array, group, offset, comment));
            else
                variables.Add(new TwinCATVariableSymbol(this, name, type, group, offset, comment));
        }

        public bool ContainsNumeric() { return Contains(t => t.IsNumeric()); }
        public bool ContainsBool() { return Contains(t => t.IsBool()); }
        public bool ContainsString() { return Contains(t => t.IsString()); }

        bool Contains(Predicate<TwinCATTypeInfo> match)
        {
            if (TypeInfo != null)
                return TypeContains(TypeInfo.ValueType, match);
            return objects.Exists(o => o.Contains(match)) || variables.Exists(v => match(v.TypeInfo));
        }

        static bool TypeContains(TwinCATTypeInfo type, Predicate<TwinCATTypeInfo> match)
        {
            if (!type.IsStruct)
                return match(type);
            return type.Fields.Exists(f => TypeContains(f.Type.ValueType, match));
        }
    }

    /// <summary>An array of structs; its elements are objects of the element type.</summary>
    public class TwinCATObjectArraySymbol : TwinCATObjectSymbol
    {
        internal TwinCATObjectArraySymbol(TwinCATObjectSymbol parent, string name, TwinCATArrayTypeInfo type, uint group, uint offset)
            : base(parent, name, type, group, offset)
        {
        }

        /// <summary>The index text of the values (see TwinCATArrayTypeInfo.IndexText).</summary>
        public void GetArrayValue(int[] values, bool stopAtOpen, ref string suffix)
        {
            suffix = ArrayType.IndexText(values, stopAtOpen);
        }

        /// <summary>The element at the indices, named with its index ("a[2]") beside the array.</summary>
        public TwinCATObjectSymbol GetElement(int[] values)
        {
            return new TwinCATObjectSymbol(Parent, Name + ArrayType.IndexText(values, true), ArrayType.ElementType, IndexGroup, IndexOffset + (uint)ArrayType.ElementOffset(values));
        }
    }

    /// <summary>A variable the browser can link to a signal when its type is supported.</summary>
    public class TwinCATVariableSymbol : TwinCATSymbolBase
    {
        internal TwinCATVariableSymbol(TwinCATObjectSymbol parent, string name, TwinCATTypeInfo type, uint group, uint offset, string comment)
            : base(parent, name, type, null, group, offset)
        {
            Comment = comment ?? "";
        }

        /// <summary>An element of an array variable (see the array kinds).</summary>
        protected TwinCATVariableSymbol(TwinCATVariableSymbol array, TwinCATObjectSymbol parent)
            : base(parent, array.Name, array.TypeInfo, array.TypeInfo.Name, array.IndexGroup, array.Offset)
        {
            Comment = array.Comment;
        }

        public string Comment { get; }
        /// <summary>The indices of an array element (null: none set).</summary>
        protected virtual int[] Indices { get { return null; } }
        /// <summary>The address of the variable, of an array element the element's.</summary>
        public override uint IndexOffset { get { return ArrayType == null ? Offset : Offset + (uint)ArrayType.ElementOffset(Indices); } }

        public bool IsSupported { get { return TypeInfo.IsNumeric() || TypeInfo.IsBool() || TypeInfo.IsString(); } }
        public bool IsBool { get { return TypeInfo.IsBool(); } }
        public bool IsString { get { return TypeInfo.IsString(); } }
        public DataType DataType { get { return TypeInfo.DataType; } }

        /// <summary>A signal can read the variable: a scalar, or an array element with every index set.</summary>
        public virtual bool IsLinkable()
        {
            return Dimension == 0;
        }

        /// <summary>Brings type name and address in line with the indices set; the array itself forgets them.</summary>
        public virtual void ReloadValueSymbolInfo()
        {
        }

        public static string FormatAddress(uint indexGroup, uint indexOffset)
        {
            return string.Format(CultureInfo.InvariantCulture, "0x{0:X} / 0x{1:X}", indexGroup, indexOffset);
        }
    }

    /// <summary>A one-dimensional array of scalars; an element is a copy with its Index set.</summary>
    public class TwinCATVariableArraySymbol : TwinCATVariableSymbol
    {
        readonly bool element;

        internal TwinCATVariableArraySymbol(TwinCATObjectSymbol parent, string name, TwinCATArrayTypeInfo type, uint group, uint offset, string comment)
            : base(parent, name, type, group, offset, comment)
        {
            Index = int.MinValue;
        }

        public TwinCATVariableArraySymbol(TwinCATVariableArraySymbol array, TwinCATObjectSymbol parent, int index)
            : base(array, parent)
        {
            element = true;
            Index = index;
            ReloadValueSymbolInfo();
        }

        public int MinIndex { get { return MinBounds[0]; } }
        public int MaxIndex { get { return MaxBounds[0]; } }
        public int Index { get; set; }
        protected override int[] Indices { get { return new[] { Index }; } }

        public override string GetFullSymbolName()
        {
            return base.GetFullSymbolName() + ArrayType.IndexText(Indices, true);
        }

        public override bool IsLinkable()
        {
            return Index >= MinIndex && Index <= MaxIndex;
        }

        public override void ReloadValueSymbolInfo()
        {
            if (!element)
                Index = int.MinValue;
            TypeName = IsLinkable() ? ArrayType.ElementType.Name : ArrayType.Name;
        }
    }

    /// <summary>A multi-dimensional or nested array of scalars; an element is a copy with its Values set.</summary>
    public class TwinCATVariableMultiArraySymbol : TwinCATVariableSymbol
    {
        readonly bool element;
        int[] values;

        internal TwinCATVariableMultiArraySymbol(TwinCATObjectSymbol parent, string name, TwinCATArrayTypeInfo type, uint group, uint offset, string comment)
            : base(parent, name, type, group, offset, comment)
        {
        }

        public TwinCATVariableMultiArraySymbol(TwinCATVariableMultiArraySymbol array, TwinCATObjectSymbol parent, int[] values)
            : base(array, parent)
        {
            element = true;
            this.values = (int[])values.Clone();
            ReloadValueSymbolInfo();
        }

        /// <summary>The indices per dimension (int.MinValue: not set); the browser sets them while it names the elements.</summary>
        public int[] Values
        {
            get { return values; }
            set { values = value; }
        }

        protected override int[] Indices { get { return values; } }

        public override string GetFullSymbolName()
        {
            return base.GetFullSymbolName() + ArrayType.IndexText(values, true);
        }

        public override bool IsLinkable()
        {
            if (values == null)
                return false;
            for (int d = 0; d < values.Length; d++)
                if (values[d] < MinBounds[d] || values[d] > MaxBounds[d])
                    return false;
            return true;
        }

        public override void ReloadValueSymbolInfo()
        {
            if (!element)
                Values = null;
            TypeName = IsLinkable() ? ArrayType.ElementType.Name : ArrayType.Name;
        }
    }

    /// <summary>The symbols of one address book, read from its file on Load (again when the file changed).</summary>
    public class TwinCATSymbolTable
    {
        DateTime loaded = DateTime.MinValue;

        public TwinCATSymbolTable(string addressbookName, string fileName)
        {
            AddressbookName = addressbookName;
            FileName = fileName;
        }

        public string AddressbookName { get; }
        public string FileName { get; }
        /// <summary>The programs and the global list ("" named), in the order of the book.</summary>
        public List<TwinCATObjectSymbol> Objects { get; private set; } = new List<TwinCATObjectSymbol>();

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
            List<TwinCATObjectSymbol> objects = new List<TwinCATObjectSymbol>();
            if (time != DateTime.MinValue)
            {
                Dictionary<string, TwinCATTypeInfo> types = new Dictionary<string, TwinCATTypeInfo>();
                TwinCATTypeInfo structType = null;
                using (CAddressBook book = new CAddressBook(FileName, true, new[] { '\t' }))
                {
                    while (book.NextNonEmptyLine())
                    {
                        if (book.CurrentLine.StartsWith("#") || book.NrSegments < 3)
                            continue;
                        switch (book[0])
                        {
                            case "TYPE":
                                structType = new TwinCATTypeInfo(book[1], (int)Number(book[2])) { Fields = new List<TwinCATTypeField>() };
                                types[structType.Name] = structType;
                                break;
                            case "FIELD":
                                if (structType == null || book.NrSegments < 4)
                                    throw new InvalidDataException(string.Format("{0}, line {1}: a FIELD without its TYPE.", FileName, book.LineNr));
                                structType.Fields.Add(new TwinCATTypeField(book[1], ParseType(book[2], types), (int)Number(book[3])));
                                break;
                            case "SYMBOL":
                                if (book.NrSegments < 5)
                                    throw new InvalidDataException(string.Format("{0}, line {1}: a SYMBOL needs name, type, index group and offset.", FileName, book.LineNr));
                                AddSymbol(objects, book[1], ParseType(book[2], types), Number(book[3]), Number(book[4]), book.NrSegments > 5 ? book[5] : "");
                                break;
                        }
                    }
                }
            }
            Objects = objects;
            loaded = time;
        }

        static uint Number(string text)
        {
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return uint.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>A type by name: an array, a TYPE of the book, an elementary type, else unknown (not supported).</summary>
        static TwinCATTypeInfo ParseType(string name, Dictionary<string, TwinCATTypeInfo> types)
        {
            name = name.Trim();
            TwinCATTypeInfo type;
            if (types.TryGetValue(name, out type))
                return type;
            int[] bounds, maxBounds;
            string elementName;
            if (!TwinCATTypeInfo.TryParseArray(name, out bounds, out maxBounds, out elementName))
                return TwinCATTypeInfo.Elementary(name) ?? new TwinCATTypeInfo(name, 0);
            List<int> min = new List<int>(bounds), max = new List<int>(maxBounds);
            TwinCATTypeInfo element = ParseType(elementName, types);
            TwinCATArrayTypeInfo inner = element as TwinCATArrayTypeInfo;
            if (inner == null)
                return new TwinCATArrayTypeInfo(name, min.ToArray(), max.ToArray(), element, false);
            min.AddRange(inner.MinBounds);
            max.AddRange(inner.MaxBounds);
            return new TwinCATArrayTypeInfo(name, min.ToArray(), max.ToArray(), inner.ElementType, true);
        }

        /// <summary>Adds a symbol below its program (or the global list ""), making the objects its name passes through.</summary>
        static void AddSymbol(List<TwinCATObjectSymbol> objects, string fullName, TwinCATTypeInfo type, uint group, uint offset, string comment)
        {
            string[] parts = fullName.Split('.');
            if (parts.Length == 1)
                parts = new[] { "", fullName };
            TwinCATObjectSymbol parent = objects.Find(o => o.Name == parts[0]);
            if (parent == null)
                objects.Insert(parts[0].Length == 0 ? 0 : objects.Count, parent = new TwinCATObjectSymbol(null, parts[0], "")); // the global list first, where the browser looks for a name starting with '.'
            for (int i = 1; i < parts.Length - 1; i++)
            {
                TwinCATObjectSymbol child = parent.Objects.Find(o => o.Name == parts[i]);
                if (child == null)
                    parent.Objects.Add(child = new TwinCATObjectSymbol(parent, parts[i], ""));
                parent = child;
            }
            parent.Add(parts[parts.Length - 1], type, group, offset, comment);
        }

        /// <summary>
        /// Finds the object a symbol name leads to and the variable it names (an index of an array of
        /// structs leads into its element); both stay unchanged when the name's first part is unknown.
        /// </summary>
        public void FindSymbol(string name, ref TwinCATObjectSymbol objSym, ref TwinCATVariableSymbol varSym)
        {
            string[] parts = name.Split('.');
            TwinCATObjectSymbol current = Objects.Find(o => o.Name == parts[0]);
            if (current == null)
                return;
            objSym = current;
            for (int i = 1; i < parts.Length; i++)
            {
                string part = parts[i];
                int bracket = part.IndexOf('[');
                string bare = bracket < 0 ? part : part.Substring(0, bracket);
                TwinCATObjectSymbol child = current.Objects.Find(o => o.Name == bare);
                if (child != null)
                {
                    TwinCATObjectArraySymbol array = child as TwinCATObjectArraySymbol;
                    if (array != null && bracket >= 0)
                    {
                        string[] idx = part.Substring(bracket + 1).TrimEnd(']').Split(new[] { "][", "," }, StringSplitOptions.None);
                        int[] values = new int[idx.Length];
                        for (int d = 0; d < idx.Length; d++)
                            if (!int.TryParse(idx[d], out values[d]))
                                values[d] = int.MinValue;
                        child = array.GetElement(values);
                    }
                    objSym = current = child;
                    continue;
                }
                varSym = current.Variables.Find(v => v.Name == bare);
                return;
            }
        }
    }

    /// <summary>The address books' symbol tables by name, read from the client's TwinCAT folder.</summary>
    public class TwinCATSymbolProvider
    {
        readonly Dictionary<string, TwinCATSymbolTable> tables = new Dictionary<string, TwinCATSymbolTable>();

        public static TwinCATSymbolProvider Instance { get; } = new TwinCATSymbolProvider();

        /// <summary>The folder of the address books (the client's TwinCAT folder).</summary>
        public string Folder { get; set; } = qualelia.Utility.ClientPath.GetAbsolutePath("TwinCAT");

        /// <summary>Raised when the tables were invalidated for the open browsers to show them again.</summary>
        public event EventHandler SymbolTablesChanged;

        public TwinCATSymbolTable GetSymbolTable(string addressbookName)
        {
            TwinCATSymbolTable table;
            if (!tables.TryGetValue(addressbookName, out table))
                tables[addressbookName] = table = new TwinCATSymbolTable(addressbookName, Path.Combine(Folder, addressbookName + ".adr"));
            return table;
        }

        /// <summary>Every table reads its book again on its next Load; notify tells the open browsers.</summary>
        public void InvalidateSymbolTables(bool notify)
        {
            foreach (TwinCATSymbolTable table in tables.Values)
                table.Invalidate();
            if (notify && SymbolTablesChanged != null)
                SymbolTablesChanged(this, EventArgs.Empty);
        }
    }
}
