namespace cytaRio.Shared.PQU
{
    /// <summary>Information a PQU module computes, which an aggregation (PQUAggregationInformation) aggregates over its interval.</summary>
    public partial class PQUInformation
    {
    }
}
