using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace qualelia.IoConfiguration
{
    /// <summary>The scanner types of a scanCONTROL link (the page's default: scanCONTROL2002).</summary>
    public enum ScanControlTypes
    {
        scanCONTROL2002 = 0,
    }

    /// <summary>Resampling of a profile; the filters work on resampled profiles only.</summary>
    public enum ResampleModes
    {
        ResampleOff = 0,
        ResampleOn = 1,
    }

    /// <summary>The median and average filters of a profile: off, or over 3, 5 or 7 points.</summary>
    public enum FilterModes
    {
        FilterOff = 0,
        Filter3 = 1,
        Filter5 = 2,
        Filter7 = 3,
    }

    /// <summary>The scanner's laser power: off, half or full.</summary>
    public enum LaserModes
    {
        LaserOff = 0,
        LaserHalf = 1,
        LaserFull = 2,
    }

    /// <summary>The settings of a link of a module that a link page edits.</summary>
    public abstract class IOLinkInfo
    {
        /// <summary>A read-only link is shown, not written.</summary>
        public virtual bool IsReadOnly { get; set; }
    }

    /// <summary>
    /// The settings of the link to a scanCONTROL laser scanner (what ScanControlLinkControl edits): the scanner's
    /// address and type, the profile resolution and samples, exposure, filters, measuring field, threshold and
    /// laser. The scanner table gives each type's resolutions (points per profile, halving from the largest; the
    /// page's sample limits start at 1280), their index into the resample modes, and the profile height.
    /// </summary>
    public class ScanControlLinkInfo : IOLinkInfo
    {
        static readonly Dictionary<ScanControlTypes, uint[]> resolutions = new Dictionary<ScanControlTypes, uint[]>
        {
            { ScanControlTypes.scanCONTROL2002, new uint[] { 1280, 640, 320, 160 } },
        };

        public string Address { get; set; } = "";
        public int ConnectionTimeout { get; set; } = 2;
        public ScanControlTypes ScannerType { get; set; } = ScanControlTypes.scanCONTROL2002;
        public uint Resolution { get; set; } = 1280;
        public uint ShutterTime { get; set; } = 100;
        public uint UpdateTime { get; set; } = 10000;
        public bool AutomaticTime { get; set; }
        public bool FlipDistance { get; set; }
        public bool FlipPosition { get; set; }
        public bool RecordFullData { get; set; }
        public uint StartSample { get; set; }
        public uint SamplesToHandle { get; set; } = 1280;
        public ResampleModes Resample { get; set; }
        public FilterModes AverageFilter { get; set; }
        public FilterModes MedianFilter { get; set; }
        public bool WorkspaceActive { get; set; }
        public double WorkspaceXStart { get; set; }
        public double WorkspaceXSize { get; set; } = 100;
        public double WorkspaceZStart { get; set; }
        public double WorkspaceZSize { get; set; } = 100;
        public bool ThresholdActive { get; set; }
        public bool AutomaticThreshold { get; set; }
        public uint Threshold { get; set; } = 128;
        public bool SetLaserPower { get; set; }
        public LaserModes LaserPower { get; set; } = LaserModes.LaserFull;
        public bool LaserPulsed { get; set; }

        /// <summary>The id the server knows the scanner's link by (its module's number).</summary>
        public uint ScannerLinkId { get; set; }

        /// <summary>The resolutions (points per profile) a scanner of the type offers, largest first.</summary>
        public static List<uint> GetResolutions(ScanControlTypes type)
        {
            uint[] list;
            return new List<uint>(resolutions.TryGetValue(type, out list) ? list : new uint[0]);
        }

        /// <summary>The index of the type's resolution set (into the resample modes).</summary>
        public static int GetResolutionsIndex(ScanControlTypes type)
        {
            return new List<ScanControlTypes>(resolutions.Keys).IndexOf(type);
        }

        /// <summary>The resample modes of a resolution set, as the page lists them (indexed by ResampleModes).</summary>
        public static List<string> GetResampleModes(int resolutionsIndex)
        {
            return new List<string>(Enum.GetNames(typeof(ResampleModes)));
        }

        /// <summary>The height (z points) of a profile: the scanner's 10-bit distance range (1024) for every resolution.</summary>
        public static uint GetZResolution(uint resolution, ScanControlTypes type)
        {
            return 1024;
        }

        internal void Save(XmlWriter w)
        {
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(this))
                if (!p.IsReadOnly && p.Name != "IsReadOnly" && p.Name != "ScannerLinkId")
                    w.WriteAttributeString(p.Name, Convert.ToString(p.GetValue(this), CultureInfo.InvariantCulture));
        }

        internal void Load(XmlElement e)
        {
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(this))
                if (!p.IsReadOnly && e.HasAttribute(p.Name))
                    p.SetValue(this, p.Converter.ConvertFromInvariantString(e.GetAttribute(p.Name)));
        }
    }

    /// <summary>
    /// A scanCONTROL laser scanner module (ModuleType.ScanControlModule): the settings of its link to the scanner
    /// (LinkInfo), kept as attributes of the module's element.
    /// </summary>
    public class CScanControlModule : iocalv
    {
        readonly ScanControlLinkInfo linkInfo = new ScanControlLinkInfo();

        [Browsable(false)]
        public ScanControlLinkInfo LinkInfo
        {
            get
            {
                linkInfo.ScannerLinkId = (uint)ModuleNr;
                linkInfo.IsReadOnly = IsReadOnly;
                return linkInfo;
            }
        }

        internal override void SaveSettings(XmlWriter w)
        {
            linkInfo.Save(w);
        }

        internal override void LoadSettings(XmlElement e)
        {
            linkInfo.Load(e);
        }
    }
}
