/*
 * Defines two multi-level archiver configurations, a dividing one and a reversing one, that extend
 * MLConfiguration with their own signal settings. Each class saves its own fields inside its own
 * XML element. It then has the base class write the shared part nested within that element.
 * Loading reads the class's own fields first and hands the nested MLConfiguration child to the
 * base loader. IsSame checks the subclass fields before deferring to the base comparison. The
 * reversing class also adjusts the version compatibility number depending on whether its Combined
 * option is in use.
 */
using qualelia.IoConfiguration;
using qualelia.Utility;
using System;
using System.Linq;
using System.Xml;

namespace qualelia.Server.Archiver
{
    [Serializable]
    public class MLDividingConfiguration : MLConfiguration
    {
        #region Constructors
        public MLDividingConfiguration(int index) : base(index)
        {
            this.coilIdOut = SignalId.Unassigned;
        }
        #endregion 

        #region Properties
        protected SignalId coilIdOut;
        public SignalId CoilIdOut
        {
            get { return coilIdOut; }
            set { coilIdOut = value; }
        }
        public override MLType MLType { get { return MLType.Dividing; } }
        #endregion

        #region Methods
        public override void SaveToXml(XmlWriter xmlOut, bool bFull, ArchiverConfiguration config, bool bAddVersionCompat)
        {
            xmlOut.WriteStartElement("MLDividingConfiguration");
            if (bAddVersionCompat)
                AddVersionCompatibility(xmlOut);

            XmlHelper.AddElement(xmlOut, "CoilIdOut", CoilIdOut);

            // The base part is written nested inside this element with bAddVersionCompat set to
            // false. Any compatibility marker is added above, on the outer element only.
            base.SaveToXml(xmlOut, bFull, config, false);

            xmlOut.WriteEndElement();
        }

        public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode mlNode, int version, bool bCheckVersionCompatibility)
        {
            // The current value is passed as the fallback, so a missing CoilIdOut element keeps
            // what was set before, which is Unassigned for a new instance. The base reads from the
            // nested MLConfiguration child, matching the base part that SaveToXml writes inside
            // this element.
            CoilIdOut = XmlHelper.LoadElementSignalId(mlNode, "CoilIdOut", CoilIdOut);
            base.LoadFromXml(archConfig, mlNode["MLConfiguration"], version, bCheckVersionCompatibility);
        }

        public override bool IsSame(ArchiverLevelConfiguration level)
        {
            // The as-cast makes null or a level of any other type compare as different before any
            // field is read.
            MLDividingConfiguration ML = level as MLDividingConfiguration;
            if (ML == null)
                return false;

            if (this.CoilIdOut != ML.CoilIdOut)
                return false;

            return base.IsSame(level);
        }
        #endregion
    }

    [Serializable]
    public class MLReversingConfiguration : MLConfiguration
    {
        #region Constructors
        public MLReversingConfiguration(int index) : base(index)
        {
            this.passNumber = SignalId.Unassigned;
            // The defaults of five passes and a module offset of 10000 go straight into the fields
            // and bypass the clamping setters. Both values already lie inside the ranges those
            // setters enforce.
            this.maxPasses = 5;
            this.lastPass = SignalId.Unassigned;
            this.estimatedElongation = 50;
            this.moduleOffset = 10000;
            this.bCombined = false;
        }
        #endregion

        #region Properties
        protected int maxPasses;
        public int MaxPasses
        {
            get { return maxPasses; }
            // At least two passes are kept: setting 0 or 1 stores 2, and setting 5 stores 5.
            // NrSubMLs reports this same value.
            set { maxPasses = Math.Max(2, value); }
        }
        protected SignalId passNumber;
        public SignalId PassNumber
        {
            get { return passNumber; }
            set { passNumber = value; }
        }
        protected int moduleOffset;
        protected SignalId lastPass;
        public SignalId LastPass
        {
            get { return lastPass; }
            set { lastPass = value; }
        }
        public int ModuleOffset
        {
            get 
            {
                return moduleOffset; 
            }
            set
            {
                // Clamped to the range 1 to 300000: 0 becomes 1, 500000 becomes 300000, and 10000
                // stays 10000.
                moduleOffset = Math.Max(1, Math.Min(300000, value)); 
            }
        }
        protected bool bCombined;
        public bool Combined
        {
            get { return bCombined; }
            set { bCombined = value; }
        }
        public override int NrSubMLs { get { return MaxPasses; } }
        public override MLType MLType { get { return MLType.Reversing; } }
        #endregion

        #region Methods
        public override void SaveToXml(XmlWriter xmlOut, bool bFull, ArchiverConfiguration config, bool bAddVersionCompat)
        {
            xmlOut.WriteStartElement("MLReversingConfiguration");
            if (bAddVersionCompat)
                AddVersionCompatibility(xmlOut);

            XmlHelper.AddElement(xmlOut, "PassNumber", PassNumber);
            XmlHelper.AddElement(xmlOut, "MaxPasses", MaxPasses);
            XmlHelper.AddElement(xmlOut, "LastPass", LastPass);
            XmlHelper.AddElement(xmlOut, "ModuleOffset", ModuleOffset);
            XmlHelper.AddElement(xmlOut, "Combined", Combined);

            base.SaveToXml(xmlOut, bFull, config, false);

            xmlOut.WriteEndElement();
        }

        public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode mlNode, int version, bool bCheckVersionCompatibility)
        {
            PassNumber = XmlHelper.LoadElementSignalId(mlNode, "PassNumber", PassNumber);
            // Values pass through the property setters, so a stored MaxPasses of 1 loads as 2 and
            // an out-of-range ModuleOffset is clamped. Each missing element keeps the current
            // value.
            MaxPasses = XmlHelper.LoadElementInt(mlNode, "MaxPasses", MaxPasses);
            LastPass = XmlHelper.LoadElementSignalId(mlNode, "LastPass", LastPass);
            ModuleOffset = XmlHelper.LoadElementInt(mlNode, "ModuleOffset", ModuleOffset);
            Combined = XmlHelper.LoadElementBool(mlNode, "Combined", Combined);
            base.LoadFromXml(archConfig, mlNode["MLConfiguration"], version, bCheckVersionCompatibility);
        }

        public override bool IsSame(ArchiverLevelConfiguration level)
        {
            MLReversingConfiguration ML = level as MLReversingConfiguration;
            if (ML == null)
                return false;

            if (this.PassNumber != ML.PassNumber)
                return false;
            if (this.MaxPasses != ML.MaxPasses)
                return false;
            if (this.ModuleOffset != ML.ModuleOffset)
                return false;
            if (this.LastPass != ML.LastPass)
                return false;
            if (this.Combined != ML.Combined)
                return false;

            return base.IsSame(level);
        }

        /// <summary>
        /// When loading, the number is always updated with 7, 1, 0, whatever this instance holds.
        /// When saving, the update is applied only if Combined is true, so configurations that
        /// leave Combined off keep the base number.
        /// </summary>
        public override int GetVersionCompatibilityNumber(bool bLoading)
        {
            int nr = base.GetVersionCompatibilityNumber(bLoading);
            if (bLoading)
            {
                nr = VersionCompatibility.UpdateNumber(nr, 7, 1, 0);//in 7.1.0 added Combined for reversing
                return nr;
            }
            if (this.Combined)
                nr = VersionCompatibility.UpdateNumber(nr, 7, 1, 0);//in 7.1.0 added Combined for reversing
            return nr;
        }
        #endregion
    }
}
