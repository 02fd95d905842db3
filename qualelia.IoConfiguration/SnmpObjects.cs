using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.DBCloud.Commands;
using qualelia.IoConfiguration.SqlDatabase;
using QualeliaSnmpLib;

/// <summary>Prepares the parameter values of an SQL test request from the signals the parameters are mapped to.</summary>
public static class iocbmg
{
    /// <summary>
    /// Each test value of the request whose parameter is mapped to a signal of the configuration is
    /// converted to that signal's kind: a number for analog and digital signals, text for text signals.
    /// Values that don't convert are left as they are.
    /// </summary>
    public static void ioca(SqlRequest request, IEnumerable<SqlParameterMapping> mappings, iocagx config)
    {
        if (request == null || request.Parameters == null || mappings == null || config == null)
            return;
        Dictionary<ulong, iocbao> signals = new Dictionary<ulong, iocbao>();
        foreach (iocalv module in config.ioccm)
            foreach (iocals link in module.Links)
                foreach (iocbao s in link.Signals)
                    signals[s.iocw.CompactNr] = s;
        foreach (SqlParameterMapping mapping in mappings)
        {
            iocbao signal;
            object value;
            if (!request.Parameters.TryGetValue(mapping.SqlParameter, out value) || value == null
                || !signals.TryGetValue(mapping.SignalId, out signal))
                continue;
            string text = value.ToString();
            double number;
            if (signal.iogt.IsText())
                request.Parameters[mapping.SqlParameter] = text;
            else if (signal.Digital && bool.TryParse(text, out bool b))
                request.Parameters[mapping.SqlParameter] = b ? 1 : 0;
            else if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)
                  || double.TryParse(text, out number))
                request.Parameters[mapping.SqlParameter] = number;
        }
    }
}

/// <summary>
/// The SNMP objects the product publishes: the root of the tree (ioca, the enterprise), the
/// product-specific objects the published OIDs are stored relative to (iocc), and the Modules
/// folder below them (iocf, relative).
/// </summary>
public static class iocbed
{
    public static readonly QualeliaSnmpOid ioca = QualeliaSnmp.EnterpriseOid;
    public static readonly QualeliaSnmpOid iocc = new QualeliaSnmpOid(new QualeliaSnmpOid(ioca, (uint)QualeliaSnmpProductId.cytaRio), 1);
    public const string iocf = ".3";
}

/// <summary>The data types of the Simotion address books (ioca, indexed by a data point's type index): their names (ioce).</summary>
public static class iocbcx
{
    public static readonly TypeInfo[] ioca = new[]
    {
        "BOOL", "BYTE", "WORD", "DWORD", "LWORD", "SINT", "INT", "DINT", "LINT", "USINT", "UINT", "UDINT", "ULINT",
        "REAL", "LREAL", "TIME", "DATE", "TIME_OF_DAY", "DATE_AND_TIME", "STRING", "STRUCT", "ARRAY", "ENUM",
    }.Select(n => new TypeInfo(n)).ToArray();

    public class TypeInfo
    {
        public TypeInfo(string name) { ioce = name; }

        public string ioce { get; private set; }
    }
}

/// <summary>A unit (data block) of a Simotion address book that holds data points; Parent: the unit above it, if any.</summary>
public class iocbdb
{
    public string Name { get; set; } = "";
    public iocbdb Parent { get; set; }

    public string GetFullSymbolName()
    {
        return Parent == null ? Name : Parent.GetFullSymbolName() + "." + Name;
    }
}

/// <summary>A dynamic array data point with the bounds ioces..iocet; iocer: the element chosen.</summary>
public class iocbdd : iocbdc
{
    public int iocer { get; set; }
    public int ioces { get; set; }
    public int iocet { get; set; }
}
