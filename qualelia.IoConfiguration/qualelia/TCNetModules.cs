using System.ComponentModel;
using System.Linq;

namespace qualelia.IoConfiguration
{
    /// <summary>A module of a TCnet network: the scan block its signals come from.</summary>
    public class CTCNetModule : iocalv
    {
        /// <summary>The number of the scan block the module's signals are read from.</summary>
        [Category("TCNet")]
        public int ScanBlock { get; set; }

        /// <summary>The number of the module's active signals.</summary>
        public int UsedSignalCount()
        {
            return iocl(iocahb.Input, false).Length + iocl(iocahb.Output, false).Length;
        }

        /// <summary>Whether the time information names an I block (it starts with "I", then digits).</summary>
        public static bool IsIBlockName(string name)
        {
            return !string.IsNullOrEmpty(name) && (name[0] == 'I' || name[0] == 'i') && name.Length > 1 && name.Skip(1).TakeWhile(char.IsDigit).Any();
        }
    }

    /// <summary>A link of a module as the TCNet interface page sees it: the module and the symbols it reads and writes.</summary>
    public interface CSignalOffsetList
    {
        iocalv Module { get; }
        object[] InSignals { get; set; }
        object[] OutSignals { get; set; }
    }
}

// The TCnet symbols of a module's link (the TCNet interface page's address book transfer).
public partial class iocals : qualelia.IoConfiguration.CSignalOffsetList
{
    [System.ComponentModel.Browsable(false)]
    public iocalv Module => ioca;

    [System.ComponentModel.Browsable(false)]
    public object[] InSignals { get; set; } = new qualelia.Client.CTCNetInS_Symbol[0];

    [System.ComponentModel.Browsable(false)]
    public object[] OutSignals { get; set; } = new qualelia.Client.CTCNetOutS_Symbol[0];
}

namespace qualelia.Client
{
    /// <summary>A TCnet symbol a link of a module reads (at Index): its symbol name (empty: the place is free).</summary>
    public class CTCNetInS_Symbol
    {
        public CTCNetInS_Symbol(qualelia.IoConfiguration.CSignalOffsetList link, int index)
        {
            Link = link;
            Index = index;
        }

        public qualelia.IoConfiguration.CSignalOffsetList Link { get; }
        public int Index { get; }
        public string Symbol { get; set; } = "";
    }

    /// <summary>A TCnet symbol a link of a module writes (at Index): its symbol name (empty: the place is free).</summary>
    public class CTCNetOutS_Symbol
    {
        public CTCNetOutS_Symbol(qualelia.IoConfiguration.CSignalOffsetList link, int index)
        {
            Link = link;
            Index = index;
        }

        public qualelia.IoConfiguration.CSignalOffsetList Link { get; }
        public int Index { get; }
        public string Symbol { get; set; } = "";
    }
}
