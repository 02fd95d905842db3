using System.ComponentModel;
using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// An S7 analyzer module (ModuleType.moduleTypeS7Analyzer, S7Driver, S7GenericTrigger; IOConfigurationAnalogS5 for
    /// moduleTypeS7S5Analyzer): an S7 device (S7AnaModule: its CPU name and connection settings iogs(index))
    /// whose CPU family is that of its first connection (CPUType).
    /// </summary>
    public class IOConfigurationAnalogS7 : S7AnaModule
    {
    }

    /// <summary>
    /// An S7 analyzer module of one or more connections, as the S7 analyzer module page edits it: DefineControl
    /// (the module has its control signals defined) and ST7DBNumber (the number of first signal rows the server
    /// fills itself, whose symbol and address can't be edited online), kept as attributes of the module's element.
    /// </summary>
    public class IOConfigurationAnalogYMulti : IOConfigurationAnalogS7
    {
        public bool DefineControl { get; set; }

        [Browsable(false)]
        public int ST7DBNumber { get; set; }

        /// <summary>After a change of the CP (the CPU family of the first connection) every connection takes that family.</summary>
        public void Init()
        {
            for (int i = 1; i < ConnectionNames.Length; i++)
                iogs(i).CPUType = CPUType;
        }

        internal override void SaveSettings(XmlWriter w)
        {
            if (DefineControl)
                w.WriteAttributeString("DefineControl", "1");
            if (ST7DBNumber != 0)
                w.WriteAttributeString("ST7DBNumber", ST7DBNumber.ToString());
            base.SaveSettings(w);
        }

        internal override void LoadSettings(XmlElement e)
        {
            DefineControl = e.GetAttribute("DefineControl") == "1";
            ST7DBNumber = iocagx.Int(e, "ST7DBNumber");
            base.LoadSettings(e);
        }
    }

    /// <summary>
    /// The S7/S5 analyzer module (ModuleType.moduleTypeS7S5Analyzer): two connections, each named (ConnectionName;
    /// the page's two connection tabs carry the names).
    /// </summary>
    public class IOConfigurationAnalogS5 : IOConfigurationAnalogYMulti
    {
        /// <summary>The symbols shown in the locked first rows (ST7DBNumber) of the signal grid, by row; "" where none is kept.</summary>
        public static readonly RowSymbols m_symbolReadOnly = new RowSymbols();

        /// <summary>A new module's connections are named as the page's tabs are at first.</summary>
        public IOConfigurationAnalogS5()
        {
            ConnectionNames[0] = "Connection";
            ConnectionNames[1] = "Connection 1";
        }

        [Browsable(false)]
        public string[] ConnectionName { get { return ConnectionNames; } }

        /// <summary>Renames connection `index` (its tab titled oldName) to newName.</summary>
        public void ChangeName(int index, string oldName, string newName)
        {
            ConnectionNames[index] = newName ?? "";
        }

        public class RowSymbols
        {
            readonly System.Collections.Generic.Dictionary<int, string> symbols = new System.Collections.Generic.Dictionary<int, string>();

            public string this[int row]
            {
                get { string s; return symbols.TryGetValue(row, out s) ? s : ""; }
                set { symbols[row] = value ?? ""; }
            }
        }
    }
}
