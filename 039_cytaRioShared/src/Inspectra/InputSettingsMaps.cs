/*
 * Input settings for Maps profiles, describing a position by Latitude and Longitude signals plus a
 * Label signal. Longitude has no field of its own: it reads and writes MainId, so it is saved in
 * the base MainId element and compared and cloned by the base code. Unlike the other profiles,
 * ChangeInput and GetSupportedInputs replace the base behaviour instead of extending it.
 */
using qualelia;
using qualelia.Utility;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class InputSettingsMaps : InputSettings
    {
        private string latitude;
        private string label;
        public InputSettingsMaps()
        {
            Latitude = SignalId.Unassigned.ToString();
            Label = SignalId.Unassigned.ToString();
        }

        public string Latitude
        {
            get { return latitude; }
            set { latitude = value; }
        }

        /// <summary>
        /// Alias for MainId; setting it changes the value that the base class saves, compares and
        /// lists.
        /// </summary>
        public string Longitude
        {
            get { return MainId; }
            set { MainId = value; }
        }

        public string Label
        {
            get { return label; }
            set { label = value; }
        }

        public override InputSettings Create()
        {
            return new InputSettingsMaps();
        }

        public override ProfileBaseType ProfileType
        {
            get { return ProfileBaseType.Maps; }
        }

        public override InputSettings Clone()
        {
            var ips = base.Clone() as InputSettingsMaps;
            ips.Latitude = Latitude;
            ips.Label = Label;
            return ips;
        }

        /// <summary>
        /// Longitude (as MainId), Latitude, Label and every non-static placeholder value;
        /// EnableCalculations is not listed.
        /// </summary>
        public override IEnumerable<string> GetAllInputIds()
        {
            var values = new List<string> { MainId, this.Latitude, this.Label };
            foreach(var pair in NamesToValues)
            {
                if(!pair.Value.IsStatic())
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

            var ipsm = ips as InputSettingsMaps;
            if (null == ipsm)
                return false;
            if (this.Latitude != ipsm.Latitude)
                return false;
            if (this.Label != ipsm.Label)
                return false;

            return true;
        }

        protected override void SaveToXmlInternal(XmlTextWriter xmlOut)
        {
            base.SaveToXmlInternal(xmlOut);
            xmlOut.AddElement("Latitude", this.Latitude);
            xmlOut.AddElement("Label", this.Label);
        }

        protected override void LoadFromXmlInternal(XmlNode xmlIn)
        {
            base.LoadFromXmlInternal(xmlIn);
            this.Latitude = xmlIn.LoadElementString("Latitude");
            this.Label = xmlIn.LoadElementString("Label");
        }

        /// <summary>
        /// The base is not called, so only these three names have an effect. MainId,
        /// EnableCalculations and placeholder names are ignored here, and MainId can be reached
        /// only as Longitude.
        /// </summary>
        public override void ChangeInput(string input, string id)
        {
            if (input == "Latitude")
            {
                Latitude = id;
            }
            else if (input == "Longitude")
            {
                Longitude = id;
            }
            else if (input == "Label")
            {
                Label = id;
            }
        }

        /// <summary>
        /// Fixed list matching ChangeInput; placeholder names are not offered for maps.
        /// </summary>
        public override List<string> GetSupportedInputs()
        {
            return new List<string> { "Latitude", "Longitude", "Label" };
        }

        /// <summary>
        /// Zero-based index, so 0 gives the Route text followed by 1.
        /// </summary>
        public static string GetDefaultInputTitle(int inputIndex)
        {
            return Resources.Route + " " + (inputIndex + 1).ToString();
        }


    }
}
