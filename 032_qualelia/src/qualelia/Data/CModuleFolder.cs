namespace qualelia.Data
{
    /// <summary>A folder of the configuration tree: it groups modules and has no interface of its own.</summary>
    public class CModuleFolder
    {
    }
}
