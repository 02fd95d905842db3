using System.Collections.Generic;
using qualelia.IoConfiguration;

// The MMS symbol model of the MMS symbol browser: symbol table (ioclt), domains (ioclu),
// structures (ioclx) and variables (ioclz) over the symbol base ioclw.

/// <summary>A variable: digital (ioca), of a supported type (iocb), its type name (iocy) and data type (iocz).</summary>
public class ioclz : ioclw
{
    public ioclz(CSymbolObject parent, string name) : base(parent, name) { }

    public bool ioca { get; set; }
    public bool iocb { get; set; }
    public string iocy { get; set; } = "";
    public qualelia.DataType iocz { get; set; }
}

/// <summary>A structured variable with its components (iocav).</summary>
public class ioclx : ioclw
{
    public ioclx(CSymbolObject parent, string name) : base(parent, name) { }

    public List<ioclw> iocav { get; } = new List<ioclw>();
}

/// <summary>A domain of a server with its symbols (iocat).</summary>
public class ioclu : ioclw
{
    public ioclu(CSymbolObject parent, string name) : base(parent, name) { }

    public List<ioclw> iocat { get; } = new List<ioclw>();
}

/// <summary>The symbol table of a connection (iocb: its name) with its domains (iocc); ioca orders them by name.</summary>
public class ioclt
{
    public string iocb { get; set; } = "";
    public List<ioclu> iocc { get; } = new List<ioclu>();

    public void ioca()
    {
        iocc.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
        foreach (ioclu d in iocc)
            d.iocat.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
    }
}

/// <summary>A signal of a link numbered 1..64 on its link (ioca); Source "DoNotDisplay" hides it.</summary>
public class iocbbw : iocbap
{
    public int ioca { get; set; } = 1;
}

public class iocbbx : iocbao
{
    public int ioca { get; set; } = 1;
}

/// <summary>A module the panels are given (the one the Clip 110x panel loads); iocdh: load it in the extended (Shift) mode.</summary>
public class iocjn : iocalv
{
    public bool iocdh { get; set; }
}

/// <summary>A module panel item: the object it shows (ioca).</summary>
public class iocjf : iocjn
{
    public new object ioca { get; set; }
}
