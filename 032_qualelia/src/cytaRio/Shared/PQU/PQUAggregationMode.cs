namespace cytaRio.Shared.PQU
{
    /// <summary>What a PQU aggregation row edits: the aggregation itself or its parameters.</summary>
    public enum PQUAggregationMode
    {
        AggregationMode = 0,
        ParameterMode = 1,
    }
}
