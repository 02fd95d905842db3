using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using qualelia;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A TCnet symbol module (ModuleType.TCNetSym): its signals read and write symbols of a TCnet D-server, the
    /// inputs as the analog signals of its input link, the outputs as those of its output link (the module page's
    /// input and output grids; NrAnalogSignals counts the inputs, NrDigitalSignals the outputs, as the page grows them). Each signal (iocbah) keeps
    /// its symbol as its source. The D-server the symbols are scanned from is Settings, kept as attributes of the
    /// module's element. 032's TCnet symbol module page (qualelia/Client/TCNetSymModuleControl.cs) shows it.
    /// </summary>
    public class TCNetSymModule : iocalv, IVariableNrSignalsModule
    {
        /// <summary>The D-server the module's symbols are scanned from (the link's master parameters on the page).</summary>
        [Category("TCNet")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public TCNetInterfaceSettings Settings { get; } = new TCNetInterfaceSettings();

        /// <summary>The number of input signals (the analog signals of the input link).</summary>
        [Category("TCNet")]
        public int NrAnalogSignals
        {
            get { return Links.Length == 0 ? 0 : Links[0].iocag.Length; }
            set { if (Links.Length > 0) Links[0].iocag = Resize(Links[0], Links[0].iocag, value); }
        }

        /// <summary>The number of output signals (the analog signals of the output link).</summary>
        [Category("TCNet")]
        public int NrDigitalSignals
        {
            get { return Links.Length < 2 ? 0 : Links[1].iocag.Length; }
            set { if (Links.Length > 1) Links[1].iocag = Resize(Links[1], Links[1].iocag, value); }
        }

        /// <summary>The signals kept, the ones past the count dropped, new active ones added up to it.</summary>
        static iocbah[] Resize(iocals link, Array signals, int count)
        {
            List<iocbah> rows = new List<iocbah>();
            foreach (iocbah row in signals)
                if (rows.Count < count)
                    rows.Add(row);
            while (rows.Count < count)
                rows.Add(new iocbah { SignalNr = rows.Count, Active = true, Link = link });
            return rows.ToArray();
        }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("IPAddress", Settings.IPAdress ?? "");
            w.WriteAttributeString("Port", Settings.Port.ToString());
            w.WriteAttributeString("DserverID", Settings.DserverID.ToString());
        }

        internal override void LoadSettings(XmlElement e)
        {
            int value;
            Settings.IPAdress = e.GetAttribute("IPAddress");
            Settings.Port = int.TryParse(e.GetAttribute("Port"), out value) ? value : 0;
            Settings.DserverID = int.TryParse(e.GetAttribute("DserverID"), out value) ? value : 0;
        }
    }

    /// <summary>The D-server a TCnet symbol module's symbols are scanned from: its address, port and id.</summary>
    public class TCNetInterfaceSettings
    {
        public string IPAdress { get; set; } = "";
        public int Port { get; set; }
        public int DserverID { get; set; }

        public override string ToString() => IPAdress + ":" + Port + " (" + DserverID + ")";
    }
}

namespace qualelia
{
    /// <summary>
    /// A row of a signal grid of a symbol based module (TCNET): the signal (iocbao) shown, the symbol assigned to
    /// it ("" for a free signal) being its source.
    /// </summary>
    public interface IOSignalGridRow
    {
        string Symbol { get; set; }

        /// <summary>The signal takes the symbol and its data type.</summary>
        void SetSymbol(IOSymbolItem symbol, DataType dataType);
    }

    /// <summary>
    /// A symbol of a controller offered to a symbol based module's signals (IOSignalGridRow.SetSymbol): its name,
    /// its data type and whether it is written (an output) or read.
    /// </summary>
    [Serializable]
    public class IOSymbolItem
    {
        public string Name { get; set; } = "";
        public DataType DataType { get; set; } = DataType.Float;
        public bool IsOutput { get; set; }
    }
}

public partial class iocbao : IOSignalGridRow
{
    string IOSignalGridRow.Symbol
    {
        get { return Source ?? ""; }
        set { Source = value; }
    }

    void IOSignalGridRow.SetSymbol(IOSymbolItem symbol, DataType dataType)
    {
        Source = symbol.Name;
        iogt = dataType;
    }
}
