public partial class iocagx
{
    /// <summary>The configuration writes S7 addresses in English mnemonics (I/Q, not E/A): the Profibus slaves page's address names.</summary>
    public bool Language { get; set; }
}
