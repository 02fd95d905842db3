namespace qualelia.Plugin
{
    /// <summary>A container item of an EtherCAT symbol file with its type id (the process image's containers hold the mapped variables).</summary>
    public class CSymbolECProcess : CSymbolECItem
    {
        public uint TypeId { get; set; }
    }
}
