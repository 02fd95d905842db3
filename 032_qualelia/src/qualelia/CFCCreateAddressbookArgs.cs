using System;
using System.Xml.Serialization;

namespace qualelia
{
    /// <summary>
    /// What the server needs to create the address books of a SIMADYN D link's CPUs from their CFC
    /// charts (DiagCommandType.CreateFFBadressboeken): the link (Id, BgtName, BgName, PartnerName,
    /// SoftwareVersion), the CPUs by short name separated by ';' (ProcessorList), whether only
    /// macro charts are read (MacroFilter), the time-out in seconds (Timeout) and the reporter
    /// that receives the progress and the end of the work (Progress).
    /// </summary>
    [Serializable]
    public class CFCCreateAddressbookArgs
    {
        public int Id { get; set; }
        public string BgtName { get; set; }
        public string BgName { get; set; }
        public string PartnerName { get; set; }
        public string SoftwareVersion { get; set; }
        public string ProcessorList { get; set; }
        public bool MacroFilter { get; set; }
        public int Timeout { get; set; }

        [NonSerialized, XmlIgnore]
        private IQualeliaProgressReporter progress;

        [XmlIgnore]
        public IQualeliaProgressReporter Progress { get { return progress; } set { progress = value; } }
    }
}
