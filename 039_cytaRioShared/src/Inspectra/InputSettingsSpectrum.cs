/*
 * Input settings for Spectrum profiles, adding one Speed signal to the base fields and
 * placeholders. Speed is copied, compared and saved after the base part and is accepted in
 * ChangeInput. Spectrum is one of the profiles whose placeholders follow changed defaults on
 * Update.
 */
using qualelia;
using qualelia.Utility;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class InputSettingsSpectrum : InputSettings
    {
        public string Speed;

        public InputSettingsSpectrum()
        {
            this.Speed = SignalId.Unassigned.ToString();
        }

        public override InputSettings Create()
        {
            return new InputSettingsSpectrum();
        }

        public override ProfileBaseType ProfileType
        {
            get { return ProfileBaseType.Spectrum; }
        }

        public override InputSettings Clone()
        {
            InputSettingsSpectrum ips = base.Clone() as InputSettingsSpectrum;
            ips.Speed = Speed;
            return ips;
        }

        public override IEnumerable<string> GetAllInputIds()
        {
            // MainId, EnableCalculations, Speed and the ids of non-static placeholder values.
            var values = new List<string> { MainId, EnableCalculations, this.Speed };
            foreach (var pair in NamesToValues)
            {
                if (!pair.Value.IsStatic())
                {
                    values.Add(pair.Value.StringId);
                }
            }
            return values;
        }

        public override bool EqualsNotOverride(InputSettings ips)
        {
            if (!base.EqualsNotOverride(ips))
                return false;

            // Rejects other types, including InputSettingsTeach, which has the same fields but is
            // not a subclass of this one.
            var ipss = ips as InputSettingsSpectrum;
            if (null == ipss)
                return false;

            if (this.Speed != ipss.Speed)
                return false;

            return true;
        }

        protected override void SaveToXmlInternal(XmlTextWriter xmlOut)
        {
            base.SaveToXmlInternal(xmlOut);
            xmlOut.AddElement("Speed", this.Speed);
        }

        protected override void LoadFromXmlInternal(XmlNode xmlIn)
        {
            base.LoadFromXmlInternal(xmlIn);
            this.Speed = xmlIn.LoadElementString("Speed");
        }

        public override void ChangeInput(string input, string id)
        {
            base.ChangeInput(input, id);
            if (input == "Speed")
            {
                this.Speed = id;
            }
        }

        public override List<string> GetSupportedInputs()
        {
            var l = base.GetSupportedInputs();
            l.Add("Speed");
            return l;
        }

        /// <summary>
        /// Shares its title text with InputSettingsTeach; index 0 yields the Spectrum text followed
        /// by 1.
        /// </summary>
        public static string GetDefaultInputTitle(int inputIndex)
        {
            return Resources.Spectrum + " " + (inputIndex + 1).ToString();
        }

        /// <summary>
        /// Untouched placeholder values take the new defaults. InputSettingsTeach does not override
        /// this, so the base no-op applies there.
        /// </summary>
        protected override void UpdateDefaultValuesForPlaceholders(List<PlaceholderDefinition> placeholders)
        {
            UpdateDefaultValuesForPlaceholdersHelp(placeholders);
        }
    }
}
