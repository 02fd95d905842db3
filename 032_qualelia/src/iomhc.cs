using System;

/// <summary>
/// Address in the DDCS data set browser, written "dataset.entry.value[.bit]" (the form the DDCS
/// submodule parses: slave.group.signal[.bit]); leading parts alone address a data set or an entry.
/// A value type: the browser sets parts one after another and keys each tree node with a copy.
/// The value and bit parts are read as "is set" (iomc, iomd) and written as numbers, so they are
/// iomhcPart; dropping the bit is the extension method ioma() (a struct has no base class to hold a
/// method named like the data set field).
/// </summary>
public struct iomhc : IEquatable<iomhc>
{
    /// <summary>Data set number.</summary>
    public int ioma;

    /// <summary>Entry number within the data set (-1: none).</summary>
    public int iomb;

    /// <summary>Value (1..3) within the entry.</summary>
    public iomhcPart iomc;

    /// <summary>Bit (0..15) within the value.</summary>
    public iomhcPart iomd;

    /// <summary>Address of a whole data set.</summary>
    public iomhc(int dataSet)
    {
        this.ioma = dataSet;
        this.iomb = -1;
        this.iomc = iomhcPart.None;
        this.iomd = iomhcPart.None;
    }

    /// <summary>Parses the written form; parts that are missing or no number stay unset (the data set is then 0).</summary>
    public iomhc(string text) : this(0)
    {
        string[] parts = (text ?? "").Trim().TrimStart('#').Split('.');
        int n;
        if (parts.Length < 1 || !int.TryParse(parts[0], out n))
            return;
        this.ioma = n;
        if (parts.Length < 2 || !int.TryParse(parts[1], out n))
            return;
        this.iomb = n;
        if (parts.Length < 3 || !int.TryParse(parts[2], out n))
            return;
        this.iomc = n;
        if (parts.Length >= 4 && int.TryParse(parts[3], out n))
            this.iomd = n;
    }

    public override string ToString()
    {
        string text = this.ioma.ToString();
        if (this.iomb < 0)
            return text;
        text += "." + this.iomb;
        if (!this.iomc)
            return text;
        text += "." + this.iomc.Value;
        return this.iomd ? text + "." + this.iomd.Value : text;
    }

    public bool Equals(iomhc other)
    {
        return this.ioma == other.ioma && this.iomb == other.iomb
            && this.iomc.Value == other.iomc.Value && this.iomd.Value == other.iomd.Value;
    }

    public override bool Equals(object obj)
    {
        return obj is iomhc && this.Equals((iomhc)obj);
    }

    public override int GetHashCode()
    {
        return ((this.ioma * 397 ^ this.iomb) * 397 ^ this.iomc.Value) * 397 ^ this.iomd.Value;
    }
}

/// <summary>A number part of an iomhc: set from an int, read as "is set" (negative: unset).</summary>
public struct iomhcPart
{
    public static readonly iomhcPart None = new iomhcPart(-1);

    readonly int value;

    iomhcPart(int value)
    {
        this.value = value;
    }

    public int Value
    {
        get { return this.value; }
    }

    public static implicit operator iomhcPart(int value)
    {
        return new iomhcPart(value < 0 ? -1 : value);
    }

    public static implicit operator bool(iomhcPart part)
    {
        return part.value >= 0;
    }
}

public static class iomhcExtensions
{
    /// <summary>Drops the bit part (an analog value is addressed without it).</summary>
    public static void ioma(ref this iomhc address)
    {
        address.iomd = iomhcPart.None;
    }
}
