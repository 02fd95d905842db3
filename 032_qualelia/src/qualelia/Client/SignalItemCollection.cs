using System.ComponentModel;

namespace qualelia.Client
{
    /// <summary>
    /// The rows an Inspectra signal grid binds to (its DataSource); the grids read a row by its data
    /// source index and check whether it is an InspectraSignalItemObject.
    /// </summary>
    public class SignalItemCollection : BindingList<object>
    {
    }
}
