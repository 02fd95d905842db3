using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using qualelia.IoConfiguration;

namespace qualelia.IoConfiguration
{
    /// <summary>How a text splitter cuts its text into signals: at fixed positions, at delimiters, or by JSON paths.</summary>
    public enum SplitMode
    {
        Fixed = 0,
        Delimited = 1,
        Json_paths = 2,
    }
}

/// <summary>
/// A module that splits a received text into signals (Mode). iocb/iocc/ioce give the text as the
/// mode sees it: as one line, as lines, as JSON. b: false shows the text for the panel, true leaves it as received.
/// </summary>
public class iocbgz : iocalv
{
    public SplitMode Mode { get; set; }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("SplitMode", ((int)Mode).ToString());
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        Mode = (SplitMode)iocagx.Int(e, "SplitMode");
    }

    /// <summary>The text for fixed positions: control characters shown as blanks, so each position stays that of the text.</summary>
    public string iocb(string text, bool b)
    {
        if (b || text == null)
            return text ?? "";
        char[] c = text.ToCharArray();
        for (int i = 0; i < c.Length; i++)
            if (char.IsControl(c[i]))
                c[i] = ' ';
        return new string(c);
    }

    /// <summary>The text as its lines (CR LF, LF or CR end a line).</summary>
    public string[] iocc(string text, bool b)
    {
        string t = text ?? "";
        if (!b)
            t = t.Replace("\r\n", "\n").Replace('\r', '\n');
        return t.Split(b ? new[] { "\r\n" } : new[] { "\n" }, StringSplitOptions.None);
    }

    /// <summary>The text parsed as JSON, null when it is no JSON.</summary>
    public JToken ioce(string text, bool b)
    {
        try
        {
            return iocf(text, null);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>Parses a JSON text (line information kept unless the settings say otherwise).</summary>
    public static JToken iocf(string text, JsonLoadSettings settings)
    {
        return JToken.Parse(text ?? "", settings);
    }
}
