/*
 * Holds the settings of two zone kinds and the band-aware dynamic value that one of them can use,
 * and reads and writes them as XML. InspectraDynValueSettings adds a band number and a feature to
 * a dynamic value. VerticalZoneSettings pairs one dynamic value with a color. DeltaZoneSettings
 * keeps a center value, a delta value, a band, a curve, descriptions and an enabled flag. When a
 * delta zone loads a band number of zero or more, it first swaps both values for
 * InspectraDynValueSettings so the loads that follow also read band and feature; ids are never
 * written to XML and loading resets them to -1.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility;
using qualelia.Client.Data;
using qualelia.Client.View;
using System.Drawing;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Dynamic value that also carries a band number and a feature, read and written only through
    /// XML.
    /// </summary>
    public class InspectraDynValueSettings : DynValueSettings
    {

        /// <summary>
        /// DeltaZone passes this band to the band value read for band zones; SetStatic and a
        /// missing XML element leave -1.
        /// </summary>
        public int BandNumber;
        public InspectraDynValueFeature Feature;

        /// <summary>
        /// Calls the base constructor with 0 and starts with no feature; BandNumber keeps the int
        /// default of 0 until SetStatic or LoadFromXml sets it.
        /// </summary>
        public InspectraDynValueSettings() : base(0)
        {
            Feature = InspectraDynValueFeature.None;
        }

        /// <summary>
        /// Turns the value into a constant: the channel is cleared, the value becomes the default,
        /// and band and feature are dropped so nothing ties it to a channel or band any more.
        /// </summary>
        public override void SetStatic(double value)
        {
            ChannelId = "";
            DefaultValue = value;
            BandNumber = -1;
            Feature = InspectraDynValueFeature.None;
        }

        /// <summary>
        /// Only XML persistence is supported; both registry methods throw NotSupportedException.
        /// </summary>
        public override void LoadFromRegistry(qualelia.View.Utility.Profiler p, string section)
        {
            throw new NotSupportedException();
        }

        public override void SaveToRegistry(qualelia.View.Utility.Profiler p, string section)
        {
            throw new NotSupportedException();
        }

        public override void LoadFromXml(System.Xml.XmlNode node)
        {
            // The base reads the node as given. Band and feature then come from its DynamicValue
            // child, the element SaveToXml writes, and stay unchanged when that child is missing.
            base.LoadFromXml(node);
            node = node["DynamicValue"];
            if (node != null)
            {
                // A missing BandNumber gives -1 and a missing Feature gives 0, which is cast
                // straight to the enum.
                BandNumber = XmlHelper.LoadElementInt(node, "BandNumber", -1);
                Feature = (InspectraDynValueFeature)XmlHelper.LoadElementInt(node, "Feature", 0);
            }
        }

        public override void SaveToXml(XmlWriter xmlOut)
        {
            // All four values go inside one DynamicValue element, the element LoadFromXml reads
            // back; the feature is stored as its integer value.
            xmlOut.WriteStartElement("DynamicValue");
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "ChannelId", ChannelId);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "DefaultValue", DefaultValue);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "BandNumber", BandNumber);
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "Feature", (int)Feature);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Builds a new instance of this type so the copy keeps the Inspectra type, which DeltaZone
        /// tests with is to choose how it gets values.
        /// </summary>
        public override DynValueSettings Clone()
        {
            var clone = new InspectraDynValueSettings();
            clone.ChannelId = ChannelId;
            clone.BandNumber = BandNumber;
            clone.Feature = Feature;
            clone.DefaultValue = DefaultValue;
            return clone;
        }

        /// <summary>
        /// The type is checked first, so a plain DynValueSettings is never equal even when the base
        /// fields match; then come the base comparison, the band and the feature.
        /// </summary>
        public override bool EqualsNotOverride(object other)
        {
            InspectraDynValueSettings otherIdvs = other as InspectraDynValueSettings;
            if (otherIdvs == null)
                return false;
            if (!base.EqualsNotOverride(other))
                return false;
            return otherIdvs.BandNumber == BandNumber && otherIdvs.Feature == Feature;
        }
    }


    /// <summary>
    /// Settings of a single-value zone: a color and one dynamic value, plus an id that is kept only
    /// in memory.
    /// </summary>
    public class VerticalZoneSettings : IZoneSettings, IComparable, IComparable<VerticalZoneSettings>
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private Color color;
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
        private DynValueSettings dynSettings;
        public DynValueSettings DynSettings
        {
            get { return dynSettings; }
            set { dynSettings = value; }
        }
        /// <summary>
        /// New zones start with id -1, red, and a base dynamic value built with 0.
        /// </summary>
        public VerticalZoneSettings()
        {
            id = -1;
            color = Color.Red;
            dynSettings = new DynValueSettings(0);
        }

        /// <summary>
        /// Writes a Zone element holding the color and the dynamic value; the id is not written.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Zone");
            XmlHelper.AddElement(xmlOut, "Color", color);
            dynSettings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// The dynamic value reads from the Zone node itself. A null node leaves every field
        /// unchanged; otherwise the id is reset to -1.
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            if (node != null)
            {
                color = XmlHelper.LoadElementColor(node, "Color", color);
                dynSettings.LoadFromXml(node);
                id = -1;
            }
        }

        /// <summary>
        /// Deep copy: the dynamic value is cloned, so editing the copy does not change this
        /// instance.
        /// </summary>
        public IZoneSettings Clone()
        {
            VerticalZoneSettings clone = new VerticalZoneSettings();
            clone.id = id;
            clone.color = color;
            clone.dynSettings = dynSettings.Clone();
            return clone;
        }

        public bool EqualsNotOverride(object other)
        {
            VerticalZoneSettings otherVZS = other as VerticalZoneSettings;
            if (otherVZS == null)
                return false;
            return otherVZS.id == id && otherVZS.color == color && otherVZS.dynSettings.EqualsNotOverride(dynSettings);
        }

        /// <summary>
        /// Same test as EqualsNotOverride without the id, so a freshly loaded zone with id -1 can
        /// still match one that has an id; ZoneManagerSettings compares zone lists with it.
        /// </summary>
        public bool EqualsButNotId(object other)
        {
            VerticalZoneSettings otherVZS = other as VerticalZoneSettings;
            if (otherVZS == null)
                return false;
            return otherVZS.color == color && otherVZS.dynSettings.EqualsNotOverride(dynSettings);
        }

        /// <summary>
        /// Orders zones by their dynamic values; a null other gives -1, so this zone sorts before
        /// it.
        /// </summary>
        public int CompareTo(VerticalZoneSettings other)
        {
            if (other == null)
                return -1;
            return dynSettings.CompareTo(other.dynSettings);
        }

        /// <summary>
        /// Any object that is not a VerticalZoneSettings becomes null here and so also gives -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            VerticalZoneSettings vzs = obj as VerticalZoneSettings;
            return CompareTo(vzs);
        }
    }

    /// <summary>
    /// Settings of a zone drawn as center plus and minus delta. A band number below 0 marks a
    /// normal zone driven by plain dynamic values. A band number of 0 or more marks a band zone:
    /// after loading, its values are InspectraDynValueSettings and its delta is shown through
    /// DeltaDescription.
    /// </summary>
    public class DeltaZoneSettings : IZoneSettings, IComparable
    {
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private int bandNumber = -1; // -1 means do not use band number!
        public int BandNumber
        {
            get { return bandNumber; }
            set { bandNumber = value; }
        }

        private bool disabled = false;
        public bool Disabled
        {
            get { return disabled; }
            set { disabled = value; }
        }
        /// <summary>
        /// Inverse view of Disabled over the same field.
        /// </summary>
        public bool Enabled
        {
            get { return !disabled; }
            set { disabled = !value; }
        }


        /// <summary>
        /// Returns the instance itself, so sorting on this property falls back to CompareTo below.
        /// </summary>
        public DeltaZoneSettings ComparisonObjectForSorting
        {
            get
            {
                return this;
            }
        }

        // ch.Guid of initial curve
        private Guid curveChannelId = Guid.Empty;
        public Guid CurveChannelId
        {
            get { return curveChannelId; }
            set { curveChannelId = value; }
        }

        // description of what center is, mostly centre cumulated energy...
        private string centerDescription;
        public string CenterDescription
        {
            get { return centerDescription; }
            set { centerDescription = value; }
        }

        // description of what delta is, mostly energy differene... Only available if bandnumber is set (>= 0)!
        private string deltaDescription;
        public string DeltaDescription
        {
            get { return deltaDescription; }
            set { deltaDescription = value; }
        }

        private Color color;
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        private DynValueSettings dynSettingsCenter;
        public DynValueSettings DynSettings
        {
            get { return dynSettingsCenter; }
            set { dynSettingsCenter = value; }
        }

        private DynValueSettings dynSettingsDelta;
        public DynValueSettings DynSettingsDelta
        {
            get { return dynSettingsDelta; }
            set { dynSettingsDelta = value; }
        }

        /// <summary>
        /// Center and delta start as base dynamic values built with 0 and 10. The zone starts
        /// enabled and red, with no band and no curve.
        /// </summary>
        public DeltaZoneSettings()
        {
            id = -1;
            dynSettingsDelta = new DynValueSettings(10);
            dynSettingsCenter = new DynValueSettings(0);
            color = Color.Red;
            bandNumber = -1;
            disabled = false;
        }

        #region loading and saving

        /// <summary>
        /// Delta and center are each wrapped in their own DElement and CElement so LoadFromXml can
        /// tell the two values apart. The curve is stored as its Guid string, and the id is not
        /// written.
        /// </summary>
        public virtual void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("DeltaZone");
            XmlHelper.AddElement(xmlOut, "Color", color);
            XmlHelper.AddElement(xmlOut, "BandNumber", bandNumber);
            XmlHelper.AddElement(xmlOut, "CenterDescription", centerDescription);
            XmlHelper.AddElement(xmlOut, "DeltaDescription", deltaDescription);

            xmlOut.WriteStartElement("DElement");
            dynSettingsDelta.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("CElement");
            dynSettingsCenter.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "CurveChannelId", curveChannelId.ToString());
            XmlHelper.AddElement(xmlOut, "Disabled", disabled);
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// idToCurveGuid is read only when CurveChannelId is present but is not a Guid, and it must
        /// be non-null in that case.
        /// </summary>
        public virtual void LoadFromXml(XmlNode node,  Dictionary<string, Guid> idToCurveGuid )
        {
            if (node != null)
            {
                bandNumber = XmlHelper.LoadElementInt(node, "BandNumber", -1);
                // This must come before the values are read: switching both values to
                // InspectraDynValueSettings here makes the loads below also pick up band and
                // feature. For band -1 the current value objects are kept and loaded into.
                if (bandNumber >= 0)
                {
                    dynSettingsDelta = new InspectraDynValueSettings();
                    dynSettingsCenter = new InspectraDynValueSettings();
                }

                // A direct Delta child is the flat layout. The delta becomes a constant, with -1
                // as the fallback passed to LoadElementDouble, and the center is read from the
                // zone node itself.
                if (node.SelectSingleNode("child::Delta") != null)
                {
                    double dDelta = XmlHelper.LoadElementDouble(node, "Delta", -1);
                    dynSettingsDelta.DefaultValue = dDelta;
                    dynSettingsDelta.ChannelId = "";
                    dynSettingsCenter.LoadFromXml(node);
                }
                else
                {
                    // Otherwise each value is read from its wrapper, and a missing wrapper leaves
                    // that value as it was.
                    XmlNode DElement = node.SelectSingleNode("child::DElement");
                    if (DElement != null)
                        dynSettingsDelta.LoadFromXml(DElement);
                    XmlNode CElement = node.SelectSingleNode("child::CElement");
                    if (CElement != null)
                        dynSettingsCenter.LoadFromXml(CElement);
                }
                color = XmlHelper.LoadElementColor(node, "Color", color);
                string curve = XmlHelper.LoadElementString(node, "CurveChannelId", null);
                string desc = XmlHelper.LoadElementString(node, "CenterDescription", null);
                // Empty descriptions become null, the same value a new zone has.
                centerDescription = string.IsNullOrEmpty(desc) ? null : desc;
                string desc2 = XmlHelper.LoadElementString(node, "DeltaDescription", null);
                deltaDescription = string.IsNullOrEmpty(desc2) ? null : desc2;
                disabled = XmlHelper.LoadElementBool(node, "Disabled", false);
                Guid guid;
                // The curve is tried as a Guid first, then as a key in idToCurveGuid; anything
                // else, including a missing element, gives Guid.Empty. Example: a stored "3" found
                // in the dictionary takes the Guid mapped to "3".
                if (Guid.TryParse(curve, out guid))
                    curveChannelId = guid;
                else if (curve != null && idToCurveGuid.ContainsKey(curve))
                    curveChannelId = idToCurveGuid[curve];
                else
                    curveChannelId = Guid.Empty;
                id = -1;
            }
        }

	
        #endregion

        /// <summary>
        /// Deep copy: both dynamic values are cloned, and every other field is copied as is.
        /// </summary>
        public virtual IZoneSettings Clone()
        {
            DeltaZoneSettings newSettings = new DeltaZoneSettings();
            newSettings.id = id;
            newSettings.dynSettingsDelta = dynSettingsDelta.Clone();
            newSettings.color = color;
            newSettings.dynSettingsCenter = dynSettingsCenter.Clone();
            newSettings.bandNumber = bandNumber;
            newSettings.CurveChannelId = curveChannelId;
            newSettings.deltaDescription = deltaDescription;
            newSettings.centerDescription = centerDescription;
            newSettings.disabled = disabled;
            return newSettings;
        }

        /// <summary>
        /// Accepts any IZoneSettings for the id check, but EqualsButNotId then requires a
        /// DeltaZoneSettings.
        /// </summary>
        public bool EqualsNotOverride(object other)
        {
            IZoneSettings otherIzoneSettings = other as IZoneSettings;
            if (otherIzoneSettings == null)
                return false;

            if (otherIzoneSettings.Id != Id)
                return false;
            return EqualsButNotId(other);
        }

        /// <summary>
        /// Compares every stored field except the id. Descriptions compare by string value, so null
        /// and empty differ.
        /// </summary>
        public bool EqualsButNotId(object other)
        {
            DeltaZoneSettings otherDZS = other as DeltaZoneSettings;
            if (otherDZS == null)
                return false;
            return otherDZS.color == color && otherDZS.dynSettingsCenter.EqualsNotOverride(dynSettingsCenter)
                && otherDZS.dynSettingsDelta.EqualsNotOverride(dynSettingsDelta)
                && bandNumber == otherDZS.bandNumber && otherDZS.CurveChannelId == curveChannelId
                && disabled == otherDZS.Disabled && deltaDescription == otherDZS.DeltaDescription
                && centerDescription == otherDZS.CenterDescription;
        }

        /// <summary>
        /// Shows the center: its constant when it is static, otherwise its channel id.
        /// </summary>
        public override string ToString()
        {
            if (dynSettingsCenter.IsStatic())
                return dynSettingsCenter.DefaultValue.ToString();
            else
                return dynSettingsCenter.ChannelId;
        }

        /// <summary>
        /// Text of the delta: the constant for normal zones, the description for band zones.
        /// </summary>
        public string DeltaString
        {
            get
            {

                if (BandNumber < 0)
                    return dynSettingsDelta.DefaultValue.ToString();
                else
                    return deltaDescription;
            }
            set
            {
                if (BandNumber < 0)
                {
                    try
                    {
                        double dummy = Convert.ToDouble(value);
                        if (dummy >= 0)
                            dynSettingsDelta.DefaultValue = dummy;
                        else
                            throw new Exception();
                    }
                    catch (Exception)
                    {
                        throw new InvalidCastException("Enter a decimal value greater than or equal to zero");
                    }
                }
            }
        }

        /// <summary>
        /// Center for editing: the DynValueSettings for normal zones and the center description for
        /// band zones. Only normal zones accept a new value.
        /// </summary>
        public object CenterProperty
        {
            get
            {
                if (BandNumber < 0)
                    return dynSettingsCenter;
                return centerDescription;
            }
            set
            {
                if (BandNumber < 0)
                    dynSettingsCenter = value as DynValueSettings;
                /* should not happen */
            }
        }

        #region IComparable Members

        /// <summary>
        /// Objects that are not DeltaZoneSettings compare equal. staticCompare orders by center:
        /// two constants by value, a constant before a dynamic value, and two dynamic values as
        /// equal. Example: constant centers 3 and 5 give -1 for the zone at 3.
        /// </summary>
        public virtual int CompareTo(object other)
        {
            if (!(other is DeltaZoneSettings))
                return 0;
            DeltaZoneSettings ozi = other as DeltaZoneSettings;
            int staticCompare = 0;
            if (this.DynSettings.IsStatic() && ozi.DynSettings.IsStatic())
                staticCompare = DynSettings.DefaultValue == ozi.DynSettings.DefaultValue ? 0 : (DynSettings.DefaultValue > ozi.DynSettings.DefaultValue ? 1 : -1);
            else if (this.DynSettings.IsStatic() && !ozi.DynSettings.IsStatic())
                staticCompare = -1; // static
            else if (!this.DynSettings.IsStatic() && ozi.DynSettings.IsStatic())
                staticCompare = 1; // static

            // Normal zones (band below 0) sort before band zones. Within one kind, a zone with a
            // curve compares greater than one without. Two band zones that both have curves are
            // ordered by curve Guid first, while two normal zones with curves go straight to
            // staticCompare.
            if (ozi.BandNumber < 0)
            {
                if (BandNumber < 0) // both are normal zones
                {
                    if (CurveChannelId != Guid.Empty && ozi.CurveChannelId != Guid.Empty)
                        return staticCompare;
                    else if (CurveChannelId != Guid.Empty && ozi.CurveChannelId == Guid.Empty)
                        return 1; // lower index in list
                    else if (CurveChannelId == Guid.Empty && ozi.CurveChannelId != Guid.Empty)
                        return -1; // higher index in list
                    else
                    {
                        return staticCompare;
                    }
                }
                else
                    return 1; // normal zones first
            }
            else
            {
                if (BandNumber < 0)
                    return -1; // normal zones first
                else
                {
                    if (CurveChannelId != Guid.Empty && ozi.CurveChannelId != Guid.Empty)
                    {
                        int res = CurveChannelId.CompareTo(ozi.CurveChannelId);
                        if (res != 0)
                            return res;
                        else
                            return staticCompare;
                    }
                    else if (CurveChannelId != Guid.Empty && ozi.CurveChannelId == Guid.Empty)
                        return 1; // lower index in list
                    else if (CurveChannelId == Guid.Empty && ozi.CurveChannelId != Guid.Empty)
                        return -1; // higher index in list
                    else
                    {
                        return staticCompare;
                    }
                }
            }
        }

        #endregion
    }
}
