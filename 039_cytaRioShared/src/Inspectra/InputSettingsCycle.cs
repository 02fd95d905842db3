/*
 * Input settings for Cycle profiles, adding start, stop and reset trigger signals and a SkipData
 * signal, each starting as the SignalId.Unassigned string. Clone, EqualsNotOverride and the XML
 * pair call the base first and then handle the four extra fields. ChangeInput and
 * GetSupportedInputs extend the base names with the trigger names, and default titles use the
 * Curve resource.
 */
using qualelia;
using qualelia.Utility;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class InputSettingsCycle : InputSettings
    {
        public string TriggerStart;
        public string TriggerStop;
        public string TriggerReset;
        public string SkipData;

        public InputSettingsCycle()
        {
            TriggerStart = SignalId.Unassigned.ToString();
            this.TriggerStop = SignalId.Unassigned.ToString();
            this.SkipData = SignalId.Unassigned.ToString();
            this.TriggerReset = SignalId.Unassigned.ToString();
        }

        public override InputSettings Create()
        {
            return new InputSettingsCycle();
        }

        public override ProfileBaseType ProfileType
        {
            get { return ProfileBaseType.Cycle; }
        }

        public override InputSettings Clone()
        {
            InputSettingsCycle ips = base.Clone() as InputSettingsCycle;
            ips.TriggerStart = TriggerStart;
            ips.TriggerStop = this.TriggerStop;
            ips.TriggerReset = this.TriggerReset;
            ips.SkipData = this.SkipData;
            return ips;
        }

        /// <summary>
        /// Lists MainId, the three trigger signals, SkipData and every non-static placeholder
        /// value. EnableCalculations is not part of this list for cycles.
        /// </summary>
        public override IEnumerable<string> GetAllInputIds()
        {
            var values = new List<string> { MainId, TriggerStart, this.TriggerStop, this.TriggerReset, this.SkipData };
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

            // Settings of another profile type fail here even when the shared base fields match.
            var ipsor = ips as InputSettingsCycle;
            if (null == ipsor)
                return false;
            if (this.TriggerStart != ipsor.TriggerStart)
                return false;
            if (this.TriggerStop != ipsor.TriggerStop)
                return false;
            if (this.TriggerReset != ipsor.TriggerReset)
                return false;
            if (this.SkipData != ipsor.SkipData)
                return false;

            return true;
        }

        protected override void SaveToXmlInternal(XmlTextWriter xmlOut)
        {
            base.SaveToXmlInternal(xmlOut);
            xmlOut.AddElement("TriggerStart", this.TriggerStart);
            xmlOut.AddElement("TriggerStop", this.TriggerStop);
            xmlOut.AddElement("TriggerReset", this.TriggerReset);
            xmlOut.AddElement("SkipData", this.SkipData);
        }

        /// <summary>
        /// Reads a node written by SaveToXmlInternal; the four extra fields are read after the base
        /// fields and placeholders.
        /// </summary>
        protected override void LoadFromXmlInternal(XmlNode xmlIn)
        {
            base.LoadFromXmlInternal(xmlIn);
            this.TriggerStart = xmlIn.LoadElementString("TriggerStart");
            this.TriggerStop = xmlIn.LoadElementString("TriggerStop");
            this.TriggerReset = xmlIn.LoadElementString("TriggerReset");
            this.SkipData = xmlIn.LoadElementString("SkipData");
        }

        /// <summary>
        /// The base call already handles MainId, EnableCalculations and placeholder names. The
        /// chain below then matches the cycle names and accepts Trigger as another name for
        /// TriggerStart.
        /// </summary>
        public override void ChangeInput(string input, string id)
        {
            base.ChangeInput(input, id);
            if (input == "MainId")
            {
                MainId = id;
            }
            else if (input == "TriggerStart" || input == "Trigger")
            {
                TriggerStart = id;
            }
            else if (input == "TriggerStop")
            {
                this.TriggerStop = id;
            }
            else if (input == "TriggerReset")
            {
                this.TriggerReset = id;
            }
            else if (input == "SkipData")
            {
                this.SkipData = id;
            }
        }

        /// <summary>
        /// Extends the base list, so it holds the base names and placeholder names followed by the
        /// cycle names, including the Trigger alias.
        /// </summary>
        public override List<string> GetSupportedInputs()
        {
            var l = base.GetSupportedInputs();
            l.Add("MainId");
            l.Add("TriggerStart");
            l.Add("Trigger");
            l.Add("TriggerStop");
            l.Add("TriggerReset");
            l.Add("SkipData");
            return l;
        }

        /// <summary>
        /// inputIndex is zero-based, so index 2 gives the Curve resource text followed by 3.
        /// </summary>
        public static string GetDefaultInputTitle(int inputIndex)
        {
            return Resources.Curve + " " + (inputIndex + 1).ToString();
        }
    }
}
