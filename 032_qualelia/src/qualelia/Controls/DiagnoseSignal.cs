namespace qualelia.Controls
{
    /// <summary>
    /// A drive parameter signal the Sinamics range dialog adds: parameter number, array index and
    /// bit (-1: unused), and the parameter's letter ('\0': none). A bit makes it digital; ToString()
    /// is the symbol written into the signal row, e.g. "r27[1].3".
    /// </summary>
    public class DiagnoseSignal
    {
        public int ParamNr { get; }
        public int ArrayIndex { get; }
        public int BitNr { get; }
        public char Prefix { get; }

        public DiagnoseSignal(int paramNr, int arrayIndex, int bitNr, char prefix)
        {
            ParamNr = paramNr;
            ArrayIndex = arrayIndex;
            BitNr = bitNr;
            Prefix = prefix;
        }

        public bool IsDigital { get { return BitNr >= 0; } }

        public override string ToString()
        {
            string s = (Prefix == '\0' ? "" : Prefix.ToString()) + ParamNr;
            if (ArrayIndex >= 0)
                s += "[" + ArrayIndex + "]";
            if (BitNr >= 0)
                s += "." + BitNr;
            return s;
        }
    }
}
