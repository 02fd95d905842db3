/*
 * Computes combination results for the given list, reading band values through IAvailableResults
 * and the retrieved ids and values.
 */
using qualelia.Expressions.Functions;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    public interface ICombinationCalculator
    {
        void CalculateCombinationResults(List<CombinationResult> combinationResults, IAvailableResults ar, RetrievedIdsAndValues idValues);
    }
}
