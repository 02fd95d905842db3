namespace qualelia.Client.IoManager
{
    /// <summary>A signal of a module's signal grid as the M1 request panel and its Symbol cell see it: the symbol it reads.</summary>
    public interface IoGroupSignalProperties
    {
        string Symbol { get; set; }
    }

    /// <summary>A signal as the M1 request panel names it: the user's name for the signal (UsrDefName).</summary>
    public interface IoSignalProperties
    {
        string UsrDefName { get; set; }
    }
}

/// <summary>A module's signal in the M1 request panel's grids: its symbol is its source, the user's name its name.</summary>
public partial class iocbao : qualelia.Client.IoManager.IoGroupSignalProperties, qualelia.Client.IoManager.IoSignalProperties
{
    string qualelia.Client.IoManager.IoGroupSignalProperties.Symbol
    {
        get { return Source ?? ""; }
        set { Source = value; }
    }

    string qualelia.Client.IoManager.IoSignalProperties.UsrDefName
    {
        get { return Name; }
        set { Name = value; }
    }
}
