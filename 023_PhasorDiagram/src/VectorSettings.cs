/*
 * Holds the settings for one diagram vector: its signal function, input, phase and amplitude ids,
 * name and enabled flag. The constructor creates every vector disabled with empty ids, and
 * Available treats a vector as usable only once it is enabled and has the ids its function needs.
 * SaveToXml writes one Vector element whose child names LoadFromXml reads back, so the two must
 * change together. Clone copies every field.
 */
using qualelia.Data.PropTree.Schema;
using qualelia.View.Utility;
using cytaRio.Shared.PQU;
using System;
using System.Security.Permissions;
using System.Xml;

namespace PhasorDiagram
{
    public class VectorSettings
    {
        private string name;
        private string phaseId;
        private string amplitudeId;
        private PQUAnalogSignalFunction function;
        private PQUInput input;
        private bool enabled;

        public VectorSettings(PQUAnalogSignalFunction function, PQUInput input)
        {
            this.function = function;
            this.input = input;
            phaseId = string.Empty;
            amplitudeId = string.Empty;
            name = string.Empty;
            enabled = false;
        }

        /// <summary>
        /// Power functions use their power-value ordinal as the colour index. Symmetry functions
        /// map Input1 to 0, Input2 to 1 and any other input to 2. Every other function keeps 0.
        /// </summary>
        private int GetDefaultColorIndex(PQUAnalogSignalFunction function, PQUInput input)
        {
            int iCI = 0;
            if (PowerVector.IsPowerValueFunction(function))
            {
                iCI = (int)PowerVector.ConvertFunctionToPowerValue(function);
            }
            else if (SymmetryVector.IsSymmetryValueFunction(function))
            {
                if (input == PQUInput.Input1)
                    iCI = 0;
                else if (input == PQUInput.Input2)
                    iCI = 1;
                else
                    iCI = 2;
            }

            // Negative ordinals clamp to 0. Example: a symmetry vector on a third input yields 2,
            // which is then replaced by 5.
            int iCol = Math.Max(0, iCI);
            if (iCol == 2)
                iCol = 5; //magenta instead of white

            return iCol;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool Available
        {
            get
            {
                if (!enabled)
                    return false;
                if (string.IsNullOrEmpty(amplitudeId))
                    return false;
                // The three power functions need only an amplitude id; every other function also
                // needs a phase id. Example: an enabled RealPower vector with an amplitude id and
                // an empty phase id is available.
                if (function != PQUAnalogSignalFunction.RealPower
                    && function != PQUAnalogSignalFunction.ApparentPower
                    && function != PQUAnalogSignalFunction.ReactivePower
                    && string.IsNullOrEmpty(phaseId))
                    return false;
                return true;
            }
        }

        public string PhaseId
        {
            get { return phaseId; }
            set { phaseId = value; }
        }

        public string AmplitudeId
        {
            get { return amplitudeId; }
            set { amplitudeId = value; }
        }

        public PQUAnalogSignalFunction Function
        {
            get { return function; }
            set { function = value; }
        }

        public PQUInput Input
        {
            get { return input; }
            set { input = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public VectorSettings Clone()
        {
            // The initializer runs after the constructor, so the copied values overwrite the
            // constructor's empty defaults.
            return new VectorSettings(function, input)
            {
                enabled = enabled,
                phaseId = phaseId,
                amplitudeId = amplitudeId,
                Name = name
            };
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("Vector");
            // Enums are stored as integers, so reordering enum members would change the meaning of
            // saved files.
            XmlHelper.AddElement(xmlOut, "input", (int)input);
            XmlHelper.AddElement(xmlOut, "function", (int)function);
            XmlHelper.AddElement(xmlOut, "phaseId", phaseId);
            XmlHelper.AddElement(xmlOut, "amplitudeId", amplitudeId);
            XmlHelper.AddElement(xmlOut, "enabled", enabled);
            XmlHelper.AddElement(xmlOut, "name", name);
            xmlOut.WriteEndElement();
        }

        public static VectorSettings LoadFromXml(XmlNode node)
        {
            // A missing function or input element falls back to 1000, cast to the enum. Missing
            // ids keep the constructor's empty strings, and a missing enabled element leaves the
            // vector disabled.
            int iFunction = XmlHelper.LoadElementInt(node, "function", 1000);
            PQUInput vectorInput = (PQUInput)XmlHelper.LoadElementInt(node, "input", 1000);
            VectorSettings settings = new VectorSettings((PQUAnalogSignalFunction)iFunction, vectorInput);
            settings.phaseId = XmlHelper.LoadElementString(node, "phaseId", settings.phaseId);
            settings.amplitudeId = XmlHelper.LoadElementString(node, "amplitudeId", settings.amplitudeId);
            settings.Enabled = XmlHelper.LoadElementBool(node, "enabled", false);
            settings.name = XmlHelper.LoadElementString(node, "name");
            return settings;
        }
    }
}
