/*
 * Holds the per-curve display settings of an FFT or cycle view and moves them between several
 * stores: XML saved with the view, protected band XML, the main profile used as user defaults, and
 * band metadata fetched from the server. Concrete subclasses supply the timebase, value length,
 * description and cloning, and the static LoadFromXml dispatcher sends loading to the matching
 * subclass. Loading fills the shared fields through LoadFromXmlCommon, and saving writes a Version
 * element before SaveToXmlInternal, which subclasses can extend. SyncBandsWithServer merges server
 * band definitions into the local band list while keeping local values such as colors and
 * view-side event entries.
 */
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace qualelia.View.FFT
{
    public abstract class CurveSettings : MainRegistrySettings
    {
        /// <summary>
        /// Profile section that SaveToRegistry and LoadFromRegistryCommon both use, so the keys
        /// written by one are the keys read by the other.
        /// </summary>
        protected const string section = "Curve";

        /// <summary>
        /// Created here so it is never null for the XML and profile loaders, which set its members
        /// directly instead of replacing it.
        /// </summary>
        protected DifferenceConfig bandFunctionDifferenceConfig = new DifferenceConfig();
        /// <summary>
        /// Timebase that UpdateTimebases uses when the channel lookup yields no positive value.
        /// </summary>
        protected int DefaultTimebase = 10000;
        public CurveSettings(FFTView.ViewMode mode, Guid id)
            : base(mode)
        {
            this.curveId = id;
            // Starts empty and is never replaced afterwards; every loader and sync step changes
            // this list in place, so references taken from BandMetadata stay valid.
            this.bandMetadata = new List<ViewBandMetadata>();
        }

        protected InspectraAnalogSignalFunction bandCurveFunction;

        protected Guid curveId;

        protected string dataId;

        protected string inspectraId;

        protected int colorIndex;

        protected CurveStyle curveStyle;


        protected FillStyle fillStyle;

        protected bool hidden;

        protected bool improveVisibilityOfCurvesIfNoFill;

        protected List<ViewBandMetadata> bandMetadata;


        public Guid CurveId
        {
            get { return curveId; }
            set { curveId = value; }
        }

        public InspectraAnalogSignalFunction BandCurveFunction
        {
            get { return bandCurveFunction; }
            set { bandCurveFunction = value; }
        }

        public DifferenceConfig BandFunctionDifferenceConfig
        {
            get { return bandFunctionDifferenceConfig; }
            set { bandFunctionDifferenceConfig = value; }
        }

        public string DataId
        {
            get { return dataId; }
            set { dataId = value; }
        }

        /// <summary>
        /// Finds the channel's unit through the host's channel properties service and returns an
        /// empty string if there is no host, no service, no matching channel, or the channel's Unit
        /// is null.
        /// </summary>
        private string GetUnit(string id, Client.View.IViewHost3 host)
        {
            if (host != null)
            {
                var cpp = host.GetService(typeof(Client.Data.IChannelPropertiesProvider)) as Client.Data.IChannelPropertiesProvider;
                if (cpp != null)
                {
                    Client.Data.IChannel temp = cpp.GetChannel(id);
                    if (temp != null)
                        return temp.Unit ?? "";
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Returns -1 as a marker for an empty id, a missing host or service, or an unknown
        /// channel, so callers such as UpdateTimebases can tell a missing value from a real
        /// timebase.
        /// </summary>
        public static int GetTimebase(string id, Client.View.IViewHost3 host)
        {
            if (string.IsNullOrEmpty(id))
                return -1;
            if (host != null)
            {
                var cpp = host.GetService(typeof(Client.Data.IChannelPropertiesProvider)) as Client.Data.IChannelPropertiesProvider;
                if (cpp != null)
                {
                    Client.Data.IChannel temp = cpp.GetChannel(id);
                    if (temp != null)
                        return temp.Timebase;
                }
            }
            return -1;
        }
        public string InspectraId
        {
            get { return inspectraId; }
            set { inspectraId = value; }
        }
        public int ColorIndex
        {
            get { return colorIndex; }
            set { colorIndex = value; }
        }

        public CurveStyle CurveStyle
        {
            get { return curveStyle; }
            set { curveStyle = value; }
        }
        public FillStyle FillStyle
        {
            get { return fillStyle; }
            set { fillStyle = value; }
        }
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }
        public bool ImproveVisibilityOfCurvesIfNoFill
        {
            get { return improveVisibilityOfCurvesIfNoFill; }
            set { improveVisibilityOfCurvesIfNoFill = value; }
        }
        public List<ViewBandMetadata> BandMetadata { get { return bandMetadata; } }
        public virtual EnumOrString<InspectraUnit> SensorUnit
        {
            get;
            set;
        }

        public abstract int TbData
        {
            get;
            set;
        }

        public abstract int ValueLength
        {
            get;
        }

        /// <summary>
        /// Returns true only when the first child of the Inspectra element has non-empty text; a
        /// node with no Inspectra element gives false.
        /// </summary>
        public static bool XMLContainsInspectra(XmlNode node)
        {
            string calcId = null;

            if (node.SelectSingleNode("child::Inspectra") != null && node.SelectSingleNode("child::Inspectra").ChildNodes != null)
            {
                calcId = node.SelectSingleNode("child::Inspectra").ChildNodes[0].InnerText;
            }

            return !string.IsNullOrEmpty(calcId);
        }

        /// <summary>
        /// Gets the info provider from the view's host and asks it for the calculation id stored
        /// under Inspectra. The result counts only if its type matches the view mode:
        /// SpectrumCalculationInformation in FFT mode and CycleCalculationInformation otherwise, so
        /// an id of the wrong kind gives false.
        /// </summary>
        public static bool InspectraIsAvailableAtServer(XmlNode node, FFTView view)
        {
            string calcId = null;

            if (node.SelectSingleNode("child::Inspectra") != null && node.SelectSingleNode("child::Inspectra").ChildNodes != null)
            {
                calcId = node.SelectSingleNode("child::Inspectra").ChildNodes[0].InnerText;
            }

            Client.Data.IInspectraInfoProvider infoProv = view.ViewHost3.GetService(typeof(Client.Data.IInspectraInfoProvider)) as Client.Data.IInspectraInfoProvider;
            object calcInfo = null;

            if (view.Mode == FFTView.ViewMode.FFT)
            {
                calcInfo = infoProv.GetInspectraInfo(calcId) as SpectrumCalculationInformation;
            }
            else
            {
                calcInfo = infoProv.GetInspectraInfo(calcId) as CycleCalculationInformation;
            }

            return calcInfo != null;
        }

        public abstract void LoadFromXmlNonStatic(Client.View.IViewHost3 host, XmlNode node, bool loadDataId);

        /// <summary>
        /// Chooses the loader from the runtime type of s instead of a virtual call; an instance of
        /// any other subclass returns null.
        /// </summary>
        public static CurveSettings LoadFromXml(Client.View.IViewHost3 host, CurveSettings s, XmlNode node, bool loadDataId)
        {
            if (s is FFTCurveSettings)
                return FFTCurveSettings.LoadFromXml(host, s, node, loadDataId);
            if (s is CycleCurveSettings)
                return CycleCurveSettings.LoadFromXml(host, s, node, loadDataId);

            return null;
        }

        /// <summary>
        /// Writes the Version element before any other field, then hands the rest to the
        /// overridable SaveToXmlInternal.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut, Client.View.IViewHost3 viewHost3)
        {
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "Version", 2);
            SaveToXmlInternal(xmlOut, viewHost3);
        }
        /// <summary>
        /// Enums are written as their int values, and LoadFromXmlCommon casts them back. ChannelId
        /// is written twice: once at top level for dataId, and once nested in Inspectra for
        /// inspectraId, which the loader reads as Inspectra's first child.
        /// </summary>
        protected virtual void SaveToXmlInternal(XmlTextWriter xmlOut, Client.View.IViewHost3 viewHost3)
        {
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "ChannelId", dataId);
            xmlOut.WriteStartElement("Inspectra");
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "ChannelId", inspectraId);
            xmlOut.WriteEndElement();
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "colorIndex", colorIndex);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "style", ((int)curveStyle));
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "fill", ((int)fillStyle));
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "improveVisibilityOfCurvesIfNoFill", improveVisibilityOfCurvesIfNoFill);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "hidden", hidden);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "id", curveId.ToString());
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "EnableBandDifference", bandFunctionDifferenceConfig.Enable);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "EnableBandDifferencePercentage", bandFunctionDifferenceConfig.EnablePercentage);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "EnableBandDifferenceAbsoluteValues", bandFunctionDifferenceConfig.EnableAbsoluteValues);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "BandDifferenceReference", ((int)bandFunctionDifferenceConfig.Reference));
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "OnlyExceededLimits", bandFunctionDifferenceConfig.OnlyExceededLimits);
        }

        /// <summary>
        /// For example, a channel timebase of 5000 is used as is, while a lookup result of -1 or 0
        /// leaves TbData at DefaultTimebase, 10000.
        /// </summary>
        public virtual void UpdateTimebases(Client.View.IViewHost3 host)
        {
            int nowDataTb = GetTimebase(dataId, host);
            TbData = nowDataTb > 0 ? nowDataTb : DefaultTimebase;
        }

        /// <summary>
        /// Returns without changes when the curve has no Inspectra id or the view has no band
        /// information for it; otherwise it passes the view's band color lookup to the worker
        /// overload.
        /// </summary>
        public static void SyncBandsWithServer(CurveSettings settings, FFTView view)
        {
            if (string.IsNullOrEmpty(settings.InspectraId))
                return;
            IBandMetadata calcInfo = view.GetCalculationInformation(settings.InspectraId) as IBandMetadata;
            if (calcInfo == null)
                return;
            SyncBandsWithServer(settings, new GetColorOfBand(view.GetColorOfBand), calcInfo);
        }
        /// <summary>
        /// Matches bands by BandNumber. Matched bands take the server's name, number and
        /// frequencies. New server bands are appended, and bands whose number is absent on the
        /// server are dropped. Example: local bands {1,3} and server bands {1,2} give {1,2}, with 1
        /// updated, 2 new and 3 removed. If the server reports no bands at all, the local list is
        /// left as it is.
        /// </summary>
        public static void SyncBandsWithServer(CurveSettings settings, GetColorOfBand colorGetter, IBandMetadata calcInfo)
        {
            if (calcInfo == null)
                return;
            if (string.IsNullOrEmpty(settings.InspectraId))
                return;          

            var currentBands = settings.BandMetadata;
            var serverBands = calcInfo.BandMetadata;
            // Both lists are sorted in place at the start, and the local list is sorted again
            // after the merge.
            serverBands.Sort();
            currentBands.Sort();
            if (serverBands.Count > 0)
            {
                List<int> serverNumbers = new List<int>();
                List<ViewBandMetadata> bandsToAdd = new List<ViewBandMetadata>();
                for (int i = 0; i < serverBands.Count; i++)
                {
                    BandMetadata sbmd = serverBands[i];
                    int number = sbmd.BandNumber;
                    serverNumbers.Add(number);
                    bool found = false;
                    // The break after the first match means only the first local band with a given
                    // number is updated when numbers repeat.
                    for (int j = 0; j < currentBands.Count; j++)
                    {
                        var currentBand = currentBands[j];
                        if (currentBand.BandNumber == number)
                        {
                            found = true;
                            UpdateBasedOnServer(currentBand, sbmd);
                            bool colorFound = false;
                            // A color from the getter replaces the local one only when it reports
                            // a hit; otherwise the band keeps its current color.
                            var color = colorGetter(settings.CurveId, sbmd.BandNumber, out colorFound);
                            if (colorFound)
                                currentBand.Color = color;
                            // Event entries are rebuilt in server order. An existing view entry
                            // with the same EventNumber is reused so its view-side state survives,
                            // and the server fields are then copied onto it. Entries the server no
                            // longer lists are dropped.
                            var oldBems = new List<ViewBandEventMetadata>(currentBand.BandEventMetadata);
                            currentBand.BandEventMetadata.Clear();
                            for (int k = 0; k < sbmd.BandEventMetadata.Count; k++)
                            {
                                BandEventMetadata ibemfv = sbmd.BandEventMetadata[k];
                                var sbem = oldBems.Find(x => x.EventNumber == ibemfv.EventNumber);
                                if (sbem == null)
                                    sbem = new ViewBandEventMetadata();
                                currentBand.BandEventMetadata.Add(sbem);
                                UpdateBasedOnServer(sbem, ibemfv);
                            }
                            break;
                        }
                    }
                    if (!found)
                    {
                        ViewBandMetadata newSbmd = new ViewBandMetadata();
                        UpdateBasedOnServer(newSbmd, sbmd);
                        // Bands first seen during teach mode start hidden; otherwise they are
                        // shown.
                        newSbmd.ShowBand = !calcInfo.TeachBands;
                        bool colorFound = false;
                        var color = colorGetter(settings.CurveId, sbmd.BandNumber, out colorFound);
                        // A new band gets white when the getter has no color for it.
                        if (!colorFound)
                            color = Color.White;
                        LoadStandardNonServerSettings(newSbmd, settings, color);

                        newSbmd.BandEventMetadata = new List<ViewBandEventMetadata>();
                        for (int k = 0; k < sbmd.BandEventMetadata.Count; k++)
                        {
                            BandEventMetadata ibemfv = sbmd.BandEventMetadata[k];
                            ViewBandEventMetadata sbem = new ViewBandEventMetadata();
                            newSbmd.BandEventMetadata.Add(sbem);
                            UpdateBasedOnServer(sbem, ibemfv);
                        }
                        bandsToAdd.Add(newSbmd);
                    }
                }
                // Removals are collected first and applied after the loop, because removing from
                // currentBands inside the foreach would invalidate the enumerator.
                List<ViewBandMetadata> bandsToRemove = new List<ViewBandMetadata>();
                foreach (var bmd in currentBands)
                {
                    if (!serverNumbers.Contains(bmd.BandNumber))
                        bandsToRemove.Add(bmd);
                }
                foreach (var bmd in bandsToRemove)
                {
                    currentBands.Remove(bmd);
                }
                foreach (var bmd in bandsToAdd)
                {
                    currentBands.Add(bmd);
                }
                currentBands.Sort();
            }
        }

        /// <summary>
        /// Copies only the server-defined event fields; other members of the view entry are left
        /// untouched.
        /// </summary>
        protected static void UpdateBasedOnServer(ViewBandEventMetadata sbem, BandEventMetadata ibemfv)
        {
            sbem.EventNumber = ibemfv.EventNumber;
            sbem.Name = ibemfv.Name;
            sbem.ToMonitor = ibemfv.ToMonitor;
            sbem.Type = ibemfv.Type;
            sbem.Limit = ibemfv.Limit;
            sbem.Time = ibemfv.Time;
            sbem.DeadBand = ibemfv.DeadBand;
        }

        /// <summary>
        /// Copies the server's identity and frequency data (Center and Delta become CenterFreq and
        /// DeltaFreq); color and visibility stay local.
        /// </summary>
        protected static void UpdateBasedOnServer(ViewBandMetadata newSbmd, BandMetadata ibmfv)
        {
            newSbmd.Name = ibmfv.Name;
            newSbmd.BandNumber = ibmfv.BandNumber;
            newSbmd.CenterFreq = ibmfv.Center;
            newSbmd.DeltaFreq = ibmfv.Delta;
        }

        /// <summary>
        /// Sets the view-only values of a band that the server does not define; at present this is
        /// just its color.
        /// </summary>
        protected static void LoadStandardNonServerSettings(ViewBandMetadata newSbmd, CurveSettings settings, Color color)
        {
            newSbmd.Color = color;
        }

        /// <summary>
        /// An absent Inspectra element clears inspectraId to an empty string. With loadDataId false
        /// the channel id is cleared rather than read. Color index, style and fill fall back to the
        /// values already in s. The booleans and the difference reference fall back to false and 0,
        /// not to current values. Guid.TryParse sets curveId to Guid.Empty when the id is missing
        /// or cannot be parsed.
        /// </summary>
        protected static void LoadFromXmlCommon(Client.View.IViewHost3 host, CurveSettings s, XmlNode node, bool loadDataId)
        {
            if (node.SelectSingleNode("child::Inspectra") != null && node.SelectSingleNode("child::Inspectra").ChildNodes != null)
            {
                s.inspectraId = node.SelectSingleNode("child::Inspectra").ChildNodes[0].InnerText;
            }
            else
            {
                s.inspectraId = "";
            }
            if (loadDataId)
                s.dataId = qualelia.View.Utility.XmlHelper.LoadElementString(node, "ChannelId", s.dataId);
            else
                s.dataId = "";

            s.colorIndex = qualelia.View.Utility.XmlHelper.LoadElementInt(node, "colorIndex", s.colorIndex);
            s.curveStyle = (CurveStyle)qualelia.View.Utility.XmlHelper.LoadElementInt(node, "style", ((int)s.curveStyle));
            s.fillStyle = (FillStyle)qualelia.View.Utility.XmlHelper.LoadElementInt(node, "fill", ((int)s.fillStyle));
            s.improveVisibilityOfCurvesIfNoFill = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "improveVisibilityOfCurvesIfNoFill", false);
            s.hidden = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "hidden", false);
            Guid.TryParse(qualelia.View.Utility.XmlHelper.LoadElementString(node, "id", ""), out s.curveId);
            s.bandFunctionDifferenceConfig.Enable = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "EnableBandDifference", false);
            s.bandFunctionDifferenceConfig.EnablePercentage = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "EnableBandDifferencePercentage", false);
            s.bandFunctionDifferenceConfig.EnableAbsoluteValues = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "EnableBandDifferenceAbsoluteValues", false);
            s.bandFunctionDifferenceConfig.Reference = (DifferenceReference)qualelia.View.Utility.XmlHelper.LoadElementInt(node, "BandDifferenceReference", 0);
            s.bandFunctionDifferenceConfig.OnlyExceededLimits = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "OnlyExceededLimits", false);
        }

        /// <summary>
        /// Leaves the bands untouched when the host offers no protected-load service or the decoded
        /// string is empty. Otherwise it parses the decoded XML, takes the document's first child
        /// node as the band container, and replaces the whole band list with one entry for each
        /// SpectrumBandMetadata child.
        /// </summary>
        public static void LoadEncryptedBands(Client.View.IViewHost3 host, CurveSettings s, XmlNode node)
        {
            var loader = host.GetService(typeof(Client.View.IProtectedSaveAndLoad)) as Client.View.IProtectedSaveAndLoad;
            if (loader != null)
            {
                string encryptedBandXml = qualelia.View.Utility.XmlHelper.LoadElementString(node, "Bands", string.Empty);
                string decryptedBandXml = loader.LoadProtectedString(encryptedBandXml);
                if (!string.IsNullOrEmpty(decryptedBandXml))
                {
                    var doc = new XmlDocument();
                    doc.LoadXml(decryptedBandXml);
                    XmlNode nodeBands = doc.ChildNodes[0];
                    s.BandMetadata.Clear();
                    XmlNodeList bandNodeList = nodeBands.SelectNodes("child::SpectrumBandMetadata");
                    foreach (XmlNode sbmdNode in bandNodeList)
                    {
                        ViewBandMetadata band = new ViewBandMetadata();
                        ViewBandMetadata.LoadFromXml(band, sbmdNode);
                        s.BandMetadata.Add(band);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the shared settings onto s. Bands and the difference config are cloned, but
        /// bandCurveFunction is copied as a reference, so both objects share it. curveId and
        /// SensorUnit are not copied, so the target keeps its own identity and unit.
        /// </summary>
        public void CloneCommon(CurveSettings s)
        {
            s.dataId = dataId;
            s.inspectraId = inspectraId;
            s.colorIndex = colorIndex;
            s.curveStyle = curveStyle;
            s.fillStyle = fillStyle;
            s.improveVisibilityOfCurvesIfNoFill = improveVisibilityOfCurvesIfNoFill;
            s.hidden = hidden;
            s.BandMetadata.Clear();

            foreach (ViewBandMetadata sbmd in bandMetadata)
            {
                s.BandMetadata.Add(sbmd.Clone());
            }
            s.bandCurveFunction = bandCurveFunction;
            s.bandFunctionDifferenceConfig = bandFunctionDifferenceConfig.Clone();
        }
        public abstract CurveSettings Clone();

        /// <summary>
        /// Subclasses override this to copy their own fields as well as the common ones.
        /// </summary>
        public virtual void CopyTo(CurveSettings s)
        {
            CloneCommon(s);
        }

        /// <summary>
        /// Builds a new curve's defaults from the main profile of s.Mode: Lines style, no fill and
        /// RMS unit when keys are absent, and no Inspectra id. s.SensorUnit must already be
        /// non-null, because its EnumValue is assigned directly.
        /// </summary>
        protected static void LoadFromRegistryCommon(CurveSettings s, int colorIndex, string dataId, bool hidden,  Guid id)
        {
            qualelia.View.Utility.Profiler prof = ViewPlugin.GetMainProfile(s.Mode);
            s.InspectraId = "";
            s.hidden = hidden;
            s.ColorIndex = colorIndex;
            s.dataId = dataId;
            s.curveStyle = ((CurveStyle)(prof.ReadProfileInt(section, "style", ((int)CurveStyle.Lines))));
            s.fillStyle = ((FillStyle)(prof.ReadProfileInt(section, "fill", ((int)FillStyle.None))));
            s.improveVisibilityOfCurvesIfNoFill = prof.ReadProfileBool(section, "improveVisibilityOfCurvesIfNoFill", false);
            s.SensorUnit.EnumValue = ((InspectraUnit)(prof.ReadProfileInt(section, "sensorUnit", ((int)InspectraUnit.RMS))));
            s.bandFunctionDifferenceConfig.Enable = prof.ReadProfileBool(section, "EnableBandDifference", false);
            s.bandFunctionDifferenceConfig.EnablePercentage = prof.ReadProfileBool(section, "EnableBandDifferencePercentage", false);
            s.bandFunctionDifferenceConfig.EnableAbsoluteValues = prof.ReadProfileBool(section, "EnableBandDifferenceAbsoluteValues", false);
            s.bandFunctionDifferenceConfig.Reference = (DifferenceReference)prof.ReadProfileInt(section, "BandDifferenceReference", 0);
            s.bandFunctionDifferenceConfig.OnlyExceededLimits = prof.ReadProfileBool(section, "OnlyExceededLimits", false);
        }

        /// <summary>
        /// Stores only the style-type settings that LoadFromRegistryCommon reads back as defaults;
        /// ids, color index and the hidden flag are not persisted here.
        /// </summary>
        public virtual void SaveToRegistry()
        {
            Profiler.WriteProfileInt(section, "style", ((int)curveStyle));
            Profiler.WriteProfileInt(section, "fill", ((int)fillStyle));
            Profiler.WriteProfileBool(section, "improveVisibilityOfCurvesIfNoFill", improveVisibilityOfCurvesIfNoFill);
            Profiler.WriteProfileInt(section, "sensorUnit", ((int)SensorUnit.EnumValue));
            Profiler.WriteProfileBool(section, "EnableBandDifference", bandFunctionDifferenceConfig.Enable);
            Profiler.WriteProfileBool(section, "EnableBandDifferencePercentage", bandFunctionDifferenceConfig.EnablePercentage);
            Profiler.WriteProfileBool(section, "EnableBandDifferenceAbsoluteValues", bandFunctionDifferenceConfig.EnableAbsoluteValues);
            Profiler.WriteProfileInt(section, "BandDifferenceReference", ((int)bandFunctionDifferenceConfig.Reference));
            Profiler.WriteProfileBool(section, "OnlyExceededLimits", bandFunctionDifferenceConfig.OnlyExceededLimits);
        }

        public string GetSignalText(Client.Data.IChannelIdParser idParser)
        {
            return GetSignalText(idParser, this);
        }

        /// <summary>
        /// The result always starts with a space. Without an Inspectra id it is " data"; with one
        /// it is " (inspectra) data", for example " (X) Y". The data part is left out when the data
        /// id is a special signal id.
        /// </summary>
        public static string GetSignalText(Client.Data.IChannelIdParser idParser, CurveSettings settings)
        {
            string temp = "";
            if (string.IsNullOrEmpty(settings.InspectraId))
            {
                temp = " " + idParser.GetDisplayName(settings.DataId);
            }
            else
            {
                temp = " (" + idParser.GetDisplayName(settings.InspectraId) + ")";
                if (!cytaRio.Shared.SpecialSignalValues.IsSpecialSignalId(settings.DataId))
                {
                    temp += " " + idParser.GetDisplayName(settings.DataId);
                }
            }
            return temp;
        }

        public abstract string GetDescription(Client.Data.IChannelIdParser idParser, bool? bandSpectrum = null);
    }
}
