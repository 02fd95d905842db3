/*
 * Base class for the per-profile input configuration: which signal ids feed a profile, an enable
 * signal, a hold flag, a display name and a map of named placeholder values. Subclasses for each
 * ProfileBaseType add their own signal fields and extend Clone, EqualsNotOverride, the XML
 * save/load pair and the input-listing methods, calling the base part first. CreateInputSettings
 * and GetDefaultInputTitle switch on the profile type to pick the subclass. Clone relies on the
 * virtual Create so that each subclass gets back its own type. Update keeps the placeholder map in
 * step with a list of PlaceholderDefinition, then calls a hook that only some subclasses fill.
 */
using qualelia;
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
    public abstract class InputSettings
    {
        /// <summary>
        /// Id of the primary signal; it starts as the string of SignalId.Unassigned. Some
        /// subclasses expose it under another name (X, Longitude).
        /// </summary>
        public string MainId;
        /// <summary>
        /// Maps each placeholder name to its value. A value is either static or refers to a signal
        /// by StringId, and subclass GetAllInputIds report only the non-static ones.
        /// </summary>
        public Dictionary<string, StaticOrStringValue> NamesToValues;
        public string EnableCalculations;
        public bool HoldValues;

        public string Name;

        protected InputSettings()
        { 
            MainId = SignalId.Unassigned.ToString();
            NamesToValues = new Dictionary<string, StaticOrStringValue>();
            EnableCalculations = SpecialSignalValues.AlwaysId.ToString();
            Name = string.Empty;
        }

        public abstract InputSettings Create();

        public abstract ProfileBaseType ProfileType { get; }

        /// <summary>
        /// Create supplies an empty instance of the runtime type, so subclass overrides can cast
        /// base.Clone() to their own type and copy just their extra fields. Placeholder values are
        /// cloned, not shared.
        /// </summary>
        public virtual InputSettings Clone()
        {
            InputSettings ips = Create();

            ips.Name = Name;
            ips.MainId = MainId;
            ips.EnableCalculations = EnableCalculations;
            ips.HoldValues = HoldValues;
            foreach(var pair in NamesToValues)
            {
                ips.NamesToValues.Add(pair.Key, pair.Value.Clone());
            }

            return ips;
        }

        /// <summary>
        /// Counts must match and every key here must exist in the other map with an equal value;
        /// together these mean both maps have the same keys. Runtime types are checked only in the
        /// subclasses.
        /// </summary>
        public virtual bool EqualsNotOverride(InputSettings ips)
        {
            if (Name != ips.Name)
                return false;
            if (HoldValues != ips.HoldValues)
                return false;
            if (this.EnableCalculations != ips.EnableCalculations)
                return false;
            if (this.MainId != ips.MainId)
                return false;
            if (this.NamesToValues.Count != ips.NamesToValues.Count)
                return false;
            foreach (var pair in NamesToValues)
            {
                StaticOrStringValue otherValue;
                if (!ips.NamesToValues.TryGetValue(pair.Key, out otherValue))
                    return false;
                if(!pair.Value.Equals(otherValue))
                    return false;
            }
            return true;
        }

        public virtual IEnumerable<string> GetAllInputIds()
        {
            return new List<string>() { MainId, EnableCalculations };
        }



        /// <summary>
        /// Wraps the fields in an InputSettings element. Subclasses add theirs inside it through
        /// SaveToXmlInternal, so base fields come first and subclass fields follow.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("InputSettings");
            SaveToXmlInternal(xmlOut);
            xmlOut.WriteEndElement();
        }

        protected virtual void SaveToXmlInternal(XmlTextWriter xmlOut)
        {
            xmlOut.AddElement("Name", Name);
            xmlOut.AddElement("MainId", this.MainId);
            xmlOut.AddElement("EnableCalculations", this.EnableCalculations);
            xmlOut.AddElement("HoldValues", HoldValues);
            xmlOut.WriteStartElement("Placeholders");
            foreach(var pair in NamesToValues)
            {
                string key = pair.Key;
                xmlOut.WriteStartElement("PlaceholderElement");
                xmlOut.AddElement("Name", key);
                // Each placeholder value renders itself into a node of a throwaway XmlDocument.
                // That node is then copied into the writer inside its PlaceholderElement, next to
                // the Name element that LoadFromXmlInternal reads back.
                XmlDocument doc = new XmlDocument();
                var node = this.NamesToValues[key].SaveToXml(doc);
                node.WriteTo(xmlOut);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Expects the node of the InputSettings element written by SaveToXml. The instance's type
        /// must already match the saved profile, for example one made by CreateInputSettings.
        /// </summary>
        public void LoadFromXml(XmlNode xmlInputSettings)
        {
            LoadFromXmlInternal(xmlInputSettings);
        }

        protected virtual void LoadFromXmlInternal(XmlNode xmlIn)
        {
            Name = xmlIn.LoadElementString("Name", String.Empty);
            this.MainId = xmlIn.LoadElementString("MainId");
            this.EnableCalculations = xmlIn.LoadElementString("EnableCalculations");
            this.HoldValues = xmlIn.LoadElementBool("HoldValues");
            // Existing placeholders are dropped so the loaded map reflects only the XML.
            NamesToValues.Clear();
            var enclNodeVariable = xmlIn["Placeholders"];
            if(enclNodeVariable != null)
            {
                foreach (XmlNode nodeVar in enclNodeVariable.SelectNodes("child::PlaceholderElement"))
                {
                    string name = nodeVar.LoadElementString("Name");
                    // Elements without a name are skipped, and a repeated name overwrites the
                    // earlier one, so the last one wins.
                    if (!string.IsNullOrEmpty(name))
                    {
                        var sov = new StaticOrStringValue();
                        sov.LoadFromXml(nodeVar);
                        NamesToValues[name] = sov;
                    }
                }
            }
        }

        /// <summary>
        /// Factory by profile type; any type not listed here gives null, so callers must check the
        /// result.
        /// </summary>
        public static InputSettings CreateInputSettings(ProfileBaseType profileType)
        {
            if (profileType == ProfileBaseType.Orbit)
            {
                return new InputSettingsOrbit();
            }
            else if (profileType == ProfileBaseType.Spectrum)
            {
                return new InputSettingsSpectrum();
            }
            else if (profileType == ProfileBaseType.SpectrumTeach)
            {
                return new InputSettingsTeach();
            }
            else if (profileType == ProfileBaseType.Cycle)
            {
                return new InputSettingsCycle();
            }
            else if (profileType == ProfileBaseType.Maps)
            {
                return new InputSettingsMaps();
            }
            else if (profileType == ProfileBaseType.Computation)
            {
                return new InputSettingsComputation();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Names accepted by ChangeInput: the two fixed inputs plus every current placeholder name.
        /// </summary>
        public virtual List<string> GetSupportedInputs()
        {
            var l = new List<string>();
            l.Add("MainId");
            l.Add("EnableCalculations");
            foreach(var pair in NamesToValues)
            {
                l.Add(pair.Key);
            }
            return l;
        }

        /// <summary>
        /// Names that are neither fixed inputs nor placeholders are ignored. For a placeholder, the
        /// value is switched to refer to the given id through SetDynamic.
        /// </summary>
        public virtual void ChangeInput(string input, string id)
        {
            if (input == "MainId")
            {
                MainId = id;
            }
            else if (input == "EnableCalculations")
            {
                this.EnableCalculations = id;
            }
            else
            {
                if(NamesToValues.ContainsKey(input))
                {
                    NamesToValues[input].SetDynamic(id);
                }
            }
        }

        /// <summary>
        /// Brings the map in line with the given definitions. For example, map keys {B, C} and
        /// definitions {A, B} give A added with its default as a static value, C removed and B kept
        /// as it is; then the default hook runs.
        /// </summary>
        public void Update(List<PlaceholderDefinition> placeholders)
        {
            foreach(var ph in placeholders)
            {
                if(!NamesToValues.ContainsKey(ph.PlaceholderString))
                {
                    StaticOrStringValue sosv = new StaticOrStringValue();
                    sosv.SetStatic(ph.DefaultValue, true);
                    NamesToValues[ph.PlaceholderString] = sosv;
                }
            }

            // Removals are collected first because a Dictionary cannot be changed while its keys
            // are being enumerated.
            var keysToRemove = new List<string>();
            foreach(var key in NamesToValues.Keys)
            {
                var phd = placeholders.Find(x => x.PlaceholderString == key);
                if(null == phd)
                {
                    keysToRemove.Add(key);
                }
            }
            foreach(var ktr in keysToRemove)
            {
                NamesToValues.Remove(ktr);
            }
            UpdateDefaultValuesForPlaceholders(placeholders);
        }

        /// <summary>
        /// No-op hook; Spectrum and Computation override it to call
        /// UpdateDefaultValuesForPlaceholdersHelp.
        /// </summary>
        protected virtual void UpdateDefaultValuesForPlaceholders(List<PlaceholderDefinition> placeholders)
        {
        }

        /// <summary>
        /// Rewrites only values for which IsDefault() holds. Placeholders the user changed keep
        /// their values, while untouched ones follow a changed default.
        /// </summary>
        protected void UpdateDefaultValuesForPlaceholdersHelp(List<PlaceholderDefinition> placeholders)
        {
            foreach (var ph in placeholders)
            {
                StaticOrStringValue val;
                if(NamesToValues.TryGetValue(ph.PlaceholderString, out val) && val.IsDefault() )
                {
                    val.SetStatic(ph.DefaultValue);
                }
            }
        }

        public void InitInputTitle(int inputIndex)
        {
            Name = GetDefaultInputTitle(inputIndex, ProfileType);
        }

        /// <summary>
        /// inputIndex is zero-based and shown one-based, so index 0 gives the type's word followed
        /// by 1. Types without a case here, Computation included, use the generic Input title.
        /// </summary>
        public static string GetDefaultInputTitle(int inputIndex, ProfileBaseType t)
        {
            if (t == ProfileBaseType.Orbit)
            {
                return InputSettingsOrbit.GetDefaultInputTitle(inputIndex);
            }
            else if (t == ProfileBaseType.Spectrum)
            {
                return InputSettingsSpectrum.GetDefaultInputTitle(inputIndex);
            }
            else if (t == ProfileBaseType.SpectrumTeach)
            {
                return InputSettingsTeach.GetDefaultInputTitle(inputIndex);
            }
            else if (t == ProfileBaseType.Cycle)
            {
                return InputSettingsCycle.GetDefaultInputTitle(inputIndex);
            }
            else if (t == ProfileBaseType.Maps)
            {
                return InputSettingsMaps.GetDefaultInputTitle(inputIndex);
            }
            return Properties.Resources.Input + " " + (inputIndex + 1).ToString();
        }
    }
}
