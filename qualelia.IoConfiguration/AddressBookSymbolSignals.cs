using qualelia;
using qualelia.IoConfiguration;

// Signal rows of module grids that are addressed by a symbol picked in an address-book browser.

/// <summary>
/// A signal of a Sigmatek (Plus control) module, addressed by a symbol of the control; Address is
/// its position in the exchanged data (negative: not read, no value is shown).
/// </summary>
public class ioczf : iocbah
{
    public int Address { get; set; } = -1;

    /// <summary>Addresses the signal by a symbol of the tree; setName names it after the symbol, useComment takes the symbol's comment.</summary>
    public void SetSymbol(ioczm symbol, bool setName, bool useComment)
    {
        if (symbol == null)
            return;
        SetSymbol(symbol.GetFullSymbolName(), setName, false);
        if (useComment && !string.IsNullOrEmpty(symbol.iocaa))
            Comment1 = symbol.iocaa;
        if (!string.IsNullOrEmpty(symbol.iocbr))
            Unit = symbol.iocbr;
    }

    /// <summary>Addresses the signal by a symbol name typed in or picked; setName names the signal after it.</summary>
    public void SetSymbol(string symbol, bool setName, bool useComment)
    {
        Symbol = symbol ?? "";
        if (setName)
            Name = Symbol;
    }
}

/// <summary>A signal of an MMS module, addressed by a variable of the server's symbol table (kept as its source).</summary>
public class ioclp : iocbah
{
    public override string Source { get { return Symbol; } set { Symbol = value ?? ""; } }

    /// <summary>Addresses the signal by the symbol text; an empty text clears the address.</summary>
    public void SetSymbol(string symbol)
    {
        Symbol = symbol ?? "";
        if (string.IsNullOrEmpty(Name))
            Name = Symbol;
    }

    /// <summary>Addresses the signal by the variable and takes its kind (digital) and data type.</summary>
    public void SetSymbol(ioclz variable)
    {
        if (variable == null)
            return;
        SetSymbol(variable.GetFullSymbolName());
        Digital = variable.ioca;
        if (variable.iocz != DataType.Unassigned)
            iogt = variable.iocz;
    }
}

/// <summary>A node of an EtherCAT symbol tree: a variable of a slave; ioca: it is digital.</summary>
public class iocuj
{
    public iocuj(iocuj parent, string name, bool digital)
    {
        Parent = parent;
        Name = name ?? "";
        ioca = digital;
    }

    public iocuj Parent { get; private set; }
    public string Name { get; private set; }
    public bool ioca { get; private set; }

    public string GetFullSymbolName()
    {
        return Parent == null || Parent.Name.Length == 0 ? Name : Parent.GetFullSymbolName() + "." + Name;
    }
}

/// <summary>A signal of an EtherCAT module, addressed by a symbol of the slaves; IsDigibit: a bit taken from an analog variable.</summary>
public class iocty : iocbah
{
    public bool IsDigibit { get; set; }

    public void SetSymbol(iocuj node, bool setName, bool isDigibit)
    {
        if (node != null)
            SetSymbol(node.GetFullSymbolName(), setName, isDigibit);
    }

    /// <summary>Addresses the signal by the symbol; setName names it after the symbol.</summary>
    public void SetSymbol(string symbol, bool setName, bool isDigibit)
    {
        Symbol = symbol ?? "";
        IsDigibit = isDigibit;
        if (setName)
            Name = Symbol;
    }
}

/// <summary>A signal with a default value; iokx: the default value was edited.</summary>
public class iocaxm : iocbap
{
    public bool iokx { get; set; }
}

/// <summary>
/// The line-scanner (LandScan) interface with the settings its panel edits: clear the data at start
/// (ioca) and allow scanners that can't be reached (iocbu), kept as attributes of the interface's element (iocarg.Save).
/// </summary>
public class iocain : iocarg
{
    public iocain(iocagx config, qualelia.IoConfiguration.PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public new bool ioca { get; set; }
    public bool iocbu { get; set; }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("ClearData", ioca ? "1" : "0");
        w.WriteAttributeString("AllowInaccessible", iocbu ? "1" : "0");
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioca = e.GetAttribute("ClearData") == "1";
        iocbu = e.GetAttribute("AllowInaccessible") == "1";
    }
}
