/*
 * Holds the start, stop and signal-change trigger settings of a database archiver level, with XML
 * save and load and an equality check. SaveToXml writes three groups: StartTrigger, StopTrigger
 * and SignalChangeTrigger. LoadFromXml reads the same groups by the same element names. A missing
 * group or element leaves the current value in place, so loading onto a new instance keeps the
 * constructor defaults for anything absent. IsSame compares every setting the class holds and
 * stops at the first difference.
 */
using qualelia.IoConfiguration;
using qualelia.Utility;
using System;
using System.Xml;

namespace qualelia.Server.Archiver
{
    public class DBLevelRecordingConfiguration
    {
        /// <summary>
        /// Written under StopTrigger as MaximumRecordTime, not under its own name; defaults to 10
        /// minutes.
        /// </summary>
        protected TimeSpan maxRecordTime;

        protected TimeSpan preTriggerTime;
        protected TimeSpan postTriggerTime;
        protected TimeSpan startTriggerDeadTime;

        /// <summary>
        /// Both signal-change settings go in the SignalChangeTrigger group.
        /// </summary>
        protected bool singleSampleOnSignalChange;
        protected SignalId signalChangeTriggerSignalId;

        protected bool unconditionalStart;
        protected bool unconditionalStop;
        protected TriggerConfiguration startTrigger;
        protected TriggerConfiguration stopTrigger;
        /// <summary>
        /// Saved and loaded under the element name ReOccurenceHandling.
        /// </summary>
        protected TriggerHandlingMode startTriggerHandlingMode;
        /// <summary>
        /// Defaults to 3, and the property caps it at 10.
        /// </summary>
        protected int extensionLimit;
        protected bool bTriggerAtStart;

        /// <summary>
        /// Defaults are unconditional start and stop, zero pre-trigger, post-trigger and dead
        /// times, Ignore handling mode, and no signal-change trigger signal.
        /// </summary>
        public DBLevelRecordingConfiguration()
        {
            unconditionalStart = true;
            preTriggerTime = TimeSpan.FromSeconds(0);
            startTriggerDeadTime = TimeSpan.FromSeconds(0);
            startTrigger = new TriggerConfiguration();
            startTriggerHandlingMode = TriggerHandlingMode.Ignore;
            bTriggerAtStart = false;

            unconditionalStop = true;
            maxRecordTime = TimeSpan.FromMinutes(10);
            postTriggerTime = TimeSpan.FromSeconds(0);
            extensionLimit = 3;
            stopTrigger = new TriggerConfiguration();
            // Only the stop trigger's type is set here. The start trigger keeps the type
            // TriggerConfiguration's own constructor gives it.
            stopTrigger.Type = TriggerType.FallingEdge;

            singleSampleOnSignalChange = false;
            signalChangeTriggerSignalId = SignalId.Unassigned;
        }

        #region properties
        public TimeSpan MaxRecordTime { get { return maxRecordTime; } set { maxRecordTime = value; } }
        
        public TimeSpan PreTriggerTime { get { return preTriggerTime; } set { preTriggerTime = value; } }
        public TimeSpan PostTriggerTime { get { return postTriggerTime; } set { postTriggerTime = value; } }
        public TimeSpan StartTriggerDeadTime { get { return startTriggerDeadTime; } set { startTriggerDeadTime = value; } }

        public bool SingleSampleOnSignalChange 
        {
            get { return singleSampleOnSignalChange; } 
            set { singleSampleOnSignalChange = value; } 
        }

        public SignalId SignalChangeTriggerSignalId
        {
            get { return signalChangeTriggerSignalId; }
            set { signalChangeTriggerSignalId = value; }
        }

        public bool UnconditionalStart
        {
            get { return unconditionalStart; }
            set { unconditionalStart = value; }
        }

        public bool UnconditionalStop
        {
            get { return unconditionalStop; }
            set { unconditionalStop = value; }
        }

        public TriggerConfiguration StartTrigger
        {
            get { return startTrigger; }
            set { startTrigger = value; }
        }

        public TriggerConfiguration StopTrigger
        {
            get { return stopTrigger; }
            set { stopTrigger = value; }
        }

        public TriggerHandlingMode StartTriggerHandlingMode
        {
            get { return startTriggerHandlingMode; }
            set { startTriggerHandlingMode = value; }
        }

