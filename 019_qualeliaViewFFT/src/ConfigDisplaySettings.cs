/*
 * Holds the list of config display elements and the GroupParameters flag for one view mode, and
 * persists them to XML and to a registry profile. Construction creates one element for each
 * InspectraConfigProperty value except All, then reads enabled flags from the registry. XML
 * loading replaces the whole list, while Clone and CopyTo copy each element so that two settings
 * objects never share elements.
 */
using System;
using System.Collections.Generic;

namespace qualelia.View.FFT {

    public class ConfigDisplaySettings : RegistrySettings {

        public readonly List<ConfigDisplayElement> DisplayElements = new List<ConfigDisplayElement>();

        // general settings:
        public bool GroupParameters = true;

        public ConfigDisplaySettings(FFTView.ViewMode mode)
            : base(mode) {
            CreateAllElements();
            LoadFromRegistry();
        }

        public void CreateAllElements() {

            // Elements are added in the order Enum.GetValues returns them, and All is skipped.
            foreach (cytaRio.Shared.Inspectra.InspectraConfigProperty value in Enum.GetValues(typeof(cytaRio.Shared.Inspectra.InspectraConfigProperty))) {
                if (value != cytaRio.Shared.Inspectra.InspectraConfigProperty.All) {
                    DisplayElements.Add(new ConfigDisplayElement(value));
                }
            }
        }



        public void LoadFromXml(System.Xml.XmlNode node) {
            // Without an Elements node the list and GroupParameters are kept unchanged, because of
            // the early return before the list is cleared.
            System.Xml.XmlNode nodeDE = node["Elements"];
            if (nodeDE == null) {
                return;
            }

            DisplayElements.Clear();

            GroupParameters = qualelia.View.Utility.XmlHelper.LoadElementBool(nodeDE, "GroupParameters", true);

            // child::Element selects only the direct Element children, one per saved element.
            System.Xml.XmlNodeList ElementNodes = nodeDE.SelectNodes("child::Element");
            foreach (System.Xml.XmlNode n in ElementNodes) {
                // The placeholder property 0 is replaced when the element loads its type from the
                // node.
                ConfigDisplayElement ElementSettings = new ConfigDisplayElement(0);
                ElementSettings.LoadFromXml(n);
                DisplayElements.Add(ElementSettings);
            }

        }

        public void SaveToXml(System.Xml.XmlTextWriter xmlOut) {

            // The Elements wrapper is the node that LoadFromXml looks for.
            xmlOut.WriteStartElement("Elements");

            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "GroupParameters", GroupParameters);

            foreach (ConfigDisplayElement el in DisplayElements) {
                el.SaveToXml(xmlOut);
            }

            xmlOut.WriteEndElement();
        }


        public ConfigDisplaySettings Clone() {
            // The new instance first reads the registry in its constructor, then CopyTo overwrites
            // its elements and flag so that the copy matches this object.
            ConfigDisplaySettings other = new ConfigDisplaySettings(Mode);
            CopyTo(other);
            return other;
        }

        /// <summary>
        /// copies all (general) settings to another object
        /// </summary>
        /// <param name="other"></param>
        public void CopyTo(ConfigDisplaySettings other) {
            // Clearing first makes the target's list match the source exactly instead of appending
            // to it.
            other.DisplayElements.Clear();
            foreach (ConfigDisplayElement el in DisplayElements) {
                ConfigDisplayElement e = el.Clone();
                other.DisplayElements.Add(e);
            }

            other.GroupParameters = GroupParameters;
        }



        public void SaveToRegistry() {
            qualelia.View.Utility.Profiler profile = ViewPlugin.GetConfigDisplaySlaveProfile(this.Mode);

            foreach (ConfigDisplayElement el in DisplayElements) {
                // Each key is "el" followed by the integer property value, so value 5 uses "el5",
                // and keys don't depend on list order.
                profile.WriteProfileBool("ConfigDisplayElements", "el" + ((int)(el.ConfigDisplayType)).ToString(), el.Enabled);
            }

            profile.WriteProfileBool("ConfigDisplayElements", "GroupParameters", GroupParameters);
        }

        public void LoadFromRegistry() {
            qualelia.View.Utility.Profiler profile = ViewPlugin.GetConfigDisplaySlaveProfile(this.Mode);

            foreach (ConfigDisplayElement el in DisplayElements) {
                // Keys that are missing read as disabled, and only elements already in the list
                // are read.
                el.Enabled = profile.ReadProfileBool("ConfigDisplayElements", "el" + ((int)(el.ConfigDisplayType)).ToString(), false);
            }

            GroupParameters = profile.ReadProfileBool("ConfigDisplayElements", "GroupParameters", true);
        }

    }
}
