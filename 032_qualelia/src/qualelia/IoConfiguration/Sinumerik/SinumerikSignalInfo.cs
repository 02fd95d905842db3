using System;

namespace qualelia.IoConfiguration.Sinumerik
{
    /// <summary>
    /// The server's answer for one signal of a Sinumerik module (SinumerikSignals request): its NCK variable
    /// (area, module, column, template, area index, row, type), the value read or the error.
    /// </summary>
    [Serializable]
    public class SinumerikSignalInfo
    {
        public bool Active { get; set; }
        public string Name { get; set; } = "";
        public NckArea Area { get; set; }
        public int Module { get; set; }
        public int Column { get; set; }
        public string TemplateName { get; set; } = "";
        public int AreaIndex { get; set; }
        public int Row { get; set; }
        public NckDataType VariableType { get; set; }
        /// <summary>Error code of the read; 0: no error.</summary>
        public uint Error { get; set; }
        public string ErrorMsg { get; set; } = "";
        public object Value { get; set; }
    }
}
