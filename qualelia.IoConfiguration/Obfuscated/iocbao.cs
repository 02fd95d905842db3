using System.Xml;
using qualelia;

/// <summary>A signal of a module link: number, name, comments, state and its last live value.</summary>
public class iocbao
{
    public string Name { get; set; }
    public int SignalNr { get; set; }
    public bool Digital { get; set; }
    public bool IsText { get; set; }
    public bool Active { get; set; } = true;
    public string Comment1 { get; set; }
    public string Comment2 { get; set; }

    /// <summary>Last value read from the running acquisition (diagnostics); not saved.</summary>
    public object CurrentValue { get; set; }

    /// <summary>The link the signal belongs to.</summary>
    public iocals Link { get; internal set; }

    public SignalId Id
    {
        get { return new SignalId(Link != null && Link.ioca != null ? Link.ioca.ModuleNr : 0, SignalNr, Digital); }
    }

    /// <summary>A signal is valid when it has a name.</summary>
    public bool Valid { get { return !string.IsNullOrEmpty(Name); } }

    /// <summary>The name after the module's prefix "prefix." when it has one; setting it keeps the prefix.</summary>
    public string NameWithoutPrefix
    {
        get
        {
            if (Name == null) return null;
            int dot = Name.IndexOf('.');
            return dot >= 0 ? Name.Substring(dot + 1) : Name;
        }
        set
        {
            int dot = Name == null ? -1 : Name.IndexOf('.');
            Name = dot >= 0 ? Name.Substring(0, dot + 1) + value : value;
        }
    }

    /// <summary>Where the signal reads its value from, when it is not the module's hardware (an OPC UA tag's NodeId).</summary>
    internal virtual string Source { get { return null; } set { } }

    internal void Save(XmlWriter w, bool full)
    {
        w.WriteStartElement("Signal");
        w.WriteAttributeString("Nr", SignalNr.ToString());
        w.WriteAttributeString("Digital", Digital ? "1" : "0");
        w.WriteAttributeString("Active", Active ? "1" : "0");
        if (IsText) w.WriteAttributeString("Text", "1");
        w.WriteAttributeString("Name", Name ?? "");
        if (full && !string.IsNullOrEmpty(Comment1)) w.WriteAttributeString("Comment1", Comment1);
        if (full && !string.IsNullOrEmpty(Comment2)) w.WriteAttributeString("Comment2", Comment2);
        if (Source != null) w.WriteAttributeString("Source", Source);
        w.WriteEndElement();
    }

    internal static iocbao Load(XmlElement e, iocbao signal)
    {
        signal.Source = e.GetAttribute("Source");
        signal.SignalNr = iocagx.Int(e, "Nr");
        signal.Digital = e.GetAttribute("Digital") == "1";
        signal.Active = e.GetAttribute("Active") != "0";
        signal.IsText = e.GetAttribute("Text") == "1";
        signal.Name = e.GetAttribute("Name");
        signal.Comment1 = e.GetAttribute("Comment1");
        signal.Comment2 = e.GetAttribute("Comment2");
        return signal;
    }

    internal static iocbao Load(XmlElement e)
    {
        return new iocbao
        {
            SignalNr = iocagx.Int(e, "Nr"),
            Digital = e.GetAttribute("Digital") == "1",
            Active = e.GetAttribute("Active") != "0",
            IsText = e.GetAttribute("Text") == "1",
            Name = e.GetAttribute("Name"),
            Comment1 = e.GetAttribute("Comment1"),
            Comment2 = e.GetAttribute("Comment2"),
        };
    }
}
