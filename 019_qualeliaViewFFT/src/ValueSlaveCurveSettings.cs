/*
 * Adds the band function to the slave curve settings and carries it through cloning and XML, where
 * it is stored as the enum's integer value.
 */
using System;
using System.Xml;
using cytaRio.Shared.Inspectra;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Settings of a slave curve showing values of a spectrum (FFT or cycle); adds the band function
    /// the curve displays.
    /// </summary>
    public abstract class ValueSlaveCurveSettings : SlaveCurveSettings
    {
        public InspectraAnalogSignalFunction BandFunction { get; set; }

        protected ValueSlaveCurveSettings(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// Declared abstract again so that each concrete settings class must supply its own Clone;
        /// CloneHelp copies the shared part into the new instance.
        /// </summary>
        public abstract override SlaveCurveSettings Clone();

        protected void CloneHelp(ValueSlaveCurveSettings s)
        {
            base.CloneHelp(s);
            s.BandFunction = BandFunction;
        }

        public static ValueSlaveCurveSettings LoadFromXml(ValueSlaveCurveSettings s, XmlNode node)
        {
            SlaveCurveSettings.LoadFromXml(s, node);
            // A missing element keeps the current function. The stored integer is cast straight
            // back to the enum.
            s.BandFunction = (InspectraAnalogSignalFunction)XmlHelper.LoadElementInt(node, "bandFunction", (int)s.BandFunction);
            return s;
        }

        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            base.SaveToXml(xmlOut);
            // Written as an integer, matching how LoadFromXml reads it.
            XmlHelper.AddElement(xmlOut, "bandFunction", (int)BandFunction);
        }
    }
}
