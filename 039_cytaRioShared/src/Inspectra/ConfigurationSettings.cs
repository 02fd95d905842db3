/*
 * Keeps a profile name, a profile type fixed at construction and an ordered list of per-input
 * settings, and writes them to XML as one element. The constructor seeds the list with one input
 * titled for index 0. AddInputSettings titles each new input by the index it will occupy, and
 * LoadFromXml rebuilds the list through AddInputSettings before each input loads its own data.
 * RemoveInputSettings refuses to drop the last input, but OverruleInputSettings and a load with no
 * input elements can leave the list empty. Clone and EqualsNotOverride walk the inputs pairwise in
 * list order.
 */
using System.Collections.Generic;
using qualelia.Utility;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
    public class ConfigurationSettings
    {
        /// <summary>
        /// Empty after construction; compared in EqualsNotOverride and written as the ProfileName
        /// child element.
        /// </summary>
        protected string profileName;
        /// <summary>
        /// Set only by the constructor; the indexed OverruleInputSettings rejects settings of any
        /// other type, and LoadFromXml leaves it unchanged.
        /// </summary>
        protected ProfileBaseType profileType;
        /// <summary>
        /// A position in this list is the input index used for default titles.
        /// </summary>
        protected List<InputSettings> inputSettings = new List<InputSettings>();

        public ConfigurationSettings(ProfileBaseType profileType)
        {
            InputSettings input0 = CreateInputSettings(profileType, 0);
            inputSettings.Add(input0);

            this.profileType = profileType;
            profileName = string.Empty;
        }

        /// <summary>
        /// Builds settings of the given type and titles them by the index they are about to take,
        /// so callers pass the list count before adding.
        /// </summary>
        private InputSettings CreateInputSettings(ProfileBaseType profileType, int inputIndex)
        {
            InputSettings newInputSettings = InputSettings.CreateInputSettings(profileType);
            newInputSettings.InitInputTitle(inputIndex);
            return newInputSettings;
        }

        public InputSettings GetInputSettings(int index)
        {
            // An index at or past the count yields null rather than an exception.
            if (index < inputSettings.Count)
                return inputSettings[index];

            return null;
        }

        public string GetInputTitle(int inputIndex)
        {
            // Out-of-range indexes and null entries give an empty title; an input with no Name
            // falls back to the default title for its index and this profile type.
            if (inputIndex < 0 || inputIndex >= inputSettings.Count)
                return string.Empty;

            InputSettings inputSettingsAtIndex = inputSettings[inputIndex];
            if (inputSettingsAtIndex == null)
                return string.Empty;

            string inputTitle = inputSettingsAtIndex.Name;
            if(!string.IsNullOrEmpty(inputTitle))
                return inputTitle;

            return InputSettings.GetDefaultInputTitle(inputIndex, this.ProfileType);
        }

        public int GetNrInputSettings()
        {
            return inputSettings.Count;
        }

        public List<InputSettings> GetAllInputSettings()
        {
            // Returns the live list, not a copy, so callers that add or remove entries change this
            // object.
            return inputSettings;
        }

        public int AddInputSettings()
        {
            // The new index is the count before adding: with two inputs, the new one is titled for
            // index 2 and 2 is returned.
            int inputIndex = inputSettings.Count;
            inputSettings.Add(CreateInputSettings(profileType, inputIndex));
            return inputSettings.Count - 1;
        }

        public bool RemoveInputSettings(InputSettings ips)
        {
            if (inputSettings.Count == 1)
                return false; // at least one input required

            // Also false when ips is not in the list; no remaining input is retitled after a
            // removal.
            return inputSettings.Remove(ips);
        }

        public void OverruleInputSettings(List<InputSettings> l)
        {
            // Replaces the contents with the entries of l without checking their profile type; an
            // empty l leaves no inputs.
            inputSettings.Clear();
            inputSettings.AddRange(l);
        }

        public void OverruleInputSettings(int inputIndex, InputSettings s)
        {
            // Null settings, settings of another profile type and out-of-range indexes are ignored
            // without any signal to the caller.
            if (s == null)
                return;

            if (s.ProfileType != profileType)
                return;

            if (inputIndex >= 0 && inputIndex < inputSettings.Count)
                inputSettings[inputIndex] = s;
        }

        public string ProfileName
        {
            get { return profileName; }
            set { profileName = value; }
        }

        public ProfileBaseType ProfileType
        {
            get { return profileType; }
        }

        public bool EqualsNotOverride(ConfigurationSettings other)
        {
            if (other == null)
                return false;

            // id can differ f.i. when dataid selected from a different pda than the profile one
            // so don't check id

            if (this.profileName != other.ProfileName)
                return false;

            // Profile type is not compared; inputs must match pairwise in the same order.
            if (this.inputSettings.Count != other.inputSettings.Count)
                return false;
            
            for (int i = 0; i < this.inputSettings.Count; ++i)
            {
                if (!this.inputSettings[i].EqualsNotOverride(other.inputSettings[i]))
                    return false;
            }
            
            return true;
        }
        
        public ConfigurationSettings Clone()
        {
            List<InputSettings> cloneList = new List<InputSettings>();

            foreach (InputSettings input in inputSettings)
            {
                cloneList.Add(input.Clone());
            }
            
            // The constructor adds a default input that OverruleInputSettings then discards, so
            // the clone holds only the copies made above.
            ConfigurationSettings result = new ConfigurationSettings(this.profileType)
            {
                ProfileName = this.ProfileName
            };

            result.OverruleInputSettings(cloneList);
            
            return result;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("ConfigurationSettings");

            XmlHelper.AddElement(xmlOut, "ProfileName", this.ProfileName);
            
            foreach (InputSettings input in inputSettings)
            {
                // Each input writes its own element inside ConfigurationSettings, in list order,
                // which LoadFromXml reads back in the same order.
                input.SaveToXml(xmlOut);
            }

            xmlOut.WriteEndElement();
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            // Expects the parent node of the ConfigurationSettings element that SaveToXml writes;
            // if that element is absent, nothing changes.
            XmlNode xmlSettings = xmlIn["ConfigurationSettings"];
            if (xmlSettings == null)
                return;

            this.profileName = XmlHelper.LoadElementString(xmlSettings, "ProfileName");

			XmlNodeList nodes = xmlSettings.SelectNodes("child::InputSettings");
			// Cleared only after ProfileName is read; with no InputSettings children the list
			// stays empty.
			this.inputSettings.Clear();
			foreach (XmlNode inputSettingsXml in nodes)
			{
				// AddInputSettings returns the new index, so each input is first titled by its
				// position and then loads its own XML.
				this.inputSettings[AddInputSettings()].LoadFromXml(inputSettingsXml);
			}
        }

        public IEnumerable<string> GetAllInputIds()
        {
            // Concatenates the ids of all inputs in list order; duplicates across inputs are kept.
            List<string> result = new List<string>();
            foreach (InputSettings input in inputSettings)
            {
                result.AddRange(input.GetAllInputIds());
            }
            return result;
        }
    }
}
