using System.Collections.Generic;
using System.Text;
using qualelia;
using qualelia.IoConfiguration;

// Readers of the text a text splitter module received (shown and split by its settings panel,
// iomfj): each adds the diagnose request for the module's last text and turns the answer into a
// string. The panel picks one by module type (iomfj.ionq).

/// <summary>Reader of the received text of a text splitter module (ionf).</summary>
internal abstract class iomaaq
{
    /// <summary>Longest text asked for, in bytes.</summary>
    protected const int MaxText = 8192;

    protected iomaaq(iocalv module)
    {
        this.ionf = module;
    }

    /// <summary>The module whose text is read.</summary>
    public iocalv ionf { get; private set; }

    /// <summary>Adds the request for the module's last received text.</summary>
    public virtual void ioro(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int updateTime)
    {
        if (this.ionf == null)
            return;
        requests.Add(new DiagnoseRequest(DiagnoseRequestType.VirtualModDiag, this.ionf.ModuleNr, 0, MaxText));
        updateTime = 500;
    }

    /// <summary>The text of the answer (results[0]); null when there is none.</summary>
    public string iorp(object[] results)
    {
        if (results == null || results.Length == 0 || results[0] == null)
            return null;
        string text = results[0] as string;
        if (text != null)
            return text;
        byte[] data = results[0] as byte[];
        return data == null ? null : this.Decode(data).TrimEnd('\0');
    }

    /// <summary>Whether a change of the named module setting needs the text to be read again.</summary>
    public virtual bool iorq(string propertyName)
    {
        return false;
    }

    /// <summary>The panel leaves the module: the reader lets go of it.</summary>
    public virtual void iorr()
    {
        this.ionf = null;
    }

    protected abstract string Decode(byte[] data);
}

/// <summary>Default reader: the bytes are text of the system's ANSI code page.</summary>
internal class iomaan : iomaaq
{
    public iomaan(iocalv module) : base(module)
    {
    }

    protected override string Decode(byte[] data)
    {
        return Encoding.Default.GetString(data);
    }
}

/// <summary>Reader of UTF-8 text (a byte order mark is dropped).</summary>
internal class iomaao : iomaaq
{
    public iomaao(iocalv module) : base(module)
    {
    }

    protected override string Decode(byte[] data)
    {
        int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
        return Encoding.UTF8.GetString(data, start, data.Length - start);
    }
}

/// <summary>Reader of UTF-16 text (little endian unless a byte order mark says big endian).</summary>
internal class iomaap : iomaaq
{
    public iomaap(iocalv module) : base(module)
    {
    }

    protected override string Decode(byte[] data)
    {
        if (data.Length >= 2 && data[0] == 0xFE && data[1] == 0xFF)
            return Encoding.BigEndianUnicode.GetString(data, 2, (data.Length - 2) & ~1);
        int start = data.Length >= 2 && data[0] == 0xFF && data[1] == 0xFE ? 2 : 0;
        return Encoding.Unicode.GetString(data, start, (data.Length - start) & ~1);
    }
}
