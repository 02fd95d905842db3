namespace qualelia.Server.Wago
{
    /// <summary>The terminal data of a WAGO PMM terminal: ModInfo is its description, its lines separated by ';'.</summary>
    public class WagoPmmIO
    {
        public string ModInfo { get; set; } = string.Empty;
    }
}
