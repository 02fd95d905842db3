/*
 * Input settings for Orbit profiles, which pair two signals, X and Y, with a KeyPhasor signal. X
 * has no field of its own and is stored in MainId, so the base class saves, compares and clones
 * it. The extra fields follow the usual pattern of calling the base first, and titles use the
 * Orbit resource.
 */
using qualelia;
using qualelia.Utility;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class InputSettingsOrbit : InputSettings
    {
        public string Y; // X is MainId
        public string KeyPhasor;

        public InputSettingsOrbit()
        {
            this.Y = SignalId.Unassigned.ToString();
            this.KeyPhasor = SignalId.Unassigned.ToString();
        }

       public override InputSettings Create()
        {
            return new InputSettingsOrbit();
        }

        public override ProfileBaseType ProfileType
        {
            get { return ProfileBaseType.Orbit; }
        }

        public override InputSettings Clone()
        {
            InputSettingsOrbit ips = base.Clone() as InputSettingsOrbit;
            ips.Y = Y;
            ips.KeyPhasor = this.KeyPhasor;
            return ips;
        }

        public override IEnumerable<string> GetAllInputIds()
        {
            // X, Y, EnableCalculations, KeyPhasor and each non-static placeholder value, in that
            // order.
            var values = new List<string> { this.X, this.Y, this.EnableCalculations, this.KeyPhasor };
            foreach (var pair in NamesToValues)
            {
                if (!pair.Value.IsStatic())
                {
                    values.Add(pair.Value.StringId);
                }
            }
            return values;
        }
        
        /// <summary>
        /// Alias for MainId, so ChangeInput with either MainId or SignalX changes the same value.
        /// </summary>
        public string X
        {
            get { return MainId; }
            set { MainId = value; }
        }

        public override bool EqualsNotOverride(InputSettings ips)
        {
            if (!base.EqualsNotOverride(ips))
                return false;

            var ipsor = ips as InputSettingsOrbit;
            if (null == ipsor)
                return false;
            if (this.Y != ipsor.Y)
                return false;
            if (this.KeyPhasor != ipsor.KeyPhasor)
                return false;

            return true;
        }

        protected override void SaveToXmlInternal(XmlTextWriter xmlOut)
        {
            base.SaveToXmlInternal(xmlOut);
            xmlOut.AddElement("Y", this.Y);
            xmlOut.AddElement("KeyPhasor", this.KeyPhasor);
        }

        protected override void LoadFromXmlInternal(XmlNode xmlIn)
        {
            base.LoadFromXmlInternal(xmlIn);
            this.Y = xmlIn.LoadElementString("Y");
            this.KeyPhasor = xmlIn.LoadElementString("KeyPhasor");
        }

        /// <summary>
        /// The base call handles MainId, EnableCalculations and placeholders first. SignalX and
        /// SignalY then map to X and Y, so these input names differ from the field names.
        /// </summary>
        public override void ChangeInput(string input, string id)
        {
            base.ChangeInput(input, id);
            if (input == "KeyPhasor")
            {
                this.KeyPhasor = id;
            }
            else if (input == "SignalX")
            {
                X = id;
            }
            else if (input == "SignalY")
            {
                this.Y = id;
            }
        }

        /// <summary>
        /// Adds the orbit names to the base list. SignalX and MainId both end up in it, and both
        /// reach the same field.
        /// </summary>
        public override List<string> GetSupportedInputs()
        {
            var l = base.GetSupportedInputs();
            l.Add("KeyPhasor");
            l.Add("SignalX");
            l.Add("SignalY");
            return l;
        }

        public static string GetDefaultInputTitle(int inputIndex)
        {
            return Resources.Orbit + " " + (inputIndex + 1).ToString();
        }
    }
}
