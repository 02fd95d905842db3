/*
 * Serializable container for a profile's band, marker, combination and computation definitions,
 * plus a speed expression id and flag. Every list is created empty, so callers can add items
 * without a null check.
 */
using System;
using System.Collections.Generic;
using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public class ProfileDefinitions
    {
        public List<BandDefinition> BandDefinitions = new List<BandDefinition>();
        public List<MarkerDefinition> MarkerDefinitions = new List<MarkerDefinition>();
        public bool SpeedUsedInExpression = false;
        public List<CombinationDefinition> CombinationDefinitions = new List<CombinationDefinition>();
        public List<ComputationDefinition> ComputationDefinitions = new List<ComputationDefinition>();
        public string SpeedExpressionId = string.Empty;
    }
}
