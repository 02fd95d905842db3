using qualelia.Client.IoManager;
using qualelia.IoConfiguration;

/// <summary>Whether the Simotion symbol browser (iomadg) may hand on a data point for the signals of a data type mode: the symbol tree's rule.</summary>
internal static class iomadh
{
    public static bool ioma(iocbdc dataPoint, DataTypeMode mode)
    {
        IoDimVariable variable = dataPoint as IoDimVariable;
        return variable != null && SymbolTree.IsVariableSelectable(variable, mode);
    }
}
