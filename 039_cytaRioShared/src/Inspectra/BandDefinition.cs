/*
 * Holds the settings of one frequency band: its number and name, center and delta frequency
 * values, switches for which measures are active, an IntegrDiffFactor, its events and three
 * reference ids. Events can be looked up by number. The whole definition can be compared field by
 * field or deep-copied, with CenterFreq, DeltaFreq and each event going through their own Clone
 * and comparison methods. Being marked [Serializable], all its public fields take part in runtime
 * serialization.
 */
using System;
using System.Collections.Generic;
using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public class BandDefinition
    {
        public int BandNumber;
        public string BandName;
        public StaticOrStringValue CenterFreq;
        public StaticOrStringValue DeltaFreq;
        public bool RMSActive;
        public bool PeakActive;
        public bool PeakFreqActive;
        public bool CrestActive;
        public bool PeakPhaseActive;
        public int IntegrDiffFactor;
        /// <summary>
        /// Order matters, because EqualsNotOverride compares events by index. Clone and
        /// EqualsNotOverride need this list to be non-null, while GetEventDefinition also accepts
        /// null.
        /// </summary>
        public List<EventDefinition> Events;

        /// <summary>
        /// Ids of the min, max and average references; any non-empty one makes IsTeach true.
        /// </summary>
        public string IdReferenceMin;
        public string IdReferenceMax;
        public string IdReferenceAvg;

        /// <summary>
        /// True as soon as one of the three reference ids is set; null and empty both count as
        /// unset.
        /// </summary>
        public bool IsTeach { get { return (!string.IsNullOrEmpty(IdReferenceMax) || !string.IsNullOrEmpty(IdReferenceMin) || !string.IsNullOrEmpty(IdReferenceAvg)); } }

        /// <summary>
        /// Linear search that returns the first event whose EventNumber matches. It gives null when
        /// Events is null or nothing matches, and an event with a repeated number after the first
        /// match is never reached.
        /// </summary>
        public EventDefinition GetEventDefinition(int eventNumber)
        {
            if (null == Events) return null;
            foreach (var ed in Events)
            {
                if (ed.EventNumber == eventNumber)
                {
                    return ed;
                }
            }
            return null;
        }

        /// <summary>
        /// Field-by-field comparison that leaves Equals untouched. Strings are compared by value
        /// with != and the method returns false at the first difference.
        /// </summary>
        public bool EqualsNotOverride(BandDefinition other)
        {
            if (BandNumber != other.BandNumber)
                return false;
            if (BandName != other.BandName)
                return false;
            // Null-aware check: the values are equal only when both are null, or both are non-null
            // and Equals agrees. For example, null against a value gives false without calling
            // Equals.
            if (null == CenterFreq && null != other.CenterFreq || null == other.CenterFreq && null != CenterFreq || null != CenterFreq && null != other.CenterFreq && !CenterFreq.Equals(other.CenterFreq))
                return false;
            if (null == DeltaFreq && null != other.DeltaFreq || null == other.DeltaFreq && null != DeltaFreq || null != DeltaFreq && null != other.DeltaFreq && !DeltaFreq.Equals(other.DeltaFreq))
                return false;
            if (RMSActive != other.RMSActive)
                return false;
            if (PeakActive != other.PeakActive)
                return false;
            if (PeakFreqActive != other.PeakFreqActive)
                return false;
            if (CrestActive != other.CrestActive)
                return false;
            if (PeakPhaseActive != other.PeakPhaseActive)
                return false;
            // Events are compared pairwise by position, so the same events in another order count
            // as unequal. Both lists must be non-null, or reading Count throws.
            if (Events.Count != other.Events.Count)
                return false;
            for (int i = 0; i < Events.Count; i++)
            {
                if (!Events[i].EqualsNotOverride(other.Events[i]))
                    return false;
            }
            if (IntegrDiffFactor != other.IntegrDiffFactor)
                return false;
            if (IdReferenceMin != other.IdReferenceMin)
                return false;
            if (IdReferenceMax != other.IdReferenceMax)
                return false;
            if (IdReferenceAvg != other.IdReferenceAvg)
                return false;
            return true;
        }

        /// <summary>
        /// Deep copy: frequency values and events are cloned, and strings are shared because they
        /// are immutable. Events must be non-null, and the copy always gets a fresh list.
        /// </summary>
        public BandDefinition Clone()
        {
            BandDefinition bd = new BandDefinition();
            bd.BandNumber = BandNumber;
            bd.BandName = BandName;
            bd.CenterFreq = CenterFreq == null ? null : CenterFreq.Clone();
            bd.DeltaFreq = DeltaFreq == null ? null : DeltaFreq.Clone();
            bd.RMSActive = RMSActive;
            bd.PeakActive = PeakActive;
            bd.PeakFreqActive = PeakFreqActive;
            bd.IntegrDiffFactor = IntegrDiffFactor;
            bd.CrestActive = CrestActive;
            bd.PeakPhaseActive = PeakPhaseActive;
            bd.Events = new List<EventDefinition>();
            for (int i = 0; i < Events.Count; i++)
            {
                bd.Events.Add(Events[i].Clone());
            }
            bd.IdReferenceMin = IdReferenceMin;
            bd.IdReferenceMax = IdReferenceMax;
            bd.IdReferenceAvg = IdReferenceAvg;
            return bd;
        }

    }
}
