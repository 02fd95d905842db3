/*
 * Holds the PreWelder-specific settings of a level configuration on top of MLConfiguration:
 * offset, base length, mode and three signal assignments. The setters clamp the numeric values.
 * SaveToXml writes these fields inside an MLPreWelderConfiguration element and then nests the base
 * output in it. LoadFromXml reads the fields back and hands the MLConfiguration child node to the
 * base. IsSame compares field by field before deferring to the base.
 */
using System;
using System.Xml;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    [Serializable]
    public class MLPreWelderConfiguration : MLConfiguration
    {
        protected float offset;
        protected float lBase;
        protected PreWelderMode mode;
        
        protected SignalId ml_active;
        protected SignalId ml_speed;
        protected SignalId ml_speed2;

        public MLPreWelderConfiguration(int index)
            : base(index)
        {
            // Offset starts at its setter minimum of 1, and the base length starts at 0.1, above
            // its minimum of 0.001.
            offset = 1;
            lBase = 0.1f;
            mode = PreWelderMode.SpeedAndLength;
            ml_active = SignalId.Unassigned;
            ml_speed = SignalId.Unassigned;
            ml_speed2 = SignalId.Unassigned;
        }


        public float Offset
        {
            get { return offset; }
            // Clamped to at least 1: setting 0.5 stores 1, while setting 3 stores 3.
            set { offset = Math.Max(1, value);  }
        }

        public float LBase
        {
            get { return lBase; }
            // Clamped to at least 0.001, so a zero or negative value, whether set or loaded,
            // becomes 0.001.
            set { lBase = Math.Max(0.001f, value); }
        }

        public SignalId ML_Active
        {
            get { return ml_active; }
            set { ml_active = value; }
        }

        public SignalId ML_Speed
        {
            get { return ml_speed; }
            set { ml_speed = value; }
        }

        public SignalId ML_Speed2
        {
            get { return ml_speed2; }
            set { ml_speed2 = value; }
        }

        public PreWelderMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public override MLType MLType
        {
            get { return MLType.PreWelder; }
        }

        public override void SaveToXml(XmlWriter xmlOut, bool bFull, ArchiverConfiguration config, bool bAddVersionCompat)
        {
            xmlOut.WriteStartElement("MLPreWelderConfiguration");
            // Version data is added only when requested. The base call below always passes false,
            // so only this outer element asks for it.
            if (bAddVersionCompat)
                AddVersionCompatibility(xmlOut);

            xmlOut.AddElement("Offset", offset);
            xmlOut.AddElement("LBase", lBase);
            xmlOut.AddElement("Mode", (int)mode);
            xmlOut.AddElement("ML_Active", ML_Active);
			xmlOut.AddElement("ML_Speed", ML_Speed);
            xmlOut.AddElement("ML_Speed2", ML_Speed2);
			
			
			base.SaveToXml(xmlOut, bFull, config, false);

            xmlOut.WriteEndElement();
        }

        public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode mlNode, int version, bool bCheckVersionCompatibility)
        {
            // Numbers and the mode go through the properties, so the clamps apply and a missing
            // element keeps the current value. The three signal ids instead fall back to
            // Unassigned when missing.
            Offset = (float) mlNode.LoadElementDouble("Offset", Offset);
            LBase = (float)mlNode.LoadElementDouble("LBase", LBase);
            Mode = (PreWelderMode)mlNode.LoadElementInt("Mode", (int)Mode);
            ML_Active = mlNode.LoadElementSignalId("ML_Active", SignalId.Unassigned);
			ML_Speed = mlNode.LoadElementSignalId("ML_Speed", SignalId.Unassigned);
            ML_Speed2 = mlNode.LoadElementSignalId("ML_Speed2", SignalId.Unassigned);
            
			// The base data is read from the MLConfiguration child of this node, which is where
			// SaveToXml nests the base output.
			base.LoadFromXml(archConfig, mlNode["MLConfiguration"], version, bCheckVersionCompatibility);
        }

        public override bool IsSame(ArchiverLevelConfiguration level)
        {


            MLPreWelderConfiguration ml = level as MLPreWelderConfiguration;
            if (ml == null) return false;
            if (Offset != ml.Offset) return false;
            if (LBase != ml.LBase) return false;
            if (Mode != ml.Mode) return false;
            if (ML_Active != ml.ML_Active) return false;
            if (ML_Speed != ml.ML_Speed) return false;
            // ML_Speed2 counts only in TwoSpeeds mode. In any other mode, two configurations that
            // differ only in ML_Speed2 are treated as the same.
            if (Mode == PreWelderMode.TwoSpeeds && ML_Speed2 != ml.ML_Speed2) return false;


            return base.IsSame(level);
        }



    }
}
