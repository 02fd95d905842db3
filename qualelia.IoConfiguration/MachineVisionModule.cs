using System;
using System.Collections.Generic;
using System.Linq;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A machine vision module (ModuleType.MachineVisionIn): it takes the data an exchange module (ModuleName,
    /// ModuleId) of a program (ProgramName, ProgramId) of a machine vision server (HostAddress, HostPortNr) sends,
    /// as chosen on the module page's process tab. The choice is kept as attributes of the module's element.
    /// </summary>
    public class qualeliaMachineVisionModuleConfig : iocalv
    {
        public string HostAddress { get; set; } = "";

        public ushort HostPortNr { get; set; } = 1;

        public string ProgramName { get; set; } = "";

        public uint ProgramId { get; set; }

        public string ModuleName { get; set; } = "";

        public ushort ModuleId { get; set; }

        /// <summary>
        /// The module's link gets one analog signal per value the exchange module sends (a text signal for a text
        /// module), named by names where given, else "Value n"; the signals it has keep their settings.
        /// </summary>
        public void SetValueSignals(int count, bool text, IList<string> names)
        {
            if (Links.Length == 0)
                return;
            iocals link = Links[0];
            List<iocbap> signals = link.iocag.Take(count).ToList();
            for (int i = signals.Count; i < count; i++)
                signals.Add(new iocbap { SignalNr = i, Name = names != null && i < names.Count ? names[i] : "Value " + (i + 1) });
            foreach (iocbap signal in signals)
            {
                signal.Link = link;
                signal.iogt = text ? DataType.Text : signal.iogt.IsText() ? DataType.Float : signal.iogt;
            }
            link.iocag = signals.ToArray();
        }

        internal override void SaveSettings(System.Xml.XmlWriter w)
        {
            w.WriteAttributeString("MVHost", HostAddress ?? "");
            w.WriteAttributeString("MVPort", HostPortNr.ToString());
            w.WriteAttributeString("MVProgram", ProgramName ?? "");
            w.WriteAttributeString("MVProgramId", ProgramId.ToString());
            w.WriteAttributeString("MVModule", ModuleName ?? "");
            w.WriteAttributeString("MVModuleId", ModuleId.ToString());
        }

        internal override void LoadSettings(System.Xml.XmlElement e)
        {
            HostAddress = e.GetAttribute("MVHost");
            HostPortNr = e.HasAttribute("MVPort") ? (ushort)iocagx.Int(e, "MVPort") : (ushort)1;
            ProgramName = e.GetAttribute("MVProgram");
            ProgramId = e.HasAttribute("MVProgramId") ? uint.Parse(e.GetAttribute("MVProgramId")) : 0;
            ModuleName = e.GetAttribute("MVModule");
            ModuleId = (ushort)iocagx.Int(e, "MVModuleId");
        }
    }

    /// <summary>
    /// Argument of the machine vision diagnose commands (MVGetServerInfo, MVGetProgramInfo): the server of a
    /// module (Uri, made from its address and port), its program and exchange module. It travels to the server.
    /// </summary>
    [Serializable]
    public class CMVConnectArgs
    {
        public CMVConnectArgs(qualeliaMachineVisionModuleConfig module)
        {
            HostAddress = module.HostAddress ?? "";
            PortNr = module.HostPortNr;
            ProgramId = module.ProgramId;
            ModuleId = module.ModuleId;
        }

        public string HostAddress { get; }

        public int PortNr { get; }

        public uint ProgramId { get; }

        public ushort ModuleId { get; }

        public string Uri { get { return "http://" + HostAddress + ":" + PortNr + "/"; } }
    }
}

public partial class iocalv
{
    /// <summary>No link of the module has a signal left: there is nothing to ask the server for.</summary>
    public bool IsAllDeleted()
    {
        return Links.All(link => link.iocag.Length == 0 && link.iocah.Length == 0);
    }
}

public partial class iocals
{
    /// <summary>The link's signals (analog, then digital), as the machine vision pages name them.</summary>
    public IEnumerable<iocbao> Entities { get { return Signals; } }
}

public partial class iocbao
{
    /// <summary>The current value of a text signal.</summary>
    public string CurrentTextValue
    {
        get { return CurrentValue as string; }
        set { CurrentValue = value; }
    }
}
