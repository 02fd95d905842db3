/*
 * Represents one configuration property that can be shown, with an enabled flag, and maps it to a
 * display name and a category. The shared property grid supplies both when it supports the
 * property; otherwise a few view-level properties use local resources, and anything else gets an
 * empty string. Each element is saved as an Element XML node with enabled and type children, and
 * Clone copies both fields.
 */
namespace qualelia.View.FFT {
    public class ConfigDisplayElement {

        private cytaRio.Shared.Inspectra.InspectraConfigProperty configDisplay;
        private bool bEnabled;
        public ConfigDisplayElement(cytaRio.Shared.Inspectra.InspectraConfigProperty configDisplay) {
            this.configDisplay = configDisplay;
            // New elements start disabled until registry or XML data enable them.
            bEnabled = false;
        }

        public bool Enabled {

            get { return bEnabled; }
            set { bEnabled = value; }
        }

        public cytaRio.Shared.Inspectra.InspectraConfigProperty ConfigDisplayType {
            get { return configDisplay; }
        }



        public string DisplayName {
            get {
                // The shared property grid takes precedence over the local switch below.
                if (cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridCalculationSettings.IsPropertySupported(configDisplay)) {
                    return cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridCalculationSettings.GetDisplayNameOfProperty(configDisplay, false);
                }

                // The value is reinterpreted as FFTView.ViewConfigProperty, so the view's own
                // properties match by their numeric values; All, cast the same way, gets an empty
                // name.
                switch ((FFTView.ViewConfigProperty)configDisplay) {
                    case (FFTView.ViewConfigProperty)cytaRio.Shared.Inspectra.InspectraConfigProperty.All:
                        return ""; // not in list, so does not matter
                    case FFTView.ViewConfigProperty.Preprocessingprofile:
                        return Properties.Resources.PreprocessingProfile;
                    case FFTView.ViewConfigProperty.FrequencyResolution:
                        return Properties.Resources.FrequencyResolution;
                    case FFTView.ViewConfigProperty.MaxFrequency:
                        return Properties.Resources.MaxFrequency;
                    case FFTView.ViewConfigProperty.VisualUpdate:
                        return Properties.Resources.VisualUpdateRate;
                    default:
                        return "";
                }
            }
        }

        public string Category {
            get {
                if (cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridCalculationSettings.IsPropertySupported(configDisplay)) {
                    return cytaRio.Shared.Gui.Inspectra.PropertyGrid.PropertyGridCalculationSettings.GetCategoryOfProperty(configDisplay, false);
                }

                switch ((FFTView.ViewConfigProperty)configDisplay) {
                    case (FFTView.ViewConfigProperty)cytaRio.Shared.Inspectra.InspectraConfigProperty.All:
                        return "";
                    case FFTView.ViewConfigProperty.Preprocessingprofile:
                        // All four view-level properties share the Other category.
                        return Properties.Resources.Other;
                    case FFTView.ViewConfigProperty.FrequencyResolution:
                        return Properties.Resources.Other;
                    case FFTView.ViewConfigProperty.MaxFrequency:
                        return Properties.Resources.Other;
                    case FFTView.ViewConfigProperty.VisualUpdate:
                        return Properties.Resources.Other;
                    default:
                        return "";
                }
            }
        }

        public void LoadFromXml(System.Xml.XmlNode node) {
            // A missing enabled child loads as false, and a missing type falls back to All, which
            // has no name or category.
            bEnabled = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "enabled", false);
            configDisplay = (cytaRio.Shared.Inspectra.InspectraConfigProperty)qualelia.View.Utility.XmlHelper.LoadElementInt(node, "type", (int)cytaRio.Shared.Inspectra.InspectraConfigProperty.All);
        }
        public void SaveToXml(System.Xml.XmlTextWriter xmlOut) {
            xmlOut.WriteStartElement("Element");
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "enabled", bEnabled);
            // The type is written as its integer value, which matches the integer that LoadFromXml
            // reads back.
            qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "type", (int)configDisplay);
            xmlOut.WriteEndElement();
        }

        public ConfigDisplayElement Clone() {
            // The copy carries the same property and enabled state, so changes to it don't affect
            // this element.
            ConfigDisplayElement clonedElement = new ConfigDisplayElement(configDisplay) { Enabled = bEnabled };
            return clonedElement;
        }
    }
}
