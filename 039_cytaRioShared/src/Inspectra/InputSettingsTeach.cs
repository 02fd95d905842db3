/*
 * Input settings for SpectrumTeach profiles, with the same Speed signal and title text as the
 * spectrum settings but a separate type and profile type. Clone, EqualsNotOverride, the XML pair
 * and the input methods extend the base in the same way. It does not override the placeholder
 * default hook, so Update only adds and removes placeholders here.
 */
using qualelia;
using qualelia.Utility;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class InputSettingsTeach : InputSettings
    {
        public string Speed;

        public InputSettingsTeach()
        {
            this.Speed = SignalId.Unassigned.ToString();
        }

        public override InputSettings Create()
        {
            return new InputSettingsTeach();
        }

        public override ProfileBaseType ProfileType
        {
            get { return ProfileBaseType.SpectrumTeach; }
        }

        public override InputSettings Clone()
        {
            InputSettingsTeach ips = base.Clone() as InputSettingsTeach;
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

            // An InputSettingsSpectrum with equal fields still compares as different, because the
            // two types are unrelated.
            var ipss = ips as InputSettingsTeach;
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
        /// Uses the Spectrum resource, so teach and spectrum inputs at the same index get the same
        /// default title.
        /// </summary>
        public static string GetDefaultInputTitle(int inputIndex)
        {
            return Resources.Spectrum + " " + (inputIndex + 1).ToString();
        }
    }
}
