using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

// The modules of PADU units as the PADU pages of the I/O manager see them (UscModule): their kind and their links,
// each listing the configured signals of the link as grid elements (analog inputs first). A UCO module and the
// SIT diagnose modules are units (UnitConfiguration: the address they are reached at); the SIT diagnose module
// of 16 channels can show its frequency signals on a tab of their own (ShowFreqSignals); a unit's inputs are acquired or
// visualised (Mode).

namespace qualelia.Client.IoManager
{
    /// <summary>How the inputs of a PADU module are used: acquired as signals (Acq) or visualised (Vis).</summary>
    public enum InputTypeMode
    {
        Acq,
        Vis
    }
}

namespace qualelia.IoConfiguration
{
    using qualelia.Client.IoManager;

    /// <summary>An item of a module's link as the PADU pages list it (an element, a channel, a counter).</summary>
    public class TreeListBase
    {
    }

    /// <summary>An element of a module's link (a channel or counter): its signal number (Id.SignalNr selects the channel).</summary>
    public class NodeElement : TreeListBase
    {
        public SignalId Id { get; set; }
    }

    /// <summary>
    /// An element of a UCO module's description (a channel, a counter, a setting group). Its common part, the
    /// settings the elements of its kind share, follows a changed encoder type.
    /// </summary>
    public class XElement : NodeElement
    {
        /// <summary>The encoder type the element's common part is set up for.</summary>
        public string CommonPartEncoderType { get; private set; } = "";

        /// <summary>Takes the common part again for the encoder type now set.</summary>
        public void UpdateCommonPart()
        {
            CommonPartEncoderType = EncoderType;
        }

        /// <summary>The encoder type chosen for the element (EncoderTypeDisplayString in the property grid).</summary>
        public string EncoderType { get; set; } = "";
    }

    /// <summary>A channel of a module's description; Hidden: the grids filter it out (e.g. the unused inputs of a sine/cosine encoder).</summary>
    public class ChannelElement : XElement
    {
        public bool Hidden { get; set; }
    }

    /// <summary>A configured signal of a module's link as a PADU page's grid shows it, edited in place.</summary>
    public class GSignalConfiguration : ChannelElement
    {
        public GSignalConfiguration(iocbao signal)
        {
            Signal = signal;
            Id = signal.Id;
        }

        /// <summary>The configured signal.</summary>
        public iocbao Signal { get; }

        public string Name { get { return Signal.Name; } set { Signal.Name = value; } }
        public string NameWithoutPrefix { get { return Signal.Name; } set { Signal.Name = value; } }
        public string Unit { get { return Signal.Unit; } set { Signal.Unit = value; } }
        public bool Active { get { return Signal.Active; } set { Signal.Active = value; } }
        public string Comment1 { get { return Signal.Comment1; } set { Signal.Comment1 = value; } }
        public string Comment2 { get { return Signal.Comment2; } set { Signal.Comment2 = value; } }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>An analog input of a PADU module's link; IsPeriod: it measures a period (a time unit) instead of a frequency.</summary>
    public class AnalogInSignalConfiguration : GSignalConfiguration
    {
        public AnalogInSignalConfiguration(iocbap signal) : base(signal)
        {
        }

        public bool IsPeriod
        {
            get { return System.Array.IndexOf(XmlUCODescriptor.PeriodUnits, Unit) >= 0; }
        }
    }

    /// <summary>The unit tables the PADU and UCO pages offer in a signal's unit cell.</summary>
    public static class XmlUCODescriptor
    {
        internal static readonly string[] FrequencyUnits = { "Hz", "kHz", "1/min" };
        internal static readonly string[] PeriodUnits = { "s", "ms", "us" };

        /// <summary>The units of a frequency and/or of a period.</summary>
        public static string[] GetFrequencyUnitTable(bool frequency, bool period)
        {
            List<string> units = new List<string>();
            if (frequency) units.AddRange(FrequencyUnits);
            if (period) units.AddRange(PeriodUnits);
            return units.ToArray();
        }

        /// <summary>The units the analog signals of a unit have (none without a unit).</summary>
        public static string[] GetUnitTable(UnitConfiguration unit)
        {
            List<string> units = new List<string>();
            if (unit == null)
                return units.ToArray();
            foreach (iocbap signal in unit.iocj(iocahb.All, true))
                if (!string.IsNullOrEmpty(signal.Unit) && !units.Contains(signal.Unit))
                    units.Add(signal.Unit);
            return units.ToArray();
        }
    }

