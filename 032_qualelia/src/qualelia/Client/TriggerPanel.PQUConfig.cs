namespace qualelia.Client
{
    public partial class TriggerPanel
    {
        /// <summary>The PQU configuration whose signals the expression editor of a custom trigger line offers.</summary>
        internal PQUConfig PQUConfig { get; set; }
    }
}
