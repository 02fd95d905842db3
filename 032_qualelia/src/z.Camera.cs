// The signal grid under the names the Gocator module page uses for its output grids.
public partial class z
{
    /// <summary>The grid shows the signals' values converted by the module's resolution (the Gocator page allows it).</summary>
    public bool m_AllowConversion;

    /// <summary>The module's resolution or sensor width changed: the rows are read again.</summary>
    public void UpdateConversion() => this.iombw();
}
