/*
 * Keeps an ordered list of analog signal functions chosen for a band, alongside a fixed catalogue
 * per subclass of the functions that may be chosen. The abstract base turns the chosen list into
 * display text, compares it in order, and writes it to and reads it from XML.
 * CycleBandFunctionList and SpectrumBandFunctionList each fill their catalogue once in a static
 * constructor and start every new instance with three default choices. Their Clone builds a fresh
 * instance and replaces those defaults. Loading from XML overwrites the chosen list of an existing
 * instance.
 */
using qualelia.Utility;
using cytaRio.Shared.Properties;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public abstract class InspectraAnalogFunctionList
    {
        /// <summary>
        /// Returns the list itself, not a copy; the setter replaces the reference that ToString,
        /// SaveToXml and the comparison read.
        /// </summary>
        public List<InspectraAnalogSignalFunction> ChosenFunctions
        {
            get { return chosenFunctions; }
            set { chosenFunctions = value; }
        }

        public abstract InspectraAnalogFunctionList Clone();

        /// <summary>
        /// Joins the display strings of the chosen functions with ", ", so two choices give "A, B";
        /// with none chosen it returns the None resource wrapped in angle brackets.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < chosenFunctions.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(EnumUtilityShared.GetStringByEnum(chosenFunctions[i]));
            }
            string s = sb.ToString();
            if (string.IsNullOrEmpty(s))
                s = "<" + Resources.None + ">";
            return s;
        }

        /// <summary>
        /// Equal only when both lists have the same length and the same function at each position,
        /// so [CycleMinimum, CycleMaximum] and [CycleMaximum, CycleMinimum] differ.
        /// </summary>
        public bool EqualsNotOverride(InspectraAnalogFunctionList l)
        {
            if (this.chosenFunctions.Count != l.ChosenFunctions.Count)
                return false;
            for (int i = 0; i < this.chosenFunctions.Count; i++)
            {
                if (this.chosenFunctions[i] != l.ChosenFunctions[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Adds a child named xmlName under the given element, then one Function element per choice
        /// holding the enum's integer value, in list order; LoadFromXml reads exactly this layout.
        /// </summary>
        public void SaveToXml(XmlElement calculationPropertiesEl, string xmlName)
        {
            XmlElement functionsEl = calculationPropertiesEl.OwnerDocument.CreateElement(xmlName);
            calculationPropertiesEl.AppendChild(functionsEl);
            for (int i = 0; i < this.chosenFunctions.Count; i++)
            {
                XmlHelper.AddElement(functionsEl, "Function", (int)chosenFunctions[i]);
            }
        }

        /// <summary>
        /// The indexer picks the first child element with that name.
        /// </summary>
        public void LoadFromXml(XmlNode calculationPropertiesEl, string xmlName)
        {
            XmlNode functionsEl = calculationPropertiesEl[xmlName];
            // When the element is absent the current list stays as it is, which for a new instance
            // means the constructor defaults; when it is present, even an empty element clears the
            // list.
            if (functionsEl != null)
            {
                chosenFunctions.Clear();
                XmlNodeList nodes = functionsEl.SelectNodes("child::Function");
                foreach (XmlNode functionEl in nodes)
                {
                    int function;
                    // Entries whose text is not an integer are skipped; integers are cast to the
                    // enum without being checked against GetAvailableFunctions.
                    if (int.TryParse(functionEl.InnerText, out function))
                        chosenFunctions.Add((InspectraAnalogSignalFunction)function);
                }
            }
        }

        public abstract List<InspectraAnalogSignalFunction> GetAvailableFunctions();

        protected List<InspectraAnalogSignalFunction> chosenFunctions = new List<InspectraAnalogSignalFunction>();
    }



    [Serializable]
    public class CycleBandFunctionList : InspectraAnalogFunctionList
    {
        /// <summary>
        /// One list shared by every instance and handed out as the same object by
        /// GetAvailableFunctionsStatic, so a change made through any caller is seen everywhere.
        /// </summary>
        protected static List<InspectraAnalogSignalFunction> availableFunctions;

        static CycleBandFunctionList()
        {
            availableFunctions = new List<InspectraAnalogSignalFunction>();
            availableFunctions.Add(InspectraAnalogSignalFunction.CycleMinimum);
            availableFunctions.Add(InspectraAnalogSignalFunction.CycleMinimumPosition);
            availableFunctions.Add(InspectraAnalogSignalFunction.CycleMaximum);
            availableFunctions.Add(InspectraAnalogSignalFunction.CycleMaximumPosition);
            availableFunctions.Add(InspectraAnalogSignalFunction.CycleAverage);
            availableFunctions.Add(InspectraAnalogSignalFunction.CycleRMS);
            availableFunctions.Add(InspectraAnalogSignalFunction.CycleStandardDeviation);
            availableFunctions.Add(InspectraAnalogSignalFunction.CycleMinMaxRange);
            availableFunctions.Add(InspectraAnalogSignalFunction.CycleChange);
        }

        /// <summary>
        /// Every new cycle band list starts with minimum, maximum and average chosen.
        /// </summary>
        public CycleBandFunctionList()
        {
            chosenFunctions.Add(InspectraAnalogSignalFunction.CycleMinimum);
            chosenFunctions.Add(InspectraAnalogSignalFunction.CycleMaximum);
            chosenFunctions.Add(InspectraAnalogSignalFunction.CycleAverage);
        }

        public override InspectraAnalogFunctionList Clone()
        {
            // The new instance's constructor defaults are cleared first, so the copy holds exactly
            // this list, in a separate List object.
            CycleBandFunctionList l = new CycleBandFunctionList();
            l.chosenFunctions.Clear();
            l.chosenFunctions.AddRange(this.chosenFunctions);
            return l;
        }

        public static List<InspectraAnalogSignalFunction> GetAvailableFunctionsStatic()
        {
            return availableFunctions;
        }

        public override List<InspectraAnalogSignalFunction> GetAvailableFunctions()
        {
            return GetAvailableFunctionsStatic();
        }
    }

    [Serializable]
    public class SpectrumBandFunctionList : InspectraAnalogFunctionList
    {
        protected static List<InspectraAnalogSignalFunction> availableFunctions;

        static SpectrumBandFunctionList()
        {
            availableFunctions = new List<InspectraAnalogSignalFunction>();
            availableFunctions.Add(InspectraAnalogSignalFunction.Peak);
            availableFunctions.Add(InspectraAnalogSignalFunction.PeakFrequency);
            availableFunctions.Add(InspectraAnalogSignalFunction.RMSFreq);
            availableFunctions.Add(InspectraAnalogSignalFunction.PeakPhaseFreq);
            availableFunctions.Add(InspectraAnalogSignalFunction.CrestFreq);
        }

        /// <summary>
        /// New spectrum lists start with Peak, PeakFrequency and RMSFreq chosen, out of the five
        /// catalogue entries.
        /// </summary>
        public SpectrumBandFunctionList()
        {
            chosenFunctions.Add(InspectraAnalogSignalFunction.Peak);
            chosenFunctions.Add(InspectraAnalogSignalFunction.PeakFrequency);
            chosenFunctions.Add(InspectraAnalogSignalFunction.RMSFreq);
        }

        public override InspectraAnalogFunctionList Clone()
        {
            SpectrumBandFunctionList l = new SpectrumBandFunctionList();
            l.chosenFunctions.Clear();
            l.chosenFunctions.AddRange(this.chosenFunctions);
            return l;
        }

        public static List<InspectraAnalogSignalFunction> GetAvailableFunctionsStatic()
        {
            return availableFunctions;
        }

        public override List<InspectraAnalogSignalFunction> GetAvailableFunctions()
        {
            return GetAvailableFunctionsStatic();
        }
    }
}
