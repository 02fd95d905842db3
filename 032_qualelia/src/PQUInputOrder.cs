using cytaRio.Shared.PQU;

/// <summary>
/// The order the input editor (iomgk) lists the inputs a PQU setting takes (iocawa) in: their order in PQUInput.
/// </summary>
public static class PQUInputOrder
{
    public static int Compare(PQUInput a, PQUInput b)
    {
        return ((int)a).CompareTo((int)b);
    }
}
