/*
 * Input settings for Computation profiles. On top of the base fields they keep a Timebase and a
 * FileForExpressions number, which are copied, compared and saved after the base part. Untouched
 * placeholder defaults are refreshed on Update, and the list of input ids holds only placeholder
 * values that refer to signals.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
    public class InputSettingsComputation : InputSettings
    {
        public int Timebase;
        public int FileForExpressions;
        /// <summary>
        /// This instance field is set before the constructor body runs, so Timebase starts at
        /// 100000. The same value is passed as the default when Timebase is loaded from XML.
        /// </summary>
        public int DefaultTimebase = 100000;
        public InputSettingsComputation()
        {
            Timebase = DefaultTimebase;

        }

        public override InputSettings Create()
        {
            return new InputSettingsComputation();
        }

        public override ProfileBaseType ProfileType
        {
            get { return ProfileBaseType.Computation; }
        }

        public override InputSettings Clone()
        {
            // base.Clone() builds the instance through Create, so the cast yields an
            // InputSettingsComputation here.
            var ips = base.Clone() as InputSettingsComputation;
            ips.Timebase = Timebase;
            ips.FileForExpressions = FileForExpressions;
            return ips;
        }

        /// <summary>
        /// Unlike the other profiles, MainId and EnableCalculations are left out and only
        /// non-static placeholder values contribute. A map holding only static values therefore
        /// gives an empty list.
        /// </summary>
        public override IEnumerable<string> GetAllInputIds()
        {
            var values = new List<string>();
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

            // The base check can pass for settings of any subclass, so this type test is what
            // rejects another profile type.
            var ipsc = ips as InputSettingsComputation;
            if (null == ipsc)
                return false;

            if (Timebase != ipsc.Timebase)
                return false;
            if (FileForExpressions != ipsc.FileForExpressions)
                return false;

            return true;
        }

        protected override void SaveToXmlInternal(XmlTextWriter xmlOut)
        {
            base.SaveToXmlInternal(xmlOut);
            xmlOut.AddElement("Timebase", Timebase);
            xmlOut.AddElement("FileForExpressions", FileForExpressions);
        }

        protected override void LoadFromXmlInternal(XmlNode xmlIn)
        {
            base.LoadFromXmlInternal(xmlIn);
            Timebase = xmlIn.LoadElementInt("Timebase", DefaultTimebase);
            FileForExpressions = xmlIn.LoadElementInt("FileForExpressions", 0);
        }

        /// <summary>
        /// Adds nothing to the base behaviour; the same holds for GetSupportedInputs below.
        /// </summary>
        public override void ChangeInput(string input, string id)
        {
            base.ChangeInput(input, id);
        }

        public override List<string> GetSupportedInputs()
        {
            return base.GetSupportedInputs();
        }

        protected override void UpdateDefaultValuesForPlaceholders(List<PlaceholderDefinition> placeholders)
        {
            UpdateDefaultValuesForPlaceholdersHelp(placeholders);
        }

    }
}
