/*
 * Holds named parameter sets and the profile that groups them, and stores both in XML. A
 * ParameterSet has a match condition (a text pattern or a numeric min/max pair) plus one analog
 * value per analog signal and one bool per digital signal. ParameterSetProfile owns the signal
 * lists, a catch-all DefaultSet and the ordered Sets list. On load, the signals must be read
 * before any set, because the signal counts decide how many value slots each set has.
 * ParameterSet.LoadFromXml only fills slots that already exist.
 */
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Xml;

namespace cytaRio.Shared
{
    /// <summary>
    /// Parameterset, belongs to ParameterSetProfile
    /// </summary>
    public class ParameterSet
    {
        /// <summary>
        /// name
        /// </summary>
        public string Name;

        /// <summary>
        /// NRV (textqual) condition, check if this measurement is completed in case of text
        /// </summary>
        private string textCondition;
        /// <summary>
        /// Kept in step with textCondition by the TextCondition setter, so it is null whenever
        /// TextCondition is set to null.
        /// </summary>
        private string upperCaseTextCondition;

        /// <summary>
        /// ROV (numerical) condition, check if this measurement is completed in case of value
        /// </summary>
        public double NumericMinCondition;
        /// <summary>
        /// Together with NumericMinCondition this forms the numeric range; both start at 0 unless
        /// assigned.
        /// </summary>
        public double NumericMaxCondition;

        /// <summary>
        /// parameter set variables, when selecting this set these values are copied in the real parameters
        /// </summary>
        public List<ParameterAnalogValue> AnalogValues;
        /// <summary>
        /// NLV (digitale) values
        /// </summary>
        public List<bool> DigitalValues;

