using qualelia.IoConfiguration;

/// <summary>
/// Owner of the PQU drop-down editors of the grid type and the wiring (iomgf, iomgg, iomgl):
/// iomf is called after a value was picked, so the page can show the settings that depend on it.
/// </summary>
public interface iomgp
{
    void iomf();
}

/// <summary>
/// Grid control of the PQU aggregation settings (see iomgj): iomc is called when the 150/180
/// cycles interval was picked, which changes the grid's dependent settings.
/// </summary>
public interface iomgx
{
    void iomc();
}

/// <summary>
/// Owner of the PlusControl symbol browser: takes a picked symbol (ioql; with useComment the
/// symbol's comment names the signal; false refuses it and stops adding further ones) and names the
/// PlusControl controller whose symbols are shown (ioma; null: none), which is told when its
/// proposed modules changed.
/// </summary>
public interface iomzy
{
    bool ioql(ioczm symbol, bool useComment);

    ioczc ioma { get; }
}
