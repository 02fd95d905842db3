/// <summary>
/// Holds row data for DGM200E diag counters
/// </summary>
internal class DGM200ECounterRow
{

    /// <summary>
    /// Value starts at 0; type selects the grid group the row is shown under.
    /// </summary>
    public DGM200ECounterRow(string name, ushort type)
    {
        this.name = name;
        this.type = type;
        this.val = 0;
    }

    /// <summary>
    /// Leaves name null and type 0, so the row falls in the first group.
    /// </summary>
    public DGM200ECounterRow()
    {
        this.val = 0;
    }

    string name;

    public string Name {
        get { return name; }
        set { name = value; }
    }

    ulong val;

    public ulong Value {
        get { return val; }
        set { val = value; }
    }

    ushort type;

    public ushort Type {
        get { return type; }
        set { type = value; }
    }
}