        /// <summary>
        /// Constructor
        /// </summary>
        public ParameterSet()
            : this(0, 0)
        {
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="nrAnalog"></param>
        /// <param name="nrDigital"></param>
        public ParameterSet(int nrAnalog, int nrDigital)
        {
            Name = "";
            // Goes through the property setter so that UpperCaseTextCondition also starts as an
            // empty string instead of null.
            TextCondition = "";
            NumericMinCondition = 0;
            NumericMaxCondition = 0;
            
            // The number of slots created here is the limit on how many values LoadFromXml will
            // read back.
            AnalogValues = new List<ParameterAnalogValue>(nrAnalog);
            for (int i = 0; i < nrAnalog; i++)
                AnalogValues.Add(new ParameterAnalogValue());
            
            DigitalValues = new List<bool>(nrDigital);
            for (int i = 0; i < nrDigital; i++)
                DigitalValues.Add(false);
        }

        /// <summary>
        /// NRV (textqual) condition, check if this measurement is completed in case of text
        /// </summary>
        public string TextCondition
        {
            get { return textCondition; }
            set {
                textCondition = value;
                // The upper-case copy is computed once here so readers do not convert the string
                // on every access; ToUpper follows the current culture.
                upperCaseTextCondition = value?.ToUpper();
            }
        }

        /// <summary>
        /// Read-only, because it is only updated through the TextCondition setter.
        /// </summary>
        public string UpperCaseTextCondition
        {
            get { return upperCaseTextCondition; }
        }

        /// <summary>
        /// change the number of analog and digital values
        /// </summary>
        /// <param name="nrAnalog"></param>
        /// <param name="nrDigital"></param>
        public void UpdateValues(int nrAnalog, int nrDigital)
        {
            // Removes from the end, so the entries that remain keep their index and value; for
            // example, going from 3 to 1 slots removes index 2 and then index 1. Growing appends
            // new ParameterAnalogValue objects or false.
            while (AnalogValues.Count > nrAnalog)
                AnalogValues.RemoveAt(AnalogValues.Count - 1);
            while (AnalogValues.Count < nrAnalog)
                AnalogValues.Add(new ParameterAnalogValue());

            while (DigitalValues.Count > nrDigital)
                DigitalValues.RemoveAt(DigitalValues.Count - 1);
            while (DigitalValues.Count < nrDigital)
                DigitalValues.Add(false);
        }

        /// <summary>
        /// save
        /// </summary>
        /// <param name="setNode"></param>
        public void SaveToXml(XmlNode setNode)
        {
            // Child elements are created through the owner document, so setNode must already
            // belong to one.
            XmlDocument doc = setNode.OwnerDocument;

            XmlHelper.WriteAttribute(setNode, "Name", Name);
            XmlHelper.AddElement(setNode, "TextCondition", TextCondition);
            XmlHelper.AddElement(setNode, "NumericMinCondition", NumericMinCondition);
            XmlHelper.AddElement(setNode, "NumericMaxCondition", NumericMaxCondition);

            {
                XmlNode setsAnalog = doc.CreateElement("AnalogValues");
                setNode.AppendChild(setsAnalog);
                XmlHelper.WriteAttribute(setsAnalog, "Count", AnalogValues.Count);

                foreach (ParameterAnalogValue value in AnalogValues)
                {
                    XmlNode setChild = doc.CreateElement("Value");
                    setsAnalog.AppendChild(setChild);

                    // A zero number or a null/empty text is not written; when loading, a missing
                    // attribute leaves the slot's current value in place.
                    if (value.NumericValue != 0.0)
                        XmlHelper.WriteAttribute(setChild, "Numeric", value.NumericValue);
                    if (!String.IsNullOrEmpty(value.TextValue))
                        XmlHelper.WriteAttribute(setChild, "Text", value.TextValue);
                }
            }

            {
                XmlNode setsDigital = doc.CreateElement("DigitalValues");
                setNode.AppendChild(setsDigital);
                // LoadFromXml does not read this Count; the number of slots comes from the size of
                // the existing lists.
                XmlHelper.WriteAttribute(setsDigital, "Count", DigitalValues.Count);

                foreach (bool value in DigitalValues)
                {
                    XmlNode setChild = doc.CreateElement("Value");
                    setsDigital.AppendChild(setChild);
                    // The bool is stored under the attribute name "Numeric" and read back with
                    // LoadAttributeBool under the same name.
                    XmlHelper.WriteAttribute(setChild, "Numeric", value);
                }
            }
        }

        /// <summary>
        /// load
        /// </summary>
        /// <param name="setNode"></param>
        public void LoadFromXml(XmlNode setNode)
        {
            // Each read passes the current value as the fallback, so a missing element or
            // attribute keeps what the set already holds.
            Name = XmlHelper.LoadAttributeString(setNode, "Name", Name);
            TextCondition = XmlHelper.LoadElementString(setNode, "TextCondition", TextCondition);
            NumericMinCondition = XmlHelper.LoadElementDouble(setNode, "NumericMinCondition", NumericMinCondition);
            NumericMaxCondition = XmlHelper.LoadElementDouble(setNode, "NumericMaxCondition", NumericMaxCondition);

            {
                System.Xml.XmlNode setsAnalog = setNode["AnalogValues"];
                if (setsAnalog != null)
                {
                    int i = 0;
                    foreach (System.Xml.XmlNode valueNode in setsAnalog.ChildNodes)
                    {
                        // Reading stops at the first child that is not named "Value"; everything
                        // after it is ignored.
                        if (valueNode.Name != "Value")
                            break;
                        // Entries beyond the list size are dropped; if there are fewer entries
                        // than slots, the remaining slots are left untouched.
                        if (i >= AnalogValues.Count)
                            break;

                        ParameterAnalogValue value = AnalogValues[i];
                        value.NumericValue = XmlHelper.LoadAttributeDouble(valueNode, "Numeric", value.NumericValue);
                        value.TextValue = XmlHelper.LoadAttributeString(valueNode, "Text", value.TextValue);
                        i++;
                    }
                }
            }
            {
                XmlNode setsDigital = setNode["DigitalValues"];
                if (setsDigital != null)
                {
                    int i = 0;
                    foreach (System.Xml.XmlNode valueNode in setsDigital.ChildNodes)
                    {
                        if (valueNode.Name != "Value")
                            break;
                        if (i >= DigitalValues.Count)
                            break;

                        // A bool is a value type, so the loaded result has to be written back into
                        // the list.
                        bool value = DigitalValues[i];
                        value = XmlHelper.LoadAttributeBool(valueNode, "Numeric", value);
                        DigitalValues[i] = value;
                        i++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// ParameterSetProfile
    /// </summary>
    public class ParameterSetProfile : ProfileBase
    {
        /// <summary>
        /// does selector contain a NRV (text qualified) parameter? if true, we will use textconditions
        /// if false we will use numeric conditions
        /// </summary>
        public bool SelectorIsText;
        /// <summary>
        /// analog signals
        /// </summary>
        public List<ParameterAnalogSignal> AnalogSignals;
        /// <summary>
        /// digital signals
        /// </summary>
        public List<ParameterSignal> DigitalSignals;
        /// <summary>
        /// default set
        /// </summary>
        public ParameterSet DefaultSet;
        /// <summary>
        /// parameter sets
        /// </summary>
        public List<ParameterSet> Sets;

        /// <summary>
        /// Constructor
        /// </summary>
        public ParameterSetProfile()
            : base(ProfileBaseType.ParameterSet)
        {
            SelectorIsText = false;

            AnalogSignals = new List<ParameterAnalogSignal>();
            DigitalSignals = new List<ParameterSignal>();

            Sets = new List<ParameterSet>();
            DefaultSet = new ParameterSet(0, 0);
            // The default set gets catch-all conditions, "*" for text and the full double range
            // for numbers. It starts with no value slots and is resized when a profile is loaded.
            DefaultSet.Name = Properties.Resources.DefaultSet;
            DefaultSet.TextCondition = "*";
            DefaultSet.NumericMinCondition = double.MinValue;
            DefaultSet.NumericMaxCondition = double.MaxValue;
        }


        /// <summary>
        /// Used by ProfileBase.Clone to get an empty instance that the XML round trip then fills.
        /// </summary>
        protected override ProfileBase CreateNewProfile()
        {
            return new ParameterSetProfile();
        }

        /// <summary>
        /// write profile
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="bHash"></param>
        /// <returns></returns>
        public override XmlElement SaveToXml(XmlDocument doc, bool bHash)
        {
            // The base creates the "Profile2" element. In hash mode it leaves out the name, public
            // flag and id, so the hash is based on the type and the content added below.
            XmlElement profileNode = base.SaveToXml(doc, bHash);

            XmlHelper.AddElement(profileNode, "SelectorIsText", SelectorIsText);

            {
                XmlNode analogs = doc.CreateElement("AnalogSignals");
                profileNode.AppendChild(analogs);
                // LoadFromXml sizes the signal list from this Count, not from the number of child
                // elements.
                XmlHelper.WriteAttribute(analogs, "Count", AnalogSignals.Count);

                foreach (ParameterAnalogSignal sig in AnalogSignals)
                {
                    XmlNode analog = doc.CreateElement("Signal");
                    analogs.AppendChild(analog);
                    sig.SaveToXml(analog);
                }
            }
            {
                XmlNode digitals = doc.CreateElement("DigitalSignals");
                profileNode.AppendChild(digitals);
                XmlHelper.WriteAttribute(digitals, "Count", DigitalSignals.Count);

                foreach (ParameterSignal sig in DigitalSignals)
                {
                    XmlNode digital = doc.CreateElement("Signal");
                    digitals.AppendChild(digital);
                    sig.SaveToXml(digital);
                }
            }


            {
                // There is only one default set, so it needs no Count.
                XmlNode defaultSet = doc.CreateElement("DefaultSet");
                profileNode.AppendChild(defaultSet);
                DefaultSet.SaveToXml(defaultSet);
            }


            {
                XmlNode setsNode = doc.CreateElement("Sets");
                profileNode.AppendChild(setsNode);
                XmlHelper.WriteAttribute(setsNode, "Count", Sets.Count);

                foreach (ParameterSet set in Sets)
                {
                    XmlNode setNode = doc.CreateElement("Set");
                    setsNode.AppendChild(setNode);
                    set.SaveToXml(setNode);
                }
            }

            return profileNode;
            
        }
        public override void LoadFromXml(System.Xml.XmlNode profileNode, bool bCreateNewInternalId)
        {
            // The base is loaded first, so the type, name and id are read before the
            // profile-specific content.
            base.LoadFromXml(profileNode, bCreateNewInternalId);

            SelectorIsText = XmlHelper.LoadElementBool(profileNode, "SelectorIsText", SelectorIsText);
            {
                System.Xml.XmlNode analogs = profileNode["AnalogSignals"];
                // If the "AnalogSignals" element is missing, the existing list is kept as it is.
                if (analogs != null)
                {
                    // A negative Count is clamped to 0. Children are matched to signals by
                    // position; for example, with Count=3 and 2 children, the third signal keeps
                    // its constructor defaults.
                    int nr = Math.Max(0, XmlHelper.LoadAttributeInt(analogs, "Count", 0));
                    AnalogSignals = new List<ParameterAnalogSignal>(nr);
                    for (int i = 0; i < nr; i++)
                    {
                        var sig = new ParameterAnalogSignal();
                        AnalogSignals.Add(sig);

                        // The child is taken by index whatever its element name is.
                        if (i < analogs.ChildNodes.Count)
                            sig.LoadFromXml(analogs.ChildNodes[i]);
                    }
                }
            }
            {
                System.Xml.XmlNode digitals = profileNode["DigitalSignals"];
                if (digitals != null)
                {
                    int nr = Math.Max(0, XmlHelper.LoadAttributeInt(digitals, "Count", 0));
                    DigitalSignals = new List<ParameterSignal>(nr);
                    for (int i = 0; i < nr; i++)
                    {
                        var sig = new ParameterSignal();
                        DigitalSignals.Add(sig);

                        if (i < digitals.ChildNodes.Count)
                            sig.LoadFromXml(digitals.ChildNodes[i]);
                    }
                }
            }

            {
                System.Xml.XmlNode defaultSet = profileNode["DefaultSet"];
                if (defaultSet != null)
                {
                    // The list is resized to the signal counts just loaded before the values are
                    // read. If "DefaultSet" is missing, DefaultSet is not resized.
                    DefaultSet.UpdateValues(AnalogSignals.Count, DigitalSignals.Count);
                    DefaultSet.LoadFromXml(defaultSet);
                }
            }

            {
                System.Xml.XmlNode setsNode = profileNode["Sets"];
                if (setsNode != null)
                {
                    // The list is only replaced when "Sets" is present; a negative Count gives an
                    // empty list.
                    int nr = Math.Max(0, XmlHelper.LoadAttributeInt(setsNode, "Count", 0));
                    Sets = new List<ParameterSet>(nr);
                    for (int i = 0; i < nr; i++)
                    {
                        // Each set is sized from the signal counts, so this must run after the
                        // signals are loaded; moving it earlier would size the sets from the
                        // previous or empty signal lists.
                        var set = new ParameterSet(AnalogSignals.Count, DigitalSignals.Count);
                        Sets.Add(set);

                        if (i < setsNode.ChildNodes.Count)
                            set.LoadFromXml(setsNode.ChildNodes[i]);
                    }
                }
            }
        }
    }
}