        public int ExtensionLimit
        {
            get { return extensionLimit; }
            // Only an upper bound is applied: 15 is stored as 10, while 0 or -1 are stored
            // unchanged.
            set { extensionLimit = Math.Min(value, 10); }
        }

        public bool TriggerAtStart
        {
            get { return bTriggerAtStart; }
            set { bTriggerAtStart = value; }
        }
        #endregion



        /// <summary>
        /// Each element name written here must match what LoadFromXml looks for, or that value
        /// silently falls back to its current value on load.
        /// </summary>
        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.WriteStartElement("StartTrigger");
            xmlOut.AddElement("Unconditional", unconditionalStart);
            xmlOut.AddElement("PreTriggerTime", preTriggerTime);

            // Trigger signal, type and level of the start trigger are written flat inside
            // StartTrigger, not as a nested trigger element.
            xmlOut.AddElement("TriggerAtStart", TriggerAtStart);
            xmlOut.AddElement("TriggerSignal", startTrigger.TriggerSignal);
            xmlOut.AddElementEnum<TriggerType>("TriggerType", startTrigger.Type);
            xmlOut.AddElement("TriggerLevel", startTrigger.Level);

            
            xmlOut.AddElementEnum<TriggerHandlingMode>("ReOccurenceHandling", startTriggerHandlingMode);
            xmlOut.AddElement("ExtensionLimit", extensionLimit);

            // The periodic start trigger is kept as a flag plus a period in minutes and a start
            // hour and minute.
            xmlOut.AddElement("UsePeriodic", startTrigger.UsePeriodicTrigger);
            xmlOut.AddElement("PeriodicPeriod", startTrigger.PeriodicTrigger.PeriodMinutes);
            xmlOut.AddElement("PeriodicStartHours", startTrigger.PeriodicTrigger.StartHours);
            xmlOut.AddElement("PeriodicStartMinutes", startTrigger.PeriodicTrigger.StartMinutes);
            
            // The dead time is written last in the start group; on load it is read last as well.
            xmlOut.AddElement("StartTriggerDeadTime", startTriggerDeadTime);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("StopTrigger");
            xmlOut.AddElement("Unconditional", unconditionalStop);
            // Stop-side timing comes before the stop trigger fields, matching the read order
            // below.
            xmlOut.AddElement("MaximumRecordTime", maxRecordTime);
            xmlOut.AddElement("PostTriggerTime", postTriggerTime);
            xmlOut.AddElement("TriggerSignal", stopTrigger.TriggerSignal);
            xmlOut.AddElementEnum<TriggerType>("TriggerType", stopTrigger.Type);
            xmlOut.AddElement("TriggerLevel", stopTrigger.Level);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("SignalChangeTrigger");
            xmlOut.AddElement("SingleSample", singleSampleOnSignalChange);
            xmlOut.AddElement("TriggerSignal", signalChangeTriggerSignalId);
            xmlOut.WriteEndElement();

        }

