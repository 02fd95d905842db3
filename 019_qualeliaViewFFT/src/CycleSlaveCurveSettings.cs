/*
 * Holds the settings of a slave curve that follows a main cycle curve, and adds a set of cycle
 * calculation properties to the value-slave settings. An instance comes from the constructor with
 * default properties, from XML, from Clone, or from the two factory methods. The factory methods
 * copy ids, colour, bases, band config and a clone of the main curve's calculation properties.
 * SaveToXml writes the base fields and then appends the calculation properties element.
 * LoadFromXml reads both back from the same node in that order. The properties are cloned at every
 * copy, so no two settings objects share one properties object.
 */
using System;
using System.Xml;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    public class CycleSlaveCurveSettings : ValueSlaveCurveSettings
    {
        #region Properties

        /// <summary>
        /// Default-constructed in the constructor; Clone and both factory methods replace it with a
        /// clone, never with a shared reference.
        /// </summary>
        protected InspectraCycleCalculationProperties calculationProperties;

        public InspectraCycleCalculationProperties CalculationProperties
        {
            get
            {
                return this.calculationProperties;
            }
            set
            {
                this.calculationProperties = value;
            }
        }

        #endregion

        #region Constructor

        public CycleSlaveCurveSettings(Guid id)
            : base(id)
        {
            calculationProperties = new InspectraCycleCalculationProperties();
        }
        #endregion

        #region Functions

        public override double GetRealMaxBaseWithoutBandSpectrum()
        {
            // The explicit cast throws InvalidCastException if the stored properties are not
            // CycleCalculationProperties; the real sample count per cycle serves as the maximum
            // base.
            return ((CycleCalculationProperties)CalculationProperties).RealNrSamplesPerCycle;
        }

        public static CycleSlaveCurveSettings LoadFromXml(XmlNode node)
        {
            // Guid.Empty is used only as the starting id before the stored fields are read from
            // the node.
            CycleSlaveCurveSettings s = new CycleSlaveCurveSettings(Guid.Empty);
            qualelia.View.FFT.CycleSlaveCurveSettings.LoadFromXml(s, node);
            return s;
        }


        protected static CycleSlaveCurveSettings LoadFromXml(CycleSlaveCurveSettings s, XmlNode node)
        {
            // Base fields must be read first and the calculation properties second, which mirrors
            // the write order in SaveToXml.
            ValueSlaveCurveSettings.LoadFromXml(s, node);

            s.CalculationProperties.LoadFromXml(node);

            return s;
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            base.SaveToXml(xmlOut);

            // The temporary document only serves as the factory for the element; its OuterXml is
            // written raw, so it lands right after the base content.
            XmlDocument doc = new XmlDocument();
            XmlElement calcPropsElement = this.calculationProperties.SaveToXml(doc, false);

            xmlOut.WriteRaw(calcPropsElement.OuterXml);
        }

        public override SlaveCurveSettings Clone()
        {
            CycleSlaveCurveSettings s = new CycleSlaveCurveSettings(curveId);

            CloneHelp(s);

            // The clone keeps the copy independent of this instance; the "as" cast yields null if
            // the cloned object is not InspectraCycleCalculationProperties.
            s.calculationProperties = ((CycleCalculationProperties)this.calculationProperties).Clone() as InspectraCycleCalculationProperties;

            return s;
        }

        /// <summary>
        /// Builds a new slave settings object from a main cycle curve; the view and spectrumManager
        /// parameters are not read here.
        /// </summary>
        public static CycleSlaveCurveSettings GetCycleSlaveCurveSettings(CycleCurveSettings curveSettings, FFTView view, SpectrumManager spectrumManager, double deltaBase, double maxBase, bool bPortHiddenParameter)
        {
            CycleSlaveCurveSettings s = new CycleSlaveCurveSettings(curveSettings.CurveId);

            #region AdvanceId
            // AdvanceId is always cleared instead of being copied from the main curve.
            s.AdvanceId = "";
            #endregion

            #region ColorIndex
            s.ColorIndex = curveSettings.ColorIndex;
            #endregion

            #region DataId
            s.DataId = curveSettings.DataId;
            #endregion

            #region InspectraId
            s.InspectraId = curveSettings.InspectraId;
            #endregion

            #region curveId
            s.CurveId = curveSettings.CurveId;
            #endregion

            #region DeltaBase
            s.DeltaBase = deltaBase;
            #endregion

            #region MaxBase
            s.MaxBase = maxBase;
            #endregion

            #region BandFunctionDifferenceConfig
            s.BandFunctionDifferenceConfig = curveSettings.BandFunctionDifferenceConfig.Clone();
            #endregion

            #region Calculation Properties
            // The main curve's properties are cloned, so later edits to either curve do not leak
            // into the other.
            s.CalculationProperties = ((CycleCalculationProperties)curveSettings.Properties).Clone() as InspectraCycleCalculationProperties;
            #endregion

            #region Hidden
            // Copies the main curve's hidden flag.
            if (bPortHiddenParameter) s.Hidden = curveSettings.Hidden;
            #endregion

            return s;
        }

        /// <summary>
        /// Applies the same copy as the overload above, but onto an existing instance, and returns
        /// that instance; calculation properties and band config are replaced, not merged.
        /// </summary>
        public static CycleSlaveCurveSettings GetCycleSlaveCurveSettings(CycleCurveSettings curveSettings, CycleSlaveCurveSettings slcs, FFTView view, SpectrumManager spectrumManager, double deltaBase, double maxBase, bool bPortHiddenParameter)
        {

            slcs.curveId = curveSettings.CurveId;

            #region AdvanceId
            slcs.AdvanceId = String.Empty;
            #endregion

            #region ColorIndex
            slcs.ColorIndex = curveSettings.ColorIndex;
            #endregion

            #region DataId
            slcs.DataId = curveSettings.DataId;
            #endregion

            #region InspectraId
            slcs.InspectraId = curveSettings.InspectraId;
            #endregion

            #region curveId
            slcs.CurveId = curveSettings.CurveId;
            #endregion

            #region DeltaBase
            slcs.DeltaBase = deltaBase;
            #endregion

            #region MaxBase
            slcs.MaxBase = maxBase;
            #endregion

            #region Calculation Properties
            slcs.CalculationProperties = ((CycleCalculationProperties)curveSettings.Properties).Clone() as InspectraCycleCalculationProperties;
            #endregion

            #region BandFunctionDifferenceConfig
            slcs.BandFunctionDifferenceConfig = curveSettings.BandFunctionDifferenceConfig.Clone();
            #endregion

            #region Hidden
            if (bPortHiddenParameter) slcs.Hidden = curveSettings.Hidden;
            #endregion

            return slcs;
        }

        public static CycleSlaveCurveSettings LoadFromRegistry()
        {
            // Reads nothing; it returns a default instance with an empty id and default
            // calculation properties.
            CycleSlaveCurveSettings s = new CycleSlaveCurveSettings(Guid.Empty);

            return s;
        }
        #endregion
    }
}
