using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A Simotion module of a Simotion interface (ModuleType.Simotion): its signals (IoConfigRow) read symbols of
    /// the Simotion address book named AdbName, which is kept as an attribute of the module's element. 032's
    /// Simotion module page (qualelia/IOManager/Forms/SimotionModuleControl.cs) shows it; its signal counts can
    /// be set (the page adds signals when the symbols picked don't fit).
    /// </summary>
    public class IoModuleSimotion : iocalv, IVariableNrSignalsModule
    {
        /// <summary>The Simotion address book whose symbols the signals read ("": none chosen yet).</summary>
        [Category("Simotion")]
        public string AdbName { get; set; } = "";

        [Category("Simotion")]
        public int NrAnalogSignals
        {
            get { return Links.Length == 0 ? 0 : Links[0].iocag.Length; }
            set { if (Links.Length > 0) Links[0].iocag = Resize(Links[0], Links[0].iocag, value, false); }
        }

        [Category("Simotion")]
        public int NrDigitalSignals
        {
            get { return Links.Length == 0 ? 0 : Links[0].iocah.Length; }
            set { if (Links.Length > 0) Links[0].iocah = Resize(Links[0], Links[0].iocah, value, true); }
        }

        /// <summary>The signals kept, the ones past the count dropped, new active ones added up to it.</summary>
        static IoConfigRow[] Resize(iocals link, System.Array signals, int count, bool digital)
        {
            List<IoConfigRow> rows = new List<IoConfigRow>();
            foreach (IoConfigRow row in signals)
                if (rows.Count < count)
                    rows.Add(row);
            while (rows.Count < count)
                rows.Add(new IoConfigRow { SignalNr = rows.Count, Digital = digital, Active = true, Link = link });
            return rows.ToArray();
        }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("AdbName", AdbName ?? "");
        }

        internal override void LoadSettings(XmlElement e)
        {
            AdbName = e.GetAttribute("AdbName");
        }
    }

    /// <summary>A signal of a Simotion module: the symbol of the address book it reads ("" while free).</summary>
    public class IoConfigRow : iocbah
    {
        /// <summary>The symbol the signal reads is where its value comes from (kept in the configuration).</summary>
        public override string Source { get { return Symbol; } set { Symbol = value ?? ""; } }
    }
}
