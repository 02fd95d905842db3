namespace qualelia.Client
{
    /// <summary>The reader of a saved diagnose view that the PROFINET diagnose panels restore their settings from.</summary>
    public class ConfigReader
    {
    }
}
