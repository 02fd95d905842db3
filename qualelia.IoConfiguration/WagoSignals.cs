/// <summary>A signal of a Wago terminal: Source is the terminal type number it comes from (matched against iocbke.TerminalTypeNr).</summary>
public interface iocapt
{
    string Source { get; }
}

/// <summary>An analog signal of a Wago terminal; iody is its bit offset in the process image (iody / 8 = byte).</summary>
public class iocapu : iocbap, iocapt
{
    public string Source { get; set; } = "";
    public int iody { get; set; }
}

/// <summary>A digital signal of a Wago terminal; iody is its bit offset in the process image.</summary>
public class iocapx : iocbao, iocapt
{
    public string Source { get; set; } = "";
    public int iody { get; set; }
}
