/*
 * Gathers the feature outcomes of one result: bands, markers, combinations and AI outputs, each as
 * a list, and the first three also as dictionaries keyed by number.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    [Obfuscation]
    public class FeatureResults
    {
        public List<BandResult> BandResults = new List<BandResult>();

        /// <summary>
        /// Returns a new list holding the same BandResult objects, so callers may add or remove
        /// entries without touching BandResults, though changes to the items themselves are shared.
        /// </summary>
        public IList<BandResult> GetInspectraBandResults()
        {
            return new List<BandResult>(BandResults);
        }

        public List<MarkerResult> MarkerResults = new List<MarkerResult>();
        public List<CombinationResult> CombinationResults = new List<CombinationResult>();

        /// <summary>
        /// These maps are separate fields from the lists and nothing here keeps them in step, so
        /// code that fills one must fill the other.
        /// </summary>
        public Dictionary<int, BandResult> BandNumberToBandResult = new Dictionary<int, BandResult>();
        public Dictionary<int, MarkerResult> MarkerNumberToMarkerResult = new Dictionary<int, MarkerResult>();
        public Dictionary<int, CombinationResult> CombinationNumberToCombinationResult = new Dictionary<int, CombinationResult>();

        public List<IncycleAIOutputResult> AIOutputResults = new List<IncycleAIOutputResult>();
    }

}
