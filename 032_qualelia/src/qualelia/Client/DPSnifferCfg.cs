namespace qualelia.Client
{
    /// <summary>The settings of a DP sniffer that its signal browser keeps: addresses shown in English mnemonics (I/Q) or German (E/A).</summary>
    internal class DPSnifferCfg
    {
        public bool bEnglishAddresses;
    }
}
