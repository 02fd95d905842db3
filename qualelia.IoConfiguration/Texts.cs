using System;
using qualelia;

/// <summary>Texts of status messages: the code (or key) is looked up in the text table (iocah).</summary>
public static class iocbq
{
    public static string ioca(string key)
    {
        return iocah.ioca(key);
    }

    public static string ioca(Enum code, params object[] args)
    {
        return iocah.ioca(code.ToString(), args ?? new object[0]);
    }

    public static string ioca(StatusMessage message)
    {
        return message == null ? "" : iocah.ioca(message.Code.ToString(), message.Arguments ?? new object[0]);
    }
}

/// <summary>Display texts of the power-quality (PQU) setting values.</summary>
public static class iocpi
{
    /// <summary>The text of a value: "PQU.&lt;value&gt;" of the text table, else the value's name.</summary>
    public static string iocd(Enum value)
    {
        string key = "PQU." + value;
        string text = iocah.ioca(key);
        return text == key ? value.ToString() : text;
    }
}
