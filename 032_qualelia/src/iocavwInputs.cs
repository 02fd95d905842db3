using cytaRio.Shared.PQU;

/// <summary>
/// The inputs a PQU unit (iocavw) offers to its settings (the input editor iomgk lists them): the voltages and
/// currents its grid type (iocc) measures, without the neutral ones when excludeNeutrals.
/// </summary>
public static class iocavwInputs
{
    public static PQUInput[] iocah(this iocavw unit, bool excludeNeutrals)
    {
        return PQUGridUtility.GetPQUInputArrayOfStudiedSignals(unit.iocc, true, true, excludeNeutrals, false, false);
    }
}
