using System;
using System.Linq;
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    [Serializable()]
    public class HDEventArchiverLevelConfiguration : HDArchiverLevelConfiguration
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HDEventArchiverLevelConfiguration()
        {
            EventConfig = new HdEventConfig();
        }

        /// <summary>
        /// The used data store type
        /// </summary>
        public override DataStoreType StoreType => DataStoreType.HdEvent;

        /// <summary>
        /// The event configuration of the event HD levels
        /// </summary>
        public HdEventConfig EventConfig;

        //------------- old member variables

        /// <summary>
        /// The configuration of the event archiving as stored in the server. Stored for editing when hd server cannot be contacted during editing.
        /// </summary>
        public string FullEventConfig = null;

        public bool bSupportComputedValues;

        /// <summary>
        /// Saves this configuration to the xmlfile
        /// </summary>
        public override void SaveToXml(XmlWriter xmlOut, bool bFull)
        {
            base.SaveToXml(xmlOut, bFull);
            // The server event configuration is only written for full saves and when it is
            // present.
            if (bFull && !string.IsNullOrEmpty(FullEventConfig))
            {
                XmlHelper.AddElement(xmlOut, "ServerEventConfig", FullEventConfig);
                XmlHelper.AddElement(xmlOut, "bSupportComputedValues", bSupportComputedValues);
            }

            EventConfig.SaveToXml(xmlOut, true);
        }

        /// <summary>
        /// loads this config from the given xml node
        /// </summary>
        public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode levelNode, int version = 21)
        {
            base.LoadFromXml(archConfig, levelNode, version);
            FullEventConfig = XmlHelper.LoadElementString(levelNode, "ServerEventConfig", "");
            // A file without the flag loads with computed values supported.
            bSupportComputedValues = XmlHelper.LoadElementBool(levelNode, "bSupportComputedValues", true);

            EventConfig = HdEventConfig.LoadFromXml(levelNode, true);
        }

        public override void ConvertTechnostrings(ConvertTechnostringFunc convert)
        {
            //convert table texts
            foreach (var signal in EventConfig.Signals)
            {
                var texts = signal.TextFields.Select(t => t.Channel);
                var signalids = convert(texts, false);
                // Results are written back by index, so convert must return one id per text field,
                // in the same order.
                for (int i = 0; i < signalids.Count; ++i)
                    signal.TextFields[i].Channel = signalids[i].ToString();
            }
        }

        public override bool IsSame(HDArchiverLevelConfiguration level)
        {
            if (!base.IsSame(level))
                return false;

            if (!(level is HDEventArchiverLevelConfiguration evt))
                return false;

            if (!EventConfig.IsSame(evt.EventConfig))
                return false;

            return true;
        }

        public override void UpdateProcessingStats(ArchiverProcessingStats stats, CIoConfig ioconfig)
        {
            if (!Active)
                return;

            foreach (var config in EventConfig.Signals)
            {
                if (config.Active)
                {
                    // add up write rates
                    var pCs = ioconfig.Search(config.TriggerSignalId);
                    if (pCs != null)
                    {
                        TimeSpan timeSpan = TimeSpan.FromTicks((long)pCs.Timebase);
                        //calculate number of samples per second
                        long nrSamples = TimeSpan.TicksPerSecond / timeSpan.Ticks;
                        if (pCs.Digital)
                        {
                            stats.DigitalSamplesPerSec += nrSamples;
                            stats.NrDigitalSignals++;
                        }
                        else
                        {
                            stats.AnalogSamplesPerSec += nrSamples;
                            stats.NrAnalogSignals++;
                        }
                    }
                }
            }
        }
    }
}
