namespace qualelia.Data
{
    /// <summary>An Easygate module of the configuration: a known module whose interface the I/O manager has no page for.</summary>
    public class CModuleEasygate
    {
    }
}
