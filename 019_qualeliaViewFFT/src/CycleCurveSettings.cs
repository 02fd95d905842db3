/*
 * Keeps the per-curve settings for the cycle view mode of the FFT view: the band curve function,
 * the cycle calculation properties and the band metadata inherited from CurveSettings. The
 * settings can be copied, described as text, and saved to and loaded from three sources: view XML,
 * the registry profile and the server's calculation information. XML saving and loading branch on
 * whether the host offers an IProtectedSaveAndLoad service, and both sides must take the same
 * branch for the written elements to be found again. The server loaders chain from an XmlNode or
 * an inspectra id down to one overload that validates the calculation, fills every field and then
 * syncs bands.
 */
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace qualelia.View.FFT
{
    public class CycleCurveSettings : CurveSettings
    {
        /// <summary>
        /// Fallback band function used by the constructor and whenever XML or the registry has no
        /// stored value.
        /// </summary>
        public static InspectraAnalogSignalFunction BandFunctionCycleDefault = InspectraAnalogSignalFunction.CycleMaximum;

        /// <summary>
        /// Created empty by the constructor and later replaced wholesale by the loaders, so callers
        /// should re-read Properties after any load rather than holding an old reference.
        /// </summary>
        private InspectraCycleCalculationProperties properties;
        public InspectraCycleCalculationProperties Properties => properties;
        public CycleCurveSettings(Guid id) : base(FFTView.ViewMode.Cycle, id)
        {
            properties = new InspectraCycleCalculationProperties();
            bandCurveFunction = BandFunctionCycleDefault;
        }

        public override EnumOrString<InspectraUnit> SensorUnit
        {
            get => this.properties.SensorUnit;
            set => this.properties.SensorUnit = value;
        }

        /// <summary>
        /// Starts at -1 and is only changed through the TbData setter in this class.
        /// </summary>
        private int tbData = -1;
        public override int TbData { get => tbData; set => tbData=value; }

        /// <summary>
        /// The curve's value count follows the calculation properties, so replacing properties
        /// changes ValueLength.
        /// </summary>
        public override int ValueLength => properties.RealNrSamplesPerCycle;
        /// <summary>
        /// Keeps the same curveId rather than generating a new one, so the clone identifies the
        /// same curve.
        /// </summary>
        public override CurveSettings Clone()
        {
            CycleCurveSettings cs = new CycleCurveSettings(curveId);
            CopyTo(cs);
            return cs;
        }

        /// <summary>
        /// Runs the base copy first, then gives the target its own clone of the properties, so
        /// later edits to one object's properties do not reach the other; a target of another
        /// CurveSettings type gets only the base copy.
        /// </summary>
        public override void CopyTo(CurveSettings s)
        {
            base.CopyTo(s);
            if (s is CycleCurveSettings cs)
            {
                cs.properties = this.properties.Clone() as InspectraCycleCalculationProperties;
            }
        }

        /// <summary>
        /// Builds a prefix from bandSpectrum and appends the signal text: null gives no prefix,
        /// false gives "{orig}", and true gives a band token such as "{band:rms}" for CycleRMS, so
        /// the result is for example "{band:rms}" followed by GetSignalText's output.
        /// </summary>
        public override string GetDescription(IChannelIdParser idParser, bool? bandSpectrum = null)
        {
            string str;
            if (!bandSpectrum.HasValue)
                str = "";
            else if (bandSpectrum.Value)
            {
                switch (bandCurveFunction)
                {
                    case InspectraAnalogSignalFunction.CycleMinimum:
                        str = "{band:min}";
                        break;
                    case InspectraAnalogSignalFunction.CycleMaximum:
                        str = "{band:max}";
                        break;
                    case InspectraAnalogSignalFunction.CycleAverage:
                        str = "{band:avg}";
                        break;
                    case InspectraAnalogSignalFunction.CycleMinimumPosition:
                        str = "{band:min-pos}";
                        break;
                    case InspectraAnalogSignalFunction.CycleMaximumPosition:
                        str = "{band:max-pos}";
                        break;
                    case InspectraAnalogSignalFunction.CycleRMS:
                        str = "{band:rms}";
                        break;
                    case InspectraAnalogSignalFunction.CycleStandardDeviation:
                        str = "{band:std}";
                        break;
                    case InspectraAnalogSignalFunction.CycleMinMaxRange:
                        str = "{band:rng}";
                        break;
                    case InspectraAnalogSignalFunction.CycleChange:
                        str = "{band:chg}";
                        break;
                    // Functions without a short token fall back to the enum's ToString, which is
                    // the member name or, for a value with no defined name, its digits.
                    default:
                        str = "{band:" + bandCurveFunction.ToString() + "}";
                        break;
                }
            }
            else
            {
                str = "{orig}";
            }
            str += GetSignalText(idParser, this);

            return str;
        }

        /// <summary>
        /// The base elements are written first and BandCurveFunction is always written as an int;
        /// properties and bands follow only when properties is not null.
        /// </summary>
        protected override void SaveToXmlInternal(XmlTextWriter xmlOut, IViewHost3 viewHost3)
        {
            base.SaveToXmlInternal(xmlOut, viewHost3);
            XmlHelper.AddElement(xmlOut, "BandCurveFunction", (int)this.bandCurveFunction);

            if (properties != null)
            {
                // The presence of this service decides the format: protected strings in Profile
                // and Bands elements, or plain XML text in a CycleProfile element.
                IProtectedSaveAndLoad protector = viewHost3.GetService(typeof(IProtectedSaveAndLoad)) as IProtectedSaveAndLoad;

                if (protector != null)
                {
                    string encryptedProperties = protector.GetProtectedCycleCalculationProperties(properties);
                    XmlHelper.AddElement(xmlOut, "Profile", encryptedProperties);

                    // Bands are serialized into a separate indented XML string under a single
                    // Bands root so the whole block can be protected as one string.
                    StringWriter stringWriter = new StringWriter();
                    XmlTextWriter writer = new XmlTextWriter(stringWriter);
                    writer.Formatting = Formatting.Indented;

                    writer.WriteStartElement("Bands");

                    foreach (var b in bandMetadata)
                        b.SaveToXml(writer);

                    writer.WriteEndElement();
                    // The writer must be closed before reading stringWriter, otherwise the end
                    // element may not be flushed into the string.
                    writer.Close();

                    string strWithBands = stringWriter.ToString();
                    string encryptedBands = protector.GetProtectedString(strWithBands);
                    XmlHelper.AddElement(xmlOut, "Profile", encryptedProperties);
                    XmlHelper.AddElement(xmlOut, "Bands", encryptedBands);
                }
                else
                {
                    // Without protection only the properties are stored; band metadata is not
                    // written in this branch, and the matching load clears it.
                    var document = new XmlDocument();
                    var profileNode = properties.SaveToXml(document, false);
                    // The profile node is wrapped in a root element whose outer XML is written
                    // with WriteString, so it is stored as escaped text and has to be re-parsed
                    // with LoadXml on load.
                    var root = document.CreateElement("root");
                    root.AppendChild(profileNode);
                    string m_Settings = root.OuterXml;
                    xmlOut.WriteStartElement("CycleProfile");
                    xmlOut.WriteString(m_Settings);
                    xmlOut.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Loads into this instance, keeping its object identity.
        /// </summary>
        public override void LoadFromXmlNonStatic(IViewHost3 host, XmlNode node, bool loadDataId)
            => LoadFromXml(host, this, node, loadDataId);

        /// <summary>
        /// Creates a fresh instance with a new Guid and fills it from the node.
        /// </summary>
        public static CurveSettings LoadFromXml(IViewHost3 host, XmlNode node, bool loadDataId)
        {
            var cs = new CycleCurveSettings(Guid.NewGuid());
            LoadFromXml(host, cs, node, loadDataId);

            return cs;
        }

        /// <summary>
        /// Reads the common fields and BandCurveFunction, then properties and bands using the same
        /// protected or plain branch as SaveToXmlInternal; returns the same instance it was given.
        /// </summary>
        public static CycleCurveSettings LoadFromXml(IViewHost3 host, CycleCurveSettings s, XmlNode node, bool loadDataId)
        {
            LoadFromXmlCommon(host, s, node, loadDataId);
            s.bandCurveFunction = (InspectraAnalogSignalFunction)XmlHelper.LoadElementInt(node, "BandCurveFunction", (int)BandFunctionCycleDefault);

            IProtectedSaveAndLoad protector = host.GetService(typeof(IProtectedSaveAndLoad)) as IProtectedSaveAndLoad;
            if (protector != null)
            {
                string protectedProfileSettings = XmlHelper.LoadElementString(node, "Profile", string.Empty);
                if (!string.IsNullOrEmpty(protectedProfileSettings))
                {
                    // If the Profile element is missing, empty or does not decode to cycle
                    // calculation properties, the instance keeps the properties it already had.
                    var properties = protector.LoadProtectedCycleCalculationProperties(protectedProfileSettings) as InspectraCycleCalculationProperties;
                    if (properties != null)
                        s.properties = properties;
                }

                LoadEncryptedBands(host, s, node);
            }
            else
            {
                // An empty or missing CycleProfile leaves properties and bandMetadata untouched;
                // only a parsed profile replaces properties and clears the bands.
                string profileSettings = XmlHelper.LoadElementString(node, "CycleProfile", string.Empty);
                if (!string.IsNullOrEmpty(profileSettings))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(profileSettings);
                    var nodes = doc.ChildNodes;
                    if (nodes.Count > 0)
                    {
                        // The first child of the parsed document is the root element written by
                        // SaveToXmlInternal, and it is handed as a whole to LoadFromXml of the
                        // properties.
                        var root = nodes[0];
                        var properties = new InspectraCycleCalculationProperties();
                        properties.LoadFromXml(root);
                        s.properties = properties;
                        s.bandMetadata.Clear();
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Each registry read falls back to the value just created by the constructor, so a missing
        /// key keeps the default; the key names must stay identical to those in SaveToRegistry.
        /// </summary>
        public static CycleCurveSettings LoadFromRegistry(int colorIndex, string dataId, bool hidden, Guid id)
        {
            var s = new CycleCurveSettings(id);
            LoadFromRegistryCommon(s, colorIndex, dataId, hidden, id);

            Profiler p = ViewPlugin.GetMainProfile(FFTView.ViewMode.Cycle);
            s.bandCurveFunction = (InspectraAnalogSignalFunction)p.ReadProfileInt(CurveSettings.section, "BandCurveFunction", (int)BandFunctionCycleDefault);
            s.properties.AveragingType = (InspectraAveragingType)p.ReadProfileInt(CurveSettings.section, "AveragingType", (int)s.properties.AveragingType);
            s.properties.NrCyclesPerCalculation = p.ReadProfileInt(CurveSettings.section, "NrCyclesPerCalculation", s.properties.NrCyclesPerCalculation);
            s.properties.NrSamplesPerSubCycle = p.ReadProfileInt(CurveSettings.section, "NrSamplesPerSubCycle", s.properties.NrSamplesPerSubCycle);
            s.properties.NrSubCycles = p.ReadProfileInt(CurveSettings.section, "NrSubCycles", s.properties.NrSubCycles);
            s.properties.TriggerMode = (InspectraTriggerMode)p.ReadProfileInt(CurveSettings.section, "TriggerMode", (int)s.properties.TriggerMode);
            s.properties.UseSubCycles = p.ReadProfileBool(CurveSettings.section, "UseSubCycles", s.properties.UseSubCycles);
            return s;
        }

        /// <summary>
        /// Reads only the band function, giving the same result as the BandCurveFunction step of
        /// LoadFromRegistry.
        /// </summary>
        public static InspectraAnalogSignalFunction LoadBandCurveFunctionFromRegistry()
        {
            Profiler p = ViewPlugin.GetMainProfile(FFTView.ViewMode.Cycle);
            var bandCurveFunction = (InspectraAnalogSignalFunction)p.ReadProfileInt(CurveSettings.section, "BandCurveFunction", (int)BandFunctionCycleDefault);
            return bandCurveFunction;
        }

        /// <summary>
        /// Writes the band function and six property values under the same section and key names
        /// that LoadFromRegistry reads.
        /// </summary>
        public override void SaveToRegistry()
        {
            base.SaveToRegistry();
            Profiler.WriteProfileInt(CurveSettings.section, "BandCurveFunction", (int)bandCurveFunction);
            Profiler.WriteProfileInt(CurveSettings.section, "AveragingType", (int)properties.AveragingType);
            Profiler.WriteProfileInt(CurveSettings.section, "NrCyclesPerCalculation", properties.NrCyclesPerCalculation);
            Profiler.WriteProfileInt(CurveSettings.section, "NrSamplesPerSubCycle", properties.NrSamplesPerSubCycle);
            Profiler.WriteProfileInt(CurveSettings.section, "NrSubCycles", properties.NrSubCycles);
            Profiler.WriteProfileInt(CurveSettings.section, "TriggerMode", (int)properties.TriggerMode);
            Profiler.WriteProfileBool(CurveSettings.section, "UseSubCycles", properties.UseSubCycles);
        }

        /// <summary>
        /// Sets band metadata and the difference config before delegating, because the delegate
        /// reads BandFunctionDifferenceConfig.Enable; dc therefore must not be null. Returns null
        /// when the server check fails.
        /// </summary>
        public static CycleCurveSettings LoadFromServer(IViewHost3 host, GetColorOfBand colorGetter, string dataId, string inspectraId, InspectraAnalogSignalFunction bandCurveFunction, int colorIndex, CurveStyle curveStyle, FillStyle fillStyle, bool improveVisibilityOfCurvesIfNoFill, bool hidden, Guid id, List<ViewBandMetadata> l, DifferenceConfig dc)
        {

            CycleCurveSettings s = new CycleCurveSettings(id);
            s.bandMetadata = l;
            s.BandFunctionDifferenceConfig = dc;
            if (LoadFromServer(s, host, colorGetter, dataId, inspectraId, bandCurveFunction, colorIndex, curveStyle, fillStyle, improveVisibilityOfCurvesIfNoFill, hidden, id))
            {
                return s;
            }
            return null;
        }

        /// <summary>
        /// Central server loader: returns false without setting the remaining fields when the
        /// inspectra id does not resolve to cycle calculation information or its input channel
        /// differs from dataId.
        /// </summary>
        public static bool LoadFromServer(CycleCurveSettings s, IViewHost3 host, GetColorOfBand colorGetter, string dataId, string inspectraId, InspectraAnalogSignalFunction bandCurveFunction, int colorIndex, CurveStyle curveStyle, FillStyle fillStyle, bool improveVisibilityOfCurvesIfNoFill, bool hidden, Guid id)
        {
            var calcInfo = (host.GetService(typeof(IInspectraInfoProvider)) as IInspectraInfoProvider).GetInspectraInfo(inspectraId);
            if (calcInfo is not CycleCalculationInformation cycleCalcInfo || !cycleCalcInfo.InputChannel.Equals(dataId))
                return false;
            s.properties = cycleCalcInfo.CalculationProperties;

            // When the function is 10000 or band difference is enabled, teach properties replace
            // the given function with the monitored one; if the result is still 10000, the
            // registry value is used. For example, 10000 with properties that are not
            // ITeachProperties ends as the registry's BandCurveFunction.
            if ((int)bandCurveFunction == 10000 || s.BandFunctionDifferenceConfig.Enable)
            {
                if (cycleCalcInfo.CalculationProperties is ITeachProperties tp)
                    bandCurveFunction = MonitoringModeToAnalogFunction.GetMonitoredAnalogFunction(tp.MonitoringMode, cycleCalcInfo.ProfileType);
                if ((int)bandCurveFunction == 10000)
                    bandCurveFunction = LoadBandCurveFunctionFromRegistry();
            }

            s.dataId = dataId;
            s.inspectraId = inspectraId;
            s.bandCurveFunction = bandCurveFunction;
            s.colorIndex = colorIndex;
            s.curveStyle = curveStyle;
            s.fillStyle = fillStyle;
            s.improveVisibilityOfCurvesIfNoFill = improveVisibilityOfCurvesIfNoFill;
            s.hidden = hidden;
            s.curveId = id;
            // Band syncing runs last, after all fields including the final band function are set
            // on s.
            SyncBandsWithServer(s, colorGetter, cycleCalcInfo);
            return true;
        }


        /// <summary>
        /// Reads everything from the node except band metadata, which starts as an empty list and
        /// is filled by LoadEncryptedBands only after the server load succeeds.
        /// </summary>
        public static CycleCurveSettings LoadFromServer(IViewHost3 host, GetColorOfBand colorGetter, XmlNode node)
        {
            string inspectraId = null;
            // The inspectra id is the inner text of the first child of the Inspectra element; if
            // that element is absent the id stays null, and the chained loaders then return null.
            if (node.SelectSingleNode("child::Inspectra") != null && node.SelectSingleNode("child::Inspectra").ChildNodes != null)
                inspectraId = node.SelectSingleNode("child::Inspectra").ChildNodes[0].InnerText;
            var f = (InspectraAnalogSignalFunction)XmlHelper.LoadElementInt(node, "BandCurveFunction", (int)BandFunctionCycleDefault);
            int colorIndex = XmlHelper.LoadElementInt(node, "colorIndex");
            var curveStyle = (CurveStyle)XmlHelper.LoadElementInt(node, "style");
            var fillStyle = (FillStyle)XmlHelper.LoadElementInt(node, "fill");
            bool improveVisibilityOfCurvesIfNoFill = XmlHelper.LoadElementBool(node, "improveVisibilityOfCurvesIfNoFill", false);
            var diffConfig = new DifferenceConfig();
            diffConfig.Enable = XmlHelper.LoadElementBool(node, "EnableBandDifference", false);
            diffConfig.EnablePercentage = XmlHelper.LoadElementBool(node, "EnableBandDifferencePercentage", false);
            diffConfig.EnableAbsoluteValues = XmlHelper.LoadElementBool(node, "EnableBandDifferenceAbsoluteValues", false);
            diffConfig.Reference = (DifferenceReference)XmlHelper.LoadElementInt(node, "BandDifferenceReference", 0);
            diffConfig.OnlyExceededLimits = XmlHelper.LoadElementBool(node, "OnlyExceededLimits", false);
            bool hidden = XmlHelper.LoadElementBool(node, "hidden", false);
            // An id that does not parse leaves id as Guid.Empty.
            Guid.TryParse(XmlHelper.LoadElementString(node, "id", ""), out Guid id);

            var cs = LoadFromServer(host, colorGetter, inspectraId, f, colorIndex, curveStyle, fillStyle, improveVisibilityOfCurvesIfNoFill, hidden, id, new List<ViewBandMetadata>(), diffConfig);
            if (cs != null)
                LoadEncryptedBands(host, cs, node);

            return cs;
        }

        /// <summary>
        /// Clones dc so the settings do not share the caller's difference config, and fails with
        /// null when the inspectra id does not resolve.
        /// </summary>
        public static CycleCurveSettings LoadFromServer(IViewHost3 host, GetColorOfBand colorGetter, string inspectraId, InspectraAnalogSignalFunction bandCurveFunction, int colorIndex, CurveStyle curveStyle, FillStyle fillStyle, bool improveVisibilityOfCurvesIfNoFill, bool hidden, Guid id, List<ViewBandMetadata> l, DifferenceConfig dc)
        {

            CycleCurveSettings s = new CycleCurveSettings(id);
            s.bandMetadata = l;
            s.bandFunctionDifferenceConfig = dc.Clone();
            if (!LoadFromServer(s, host, colorGetter, inspectraId, bandCurveFunction, colorIndex, curveStyle, fillStyle, improveVisibilityOfCurvesIfNoFill, hidden, id))
                return null;

            return s;
        }

        /// <summary>
        /// Takes dataId from the calculation's input channel instead of from the caller, so the
        /// equality check in the delegated overload is met; returns false when the service, a cycle
        /// calculation, the inspectra id or the input channel is missing.
        /// </summary>
        public static bool LoadFromServer(CycleCurveSettings cs, IViewHost3 host, GetColorOfBand colorGetter, string inspectraId, InspectraAnalogSignalFunction bandCurveFunction,  int colorIndex, CurveStyle curveStyle, FillStyle fillStyle, bool improveVisibilityOfCurvesIfNoFill, bool hidden, Guid id)
        {
            var inspectra = host.GetService(typeof(IInspectraInfoProvider)) as IInspectraInfoProvider;
            if (inspectra == null)
                return false;
            var calcInfo = inspectra.GetInspectraInfo(inspectraId);
            if (calcInfo is not CycleCalculationInformation cycleCalcInfo)
                return false;
            string dataId = cycleCalcInfo.InputChannel;
            if (string.IsNullOrEmpty(inspectraId) || string.IsNullOrEmpty(dataId))
                return false;

            return LoadFromServer(cs, host, colorGetter, dataId, inspectraId, bandCurveFunction, colorIndex, curveStyle, fillStyle, improveVisibilityOfCurvesIfNoFill, hidden, id);
        }
    }
}
