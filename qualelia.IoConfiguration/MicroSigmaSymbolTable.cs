using System.Collections.Generic;
using System.IO;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>Passes the messages of a configuration check (iocwu.iocg) to the caller's callback.</summary>
public class iocl
{
    private readonly IValidateCallback callback;

    public iocl(IValidateCallback callback)
    {
        this.callback = callback;
    }

    /// <summary>Reports one message at a nesting level.</summary>
    public void ioca(int level, qualeliaMessageType type, string message)
    {
        if (callback != null)
            callback.Report(new[] { new ValidationMessage(level, type, message, 0) });
    }
}

/// <summary>A symbol of an MMS server's symbol table, inside a domain or structure (parent).</summary>
public class ioclw : ioclv
{
    private readonly CSymbolObject parent;

    public ioclw(CSymbolObject parent, string name)
    {
        this.parent = parent;
        Name = name;
    }

    /// <summary>"Domain/Variable", components of a structure joined with '$'.</summary>
    public override string GetFullSymbolName()
    {
        ioclw owner = parent as ioclw;
        return owner != null && !(owner is ioclu) ? owner.GetFullSymbolName() + "$" + Name : parent == null ? Name : parent.Name + "/" + Name;
    }
}

/// <summary>
/// The symbol table of a MicroSigma address book file; ioca() reads the file again when it changed.
/// The symbols themselves and the reading (Read) belong to the MicroSigma symbol model.
/// </summary>
public partial class iocdy
{
    private readonly string file;
    private System.DateTime loaded = System.DateTime.MinValue;

    public iocdy(string file)
    {
        this.file = file;
    }

    partial void Read(string path);

    public bool ioca()
    {
        System.DateTime time = File.Exists(file) ? File.GetLastWriteTimeUtc(file) : System.DateTime.MinValue;
        if (time == loaded)
            return false;
        loaded = time;
        Read(time == System.DateTime.MinValue ? null : file);
        return true;
    }
}