        /// <summary>
        /// Groups are found as direct children of levelNode through the indexer, so groups nested
        /// deeper are not seen.
        /// </summary>
        public void LoadFromXml(XmlNode levelNode, int version)
        {
            XmlNode startTriggerNode = levelNode["StartTrigger"];
            if (startTriggerNode != null)
            {
                unconditionalStart = startTriggerNode.LoadElementBool("Unconditional", unconditionalStart);
                preTriggerTime = startTriggerNode.LoadElementTimeSpan("PreTriggerTime", preTriggerTime);

                // TriggerAtStart and StartTriggerDeadTime are set through their properties. Those
                // setters only assign, so this matches the direct field assignments used
                // elsewhere.
                TriggerAtStart = startTriggerNode.LoadElementBool("TriggerAtStart", TriggerAtStart);
                // The start trigger fields are assigned one by one into startTrigger, not replaced
                // by a new configuration.
                startTrigger.TriggerSignal = startTriggerNode.LoadElementSignalId("TriggerSignal", startTrigger.TriggerSignal);
                startTrigger.Type = startTriggerNode.LoadElementEnum<TriggerType>("TriggerType", startTrigger.Type);
                startTrigger.Level = startTriggerNode.LoadElementDouble("TriggerLevel", startTrigger.Level);

                startTriggerHandlingMode = startTriggerNode.LoadElementEnum<TriggerHandlingMode>("ReOccurenceHandling", startTriggerHandlingMode);
                // Goes through the ExtensionLimit property, so a stored value above 10 is capped:
                // 12 in the file loads as 10.
                ExtensionLimit = startTriggerNode.LoadElementInt("ExtensionLimit", extensionLimit);

                startTrigger.UsePeriodicTrigger = startTriggerNode.LoadElementBool("UsePeriodic", startTrigger.UsePeriodicTrigger);
                // Each periodic value uses its current value as fallback, so an older file without
                // these elements keeps the defaults.
                startTrigger.PeriodicTrigger.PeriodMinutes = startTriggerNode.LoadElementInt("PeriodicPeriod", startTrigger.PeriodicTrigger.PeriodMinutes);
                startTrigger.PeriodicTrigger.StartHours = startTriggerNode.LoadElementInt("PeriodicStartHours", startTrigger.PeriodicTrigger.StartHours);
                startTrigger.PeriodicTrigger.StartMinutes = startTriggerNode.LoadElementInt("PeriodicStartMinutes", startTrigger.PeriodicTrigger.StartMinutes);

                StartTriggerDeadTime = startTriggerNode.LoadElementTimeSpan("StartTriggerDeadTime", StartTriggerDeadTime);
            }

            XmlNode stopTriggerNode = levelNode["StopTrigger"];
            if (stopTriggerNode != null)
            {
                unconditionalStop = stopTriggerNode.LoadElementBool("Unconditional", unconditionalStop);
                // Read from MaximumRecordTime, the name SaveToXml writes for maxRecordTime.
                maxRecordTime = stopTriggerNode.LoadElementTimeSpan("MaximumRecordTime", maxRecordTime);
                postTriggerTime = stopTriggerNode.LoadElementTimeSpan("PostTriggerTime", postTriggerTime);

                // Stop trigger fields use the same element names as the start group, but are read
                // from the StopTrigger node, so they do not mix.
                stopTrigger.TriggerSignal = stopTriggerNode.LoadElementSignalId("TriggerSignal", stopTrigger.TriggerSignal);
                stopTrigger.Type = stopTriggerNode.LoadElementEnum<TriggerType>("TriggerType", stopTrigger.Type);
                stopTrigger.Level = stopTriggerNode.LoadElementDouble("TriggerLevel", stopTrigger.Level);
            }

            XmlNode signalChangeTriggerNode = levelNode["SignalChangeTrigger"];
            if (signalChangeTriggerNode != null)
            {
                // Both signal-change values are read from the same group that SaveToXml writes.
                singleSampleOnSignalChange = signalChangeTriggerNode.LoadElementBool("SingleSample", singleSampleOnSignalChange);
                signalChangeTriggerSignalId = signalChangeTriggerNode.LoadElementSignalId("TriggerSignal", signalChangeTriggerSignalId);
            }
        }

        /// <summary>
        /// Compares through the properties. With the getters shown, this gives the same results as
        /// comparing the fields.
        /// </summary>
        public bool IsSame(DBLevelRecordingConfiguration other)
        {
            if (MaxRecordTime != other.MaxRecordTime)
                return false;

            if (PreTriggerTime != other.PreTriggerTime)
                return false;
            if (PostTriggerTime != other.PostTriggerTime)
                return false;
            if (StartTriggerDeadTime != other.StartTriggerDeadTime)
                return false;

            if (UnconditionalStart != other.UnconditionalStart)
                return false;
            if (UnconditionalStop != other.UnconditionalStop)
                return false;

            // Whether two triggers match, including periodic settings, is decided by
            // TriggerConfiguration.IsSame.
            if (!StartTrigger.IsSame(other.StartTrigger))
                return false;
            if (StartTriggerHandlingMode != other.StartTriggerHandlingMode)
                return false;

            if (!StopTrigger.IsSame(other.StopTrigger))
                return false;

            // A difference in ExtensionLimit alone makes two configurations differ, even when the
            // handling mode is the same.
            if (ExtensionLimit != other.ExtensionLimit)
                return false;

            if (TriggerAtStart != other.TriggerAtStart)
                return false;

            if (SingleSampleOnSignalChange != other.SingleSampleOnSignalChange)
                return false;
            // The last check; reaching the return below means all thirteen settings matched.
            if (SignalChangeTriggerSignalId != other.SignalChangeTriggerSignalId)
                return false;

            return true;
        }
    }
}
