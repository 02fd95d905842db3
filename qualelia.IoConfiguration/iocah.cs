/*
 * Keeps a fixed, read-only table from text keys to English texts and reads it through two
 * overloads: one returns a text as it stands, the other fills its placeholders with string.Format.
 * Keys must match exactly, and a missing key never throws.
 */
using System.Collections.Generic;

/// <summary>
/// Text table of the I/O configuration: ioca(key) gives the text of a key, ioca(key, args) the
/// text formatted with the arguments. An unknown key gives the key itself (with its arguments).
/// </summary>
public static class iocah
{
    /// <summary>
    /// The table is built once, when the class is first used, and is never changed. The default
    /// comparer is ordinal and case-sensitive, so "copyof" does not find "CopyOf". Texts with {0}
    /// or {1} are meant for the formatting overload.
    /// </summary>
    private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
    {
        // "{0}" is an optional "(n) " counter, "{1}" the original name.
        { "CopyOf", "Copy {0}of {1}" },
        { "CreateAddressbook", "<Create address book...>" },
        { "CreateSqlConnection", "<Create SQL connection...>" },
        { "Disabled", "Disabled" },
        { "Enabled", "Enabled" },
        { "FlexFrameOverload", "The slots need {0} bytes per frame, the flex frame holds {1}." },
        { "FlexMirrorMode", "Disabled;Master;Slave" },
        { "FlexNoBoard", "{0} is not a link of a FobD board." },
        { "FlexSlotAddress", "There is no flex slot at address {0}." },
        { "FlexSlotNoTimebase", "The flex slot {0} has no time base." },
        { "HertzAbbreviation", "Hz" },
        { "LogixUpdateTags", "Update tags" },
        { "NcVarSelectorFiles", "NC variable selector files" },
        { "LinkInvalid", "A link assigned to {0} is invalid." },
        { "LinkNotAssigned", "The link is not assigned: there is no interface {0}." },
        { "ModuleNoName", "The module has no name." },
        { "ModuleNrTwice", "The module number {0} is used twice." },
        { "NoAddressbook", "<No address book>" },
        { "NoSqlConnection", "<No SQL connection>" },
        { "NoSwap", "No swap" },
        { "OwnerStampMismatch", "The configuration was changed by another owner." },
        { "PQU.DisableAllEvenHarmonics", "Disable all even harmonics" },
        { "PQU.DisableAllHarmonics", "Disable all harmonics" },
        { "PQU.DisableAllInterharmonics", "Disable all interharmonics" },
        { "PQU.DisableAllOddHarmonics", "Disable all odd harmonics" },
        { "PQU.EnableAllEvenHarmonics", "Enable all even harmonics" },
        { "PQU.EnableAllHarmonics", "Enable all harmonics" },
        { "PQU.EnableAllInterharmonics", "Enable all interharmonics" },
        { "PQU.EnableAllOddHarmonics", "Enable all odd harmonics" },
        { "PQU.Harmonics", "Harmonics" },
        { "PQU.Interharmonics", "Interharmonics" },
        { "SinumerikChooseVarFile", "Choose a variable file" },
        { "SinumerikExtendSignalGrids", "Extend the signal grids" },
        { "SinumerikSignalGridFull", "The signal grid is full." },
        { "SqlCommandStatementFound", "The SQL command contains a statement that is not allowed." },
        { "SqlRemovedConnection", "<Removed SQL connection>" },
        { "Swap16Bit", "16-bit swap" },
        { "Swap8Bit", "8-bit swap" },
        { "SwapOnDatatype", "Swap on data type" },
    };

    public static string ioca(string key)
    {
        string text;
        // The null check comes first because TryGetValue throws on a null key, so a null key comes
        // back as null.
        return key != null && texts.TryGetValue(key, out text) ? text : key;
    }

    /// <summary>
    /// A call with only a key binds to the one-argument overload, so this one runs only when
    /// arguments or an explicit array are passed.
    /// </summary>
    public static string ioca(string key, params object[] args)
    {
        string text;
        // On a miss the arguments are shown after the key: ioca("Unknown", 3, "x") gives "Unknown
        // (3, x)". An empty or null array gives just the key.
        if (key == null || !texts.TryGetValue(key, out text))
            return args == null || args.Length == 0 ? key : key + " (" + string.Join(", ", args) + ")";
        // Each placeholder needs an argument or string.Format throws. ioca("FlexFrameOverload",
        // 48, 32) gives "The slots need 48 bytes per frame, the flex frame holds 32.", while
        // passing only 48 throws a FormatException. Extra arguments are ignored.
        return string.Format(text, args);
    }
}
