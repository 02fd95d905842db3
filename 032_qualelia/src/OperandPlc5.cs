using System.Text.RegularExpressions;
using qualelia;

/// <summary>The OperandPlc5 members of the PLC-5 / SLC module page on the address iocbd.</summary>
public static class OperandPlc5Members
{
    /// <summary>Parses a new address text (one that does not parse leaves the address empty).</summary>
    public static void SetAddress(this iocbd operand, string address)
    {
        operand.ioca(address);
    }

    /// <summary>The data type addressed: Digital for a bit, a member's type, else the file's word type.</summary>
    public static DataType GetDataType(this iocbd operand)
    {
        return operand.ioca();
    }

    /// <summary>No address, or a file of an unknown type.</summary>
    public static bool IsInvalid(this iocbd operand)
    {
        return operand.ToString() == "" || (int)operand.ioca() < 0;
    }

    /// <summary>
    /// Moves the word (element) of the address by count, keeping file, sub-element, bit and
    /// member: "N7:4" becomes "N7:5", "B3:2/5" becomes "B3:3/5". An empty address stays empty.
    /// </summary>
    public static void IncWordFile(this iocbd operand, int count)
    {
        Match m = Regex.Match(operand.ToString(), @"^([A-Za-z]+\d*):(\d+)(.*)$");
        if (!m.Success)
            return;
        int element = System.Math.Max(0, int.Parse(m.Groups[2].Value) + count);
        operand.ioca(m.Groups[1].Value + ":" + element + m.Groups[3].Value);
    }
}
