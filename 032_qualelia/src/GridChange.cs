/// <summary>
/// The change of a signal in a signal grid (iomcd) as the grids of qualelia.Controls report it: the
/// signal, the changed field and its new value, the grid's name, the row and the value before
/// (m_oldValue).
/// </summary>
public class GridChange : iomcd
{
    public GridChange(iocbao signal, string fieldName, object value, string gridName, int rowHandle, object row)
        : base(signal, fieldName, value, false, rowHandle, row)
    {
        GridName = gridName;
    }

    public string GridName { get; }

    /// <summary>The change came as a side effect (set by the grid, e.g. undone or initial), not typed by the user.</summary>
    public bool m_undoing => iomd;

    public string m_fieldName => iomb;

    /// <summary>The signal of the changed row (the row itself when it is a signal).</summary>
    public iocbao m_curConnector => (iome as iocbao) ?? ioma;

    public object m_oldValue
    {
        get { return OldValue; }
        set { OldValue = value; }
    }
}