    /// <summary>A module whose settings can be locked (they come from its unit and are not edited).</summary>
    public interface ILockableModule
    {
        bool IsLocked { get; }
    }

    /// <summary>The elements of one link of a PADU module.</summary>
    public class UscLink
    {
        public UscLink(iocals link)
        {
            List<NodeElement> elements = new List<NodeElement>();
            foreach (iocbap signal in link.iocag)
                elements.Add(new AnalogInSignalConfiguration(signal));
            foreach (iocbao signal in link.iocah)
                elements.Add(new GSignalConfiguration(signal));
            NodeElements = elements.ToArray();
        }

        public NodeElement[] NodeElements { get; }
        public TreeListBase[] Children => NodeElements;
    }

    /// <summary>A module of a PADU unit as its pages see it: its kind and the elements of its links.</summary>
    public interface UscModule
    {
        ModuleType ModuleType { get; }
        UscLink[] Links { get; }

        /// <summary>The elements of the links that the grids show (hidden ones left out).</summary>
        IEnumerable<TreeListBase> GetVisibleLinks(InputTypeMode mode, bool updateGraphic);
    }

    /// <summary>
    /// A PADU unit's module (the UCO and SIT diagnose modules): the address it is reached at (its diagnose port is
    /// 62100 plus its device number, UnitIndex), saved with the module.
    /// </summary>
    public class UnitConfiguration : iocalv, UscModule, ILockableModule
    {
        InputTypeMode mode;

        public string IpAddress { get; set; } = "";

        /// <summary>
        /// How the unit's inputs are used: acquired (Acq) or visualised (Vis: a UCO unit's counters, elements 8-11 of
        /// its second link, are then reset from its page; a UCO unit whose second link doesn't hold them stays acquired).
        /// </summary>
        public InputTypeMode Mode
        {
            get
            {
                bool counters = iojn != ModuleType.PaduS4XUcoDiag || (Links.Length > 1 && Links[1].iocag.Length + Links[1].iocah.Length >= 12);
                return mode == InputTypeMode.Vis && !counters ? InputTypeMode.Acq : mode;
            }
            set { mode = value; }
        }

        /// <summary>Where the unit is on the network (the unit itself holds its address).</summary>
        [Browsable(false)]
        public UnitConfiguration LogicalLocation => this;

        [Browsable(false)]
        public int UnitIndex => DeviceNr;

        [Browsable(false)]
        public bool IsLocked => Locked;

        UscLink[] UscModule.Links => System.Array.ConvertAll(Links, l => new UscLink(l));

        public IEnumerable<TreeListBase> GetVisibleLinks(InputTypeMode mode, bool updateGraphic)
        {
            foreach (UscLink link in ((UscModule)this).Links)
                foreach (NodeElement element in link.NodeElements)
                    if (!(element is ChannelElement channel) || !channel.Hidden)
                        yield return element;
        }

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("IpAddress", IpAddress);
            w.WriteAttributeString("InputMode", mode.ToString());
        }

        internal override void LoadSettings(XmlElement e)
        {
            IpAddress = e.GetAttribute("IpAddress");
            InputTypeMode loaded;
            mode = System.Enum.TryParse(e.GetAttribute("InputMode"), out loaded) ? loaded : InputTypeMode.Acq;
        }
    }

    /// <summary>
    /// The PADU-S4X SIT diagnose module of 16 channels: its first 12 elements are channels, the 3 after them
    /// frequencies, shown on a Frequency tab of their own when ShowFreqSignals is set (a module whose first link
    /// has no frequency elements yet has none to show).
    /// </summary>
    public class PaduS4XSitC81Ch16Diag : UnitConfiguration
    {
        bool showFreqSignals;

        public bool ShowFreqSignals
        {
            get { return showFreqSignals && Links.Length > 0 && Links[0].iocag.Length + Links[0].iocah.Length >= 15; }
            set { showFreqSignals = value; }
        }

        internal override void SaveSettings(XmlWriter w)
        {
            base.SaveSettings(w);
            w.WriteAttributeString("ShowFreqSignals", showFreqSignals ? "1" : "0");
        }

        internal override void LoadSettings(XmlElement e)
        {
            base.LoadSettings(e);
            ShowFreqSignals = e.GetAttribute("ShowFreqSignals") == "1";
        }
    }
}
