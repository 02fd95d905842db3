/*
 * Holds an envelope: its source, condition number, learning counts, generation details, profile
 * name and hash, and a list of bands. The source decides whether bands use the begin/end form:
 * only Cycle envelopes do, and ChangeNrValues creates new bands with that flag. Clone makes a deep
 * copy of the band list, and EqualsNotOverride compares the bands in order together with the name,
 * counts, generation and profile fields.
 */
using cytaRio.Shared;
using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    public class InspectraEnvelope
    {
        /// <summary>
        /// Static and read once from resources, so every new envelope starts with that name.
        /// </summary>
        public static string DefaultName = Properties.Resources.Envelope;
        public string Name = DefaultName;
        public EnvelopeSource Source = EnvelopeSource.Record;
        public int ConditionNumber = -1;
        public int NrAveragesLearned = 0;
        public double RMSOverall = 0;
        public int NrAveragesToLearnGoal = 5;
        public int GenerationModuleNumber = 0;
        public string GenerationModuleName = string.Empty;
        public int GenerationInputTimebase = 0;
        public List<EnvelopeBand> Values = new List<EnvelopeBand>();
        public string ProfileName = "";
        public string ProfileHash = "";
        public string LastLearningTime = "";

        public InspectraEnvelope(EnvelopeSource envelopeSource)
        {
            Source = envelopeSource;
        }

        /// <summary>
        /// Computed from Source on each call, so it follows the constructor argument or any later
        /// assignment to Source.
        /// </summary>
        public bool BeginEndBands => Source == EnvelopeSource.Cycle;

        public InspectraEnvelope Clone()
        {
            // Source is passed through the constructor, and each band is cloned so the two
            // envelopes share no EnvelopeBand.
            var ret = new InspectraEnvelope(Source);
            ret.Name = Name;
            ret.ConditionNumber = ConditionNumber;
            ret.NrAveragesLearned = NrAveragesLearned;
            ret.NrAveragesToLearnGoal = NrAveragesToLearnGoal;
            ret.Values.Clear();
            foreach (var eb in Values)
            {
                ret.Values.Add(eb.Clone());
            }
            ret.GenerationModuleNumber = GenerationModuleNumber;
            ret.GenerationModuleName = GenerationModuleName;
            ret.GenerationInputTimebase = GenerationInputTimebase;
            ret.ProfileName = ProfileName;
            ret.ProfileHash = ProfileHash;
            ret.LastLearningTime = LastLearningTime;
            ret.RMSOverall = RMSOverall;
            return ret;
        }

        public void ChangeNrValues(int nrValues)
        {
            // Shrinking drops bands from the end and growing appends new ones, e.g. resizing 3
            // bands to 5 keeps the existing three and adds two bands flagged with BeginEndBands.
            if (nrValues == Values.Count) return;
            if (nrValues < Values.Count)
            {
                Values.RemoveRange(nrValues, Values.Count - nrValues);
                return;
            }
            for (int i = Values.Count; i < nrValues; i++)
            {
                Values.Add(new EnvelopeBand(BeginEndBands));
            }
        }

        public bool EqualsNotOverride(InspectraEnvelope other)
        {
            // A null other counts as unequal instead of throwing.
            if (other == null) return false;
            if (Name != other.Name) return false;
            if (ConditionNumber != other.ConditionNumber) return false;
            if (NrAveragesLearned != other.NrAveragesLearned) return false;
            if (NrAveragesToLearnGoal != other.NrAveragesToLearnGoal) return false;
            if (GenerationModuleNumber != other.GenerationModuleNumber) return false;
            if (GenerationModuleName != other.GenerationModuleName) return false;
            if (GenerationInputTimebase != other.GenerationInputTimebase) return false;
            if (ProfileName != other.ProfileName) return false;
            if (ProfileHash != other.ProfileHash) return false;
            if (RMSOverall != other.RMSOverall) return false;
            if (LastLearningTime != other.LastLearningTime) return false;
            // Bands are compared pairwise in order, so the same bands in a different order count
            // as unequal.
            if (Values.Count != other.Values.Count) return false;
            for (int i = 0; i < Values.Count; i++)
            {
                if (!Values[i].EqualsNotOverride(other.Values[i])) return false;
            }
            return true;
        }
    }
}
