using qualelia.IoConfiguration;

// Signal rows of module grids that are addressed by a controller symbol or operand.

/// <summary>A symbol of an MMC address book as its browser hands it over.</summary>
public class iocakf { }

/// <summary>A signal of an MMC module, addressed by a symbol of the controller.</summary>
public class iocakk : iocbah
{
    /// <summary>The symbol the signal reads is where its value comes from (kept in the configuration).</summary>
    public override string Source { get { return Symbol; } set { Symbol = value ?? ""; } }

    /// <summary>Addresses the signal by the symbol and names it.</summary>
    public void SetSymbol(string symbol, string name)
    {
        Symbol = symbol ?? "";
        Name = name;
    }

    /// <summary>Addresses the signal by the symbol picked in the browser; the name is the symbol's.</summary>
    public void SetSymbol(iocakf symbol, string name)
    {
        SetSymbol(name, name);
    }
}

/// <summary>A signal of an HPCi module, addressed by a symbol of its address book (empty: not addressed).</summary>
public class iocabq : iocbap
{
    public string HPCiSymbol { get; set; } = "";

    /// <summary>The symbol the signal reads is where its value comes from (kept in the configuration).</summary>
    public override string Source { get { return HPCiSymbol; } set { HPCiSymbol = value ?? ""; } }

    /// <summary>
    /// Addresses the signal by an address book signal (the name after it when setName, its comments too
    /// when useComment).
    /// </summary>
    public void iokb(CHPCiSignal signal, bool setName, bool useComment)
    {
        if (signal == null)
            return;
        HPCiSymbol = signal.GetFullSymbolName();
        if (setName)
            Name = HPCiSymbol;
        if (useComment)
        {
            Comment1 = signal.Comment1;
            Comment2 = signal.Comment2;
        }
    }

    /// <summary>Addresses the signal by the symbol; setName names a signal that has no name yet after it.</summary>
    public void iokb(string symbol, bool setName, bool useComment)
    {
        HPCiSymbol = symbol ?? "";
        if (setName && string.IsNullOrEmpty(Name))
            Name = HPCiSymbol;
    }
}

/// <summary>A signal of a GIDI input, addressed by a symbol.</summary>
public class iocajf : iocbah
{
    /// <summary>The tag the signal reads is where its value comes from (kept in the configuration).</summary>
    public override string Source { get { return Symbol; } set { Symbol = value ?? ""; } }
}

/// <summary>A signal of a Melsec controller; iojh: its operand as text (empty: not addressed).</summary>
public class iocajy : iocbap
{
    public string iojh { get; set; } = "";

    /// <summary>The operand the signal reads is where its value comes from (kept in the configuration).</summary>
    public override string Source { get { return iojh; } set { iojh = value ?? ""; } }

    /// <summary>The operand text as the Melsec module page's grids show and edit it.</summary>
    public string OperandName { get { return iojh; } set { iojh = value ?? ""; } }

    /// <summary>The operand (parsed from iojh, stored in decimal); set by the page when an operand is picked.</summary>
    public MelsecOperand Operand
    {
        get
        {
            MelsecOperand operand = new MelsecOperand();
            operand.TryParse(iojh, iocaju.Decimal);
            return operand;
        }
        set { iojh = value == null ? "" : value.Name ?? ""; }
    }
}

/// <summary>
/// A client module of a FLEX device (ioed) at a position (ioee; its service port is 62100 + ioee).
/// ioctq: set while Shift is held when a sub-module result arrives (the result is taken as it is).
/// </summary>
public class iocapb : iocbjy
{
    public static bool ioctq;

    /// <summary>A client module is made (and read) in its FLEX device: outputs on the device's link 0, inputs on link 1 (iomtf).</summary>
    public iocapb()
    {
        iocqg device = new iocqg();
        device.Links = new[] { new iocals { ioca = device, iocc = iocahb.Output }, new iocals { ioca = device, iocc = iocahb.Input } };
        device.iodr.Add(this);
        ioed = device;
    }

    public iocqg ioed { get; set; }
    public int ioee { get; set; }
    public string ParentIpAddress { get { return ioed != null ? ioed.IpAddress : ""; } }
}
