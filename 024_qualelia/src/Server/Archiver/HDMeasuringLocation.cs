/*
 * Describes one measuring location of a length level: its identity, the signal ids for coil id,
 * speed and coil present, the signals to capture, and how Dig512 signals are written. LoadFromXml
 * reads both the current layout and an older one that stored the coil id as a technostring; that
 * string waits in OldCoilIdTechno until ConvertTechnostrings resolves it. IsSame compares two
 * locations field by field, and UpdateProcessingStats adds the signals of an active location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    [Serializable()]
    public class HDMeasuringLocation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HDMeasuringLocation()
        {
            Active = true;
            // -1 is the id kept when a loaded node has no Id element.
            Id = -1;
            Name = "ML";
            OldCoilIdTechno = null;
            CoilId = SignalId.Unassigned;
            Speed = SignalId.Unassigned;
            CoilPresent = SignalId.Unassigned;
            Signals = new List<ArchiverSignal>();
            // True is the default for new locations; LoadFromXml may change it for old files.
            WriteDig512SignalsAsBitDecodedValues = true;
        }

        /// <summary>
        /// indicates if this ML is active
        /// </summary>
        public bool Active;
        /// <summary>
        /// the id of this ML
        /// </summary>
        public int Id;
        /// <summary>
        /// the name of this ML
        /// </summary>
        public string Name;
        /// <summary>
        /// the technostring of the coilid. used for temporary storage and backwards compatability only
        /// </summary>
        public string OldCoilIdTechno;
        /// <summary>
        /// the coilid signal id
        /// </summary>
        public SignalId CoilId;
        /// <summary>
        /// the speed signal id
        /// </summary>
        public SignalId Speed;
        /// <summary>
        /// the coil present signal id
        /// </summary>
        public SignalId CoilPresent;
        /// <summary>
        /// list with the signals to capture for this ML
        /// </summary>
        public List<ArchiverSignal> Signals;
        /// <summary>
        /// If the Dig512 signals of this measuring location should be written as bit-decoded values.
        /// </summary>
        public bool WriteDig512SignalsAsBitDecodedValues;

        /// <summary>
        /// Saves this configuration to the xmlfile
        /// </summary>
        public void SaveToXml(XmlWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Active", Active);
            XmlHelper.AddElement(xmlOut, "Id", Id);
            XmlHelper.AddElement(xmlOut, "Name", Name);
            // The coil id is written directly as a signal id and read back with
            // LoadElementSignalId. Speed and coil present go through their string form and
            // SignalId.Parse instead.
            XmlHelper.AddElement(xmlOut, "CoilId", CoilId);
            XmlHelper.AddElement(xmlOut, "Speed", Speed.ToString());
            XmlHelper.AddElement(xmlOut, "CoilPresent", CoilPresent.ToString());
            XmlHelper.AddElement(xmlOut, "WriteDig512SignalsAsBitDecodedValues", WriteDig512SignalsAsBitDecodedValues);
            ArchiverLevelConfiguration.SaveSignalsToXml(xmlOut, Signals);
        }

        public void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode)
        {
            Active = XmlHelper.LoadElementBool(levelNode, "Active", Active);
            Id = XmlHelper.LoadElementInt(levelNode, "Id", Id);
            Name = XmlHelper.LoadElementString(levelNode, "Name", Name);

            // Newer files store CoilId. Older ones only have CoilIdTechno, which is kept as text
            // until ConvertTechnostrings turns it into a signal id.
            if (levelNode["CoilId"] != null)
                CoilId = XmlHelper.LoadElementSignalId(levelNode, "CoilId", CoilId);
            else
                OldCoilIdTechno = XmlHelper.LoadElementString(levelNode, "CoilIdTechno", OldCoilIdTechno);

            // When the element is missing, the current value's string form is parsed instead.
            Speed = SignalId.Parse(XmlHelper.LoadElementString(levelNode, "Speed", Speed.ToString()));
            CoilPresent = SignalId.Parse(XmlHelper.LoadElementString(levelNode, "CoilPresent", CoilPresent.ToString()));
            // Signals must be loaded before the block below, because that block inspects them when
            // the flag element is absent.
            ArchiverLevelConfiguration.LoadSignalsFromXml(levelNode, Signals, archConfig);
            // A node without the flag gets true unless at least one signal is a sub signal. For
            // example, three signals with one sub signal among them give false, while three
            // signals with none give true.
            if (levelNode["WriteDig512SignalsAsBitDecodedValues"] == null)
            {
                // for backward compatibility
                WriteDig512SignalsAsBitDecodedValues = true;
                foreach (ArchiverSignal sig in Signals)
                {
                    if (sig.SignalId.IsSubSignal)
                        WriteDig512SignalsAsBitDecodedValues = false;
                }
            }
            else
            {
                WriteDig512SignalsAsBitDecodedValues = XmlHelper.LoadElementBool(levelNode,
                    "WriteDig512SignalsAsBitDecodedValues", WriteDig512SignalsAsBitDecodedValues);
            }
        }

        public void ConvertTechnostrings(ConvertTechnostringFunc convert)
        {
            if (OldCoilIdTechno != null)
            { //have techno string for coilid, convert it
                // The converter gets a one-item sequence, and its first result becomes CoilId.
                // Clearing the text afterwards keeps a second call from converting again.
                CoilId = convert(OldCoilIdTechno.ToEnumerable(), false)[0];
                OldCoilIdTechno = null;
            }
        }

        /// <summary>
        /// Signals are compared pairwise in order, by id and by profile name, lengthbase and length
        /// filter mode; OldCoilIdTechno is not compared.
        /// </summary>
        public bool IsSame(HDMeasuringLocation ml)
        {
            if (Active != ml.Active)
                return false;
            if (Id != ml.Id)
                return false;
            if (Name != ml.Name)
                return false;
            if (CoilId != ml.CoilId)
                return false;
            if (Speed != ml.Speed)
                return false;
            if (CoilPresent != ml.CoilPresent)
                return false;

            if (Signals.Count != ml.Signals.Count)
                return false;
            for (int i = 0; i < Signals.Count; i++)
            {
                ArchiverSignal s1 = Signals[i];
                ArchiverSignal s2 = ml.Signals[i];
                if (s1.SignalId != s2.SignalId)
                    return false;
                if (s1.Profile.Name != s2.Profile.Name)
                    return false;
                if (s1.Profile.Lengthbase != s2.Profile.Lengthbase)
                    return false;
                if (s1.Profile.LengthFilterMode != s2.Profile.LengthFilterMode)
                    return false;
            }

            if (WriteDig512SignalsAsBitDecodedValues != ml.WriteDig512SignalsAsBitDecodedValues)
                return false;

            return true;
        }

        /// <summary>
        /// An inactive location adds nothing; otherwise all its signals are passed to the
        /// statistics object.
        /// </summary>
        public virtual void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            if (!Active)
                return;

            stats.UpdateProcessingStats(ioconfig, Signals);
       }
    }
}
