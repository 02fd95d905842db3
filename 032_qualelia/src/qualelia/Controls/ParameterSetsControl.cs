namespace qualelia.Controls
{
    /// <summary>The framed panel below the parameter set module page's grids that holds its "edit parameter sets" link.</summary>
    public class ParameterSetsControl : BorderPanel
    {
    }
}
