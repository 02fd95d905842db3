namespace qualelia
{
    /// <summary>A variable of a CAN unit: carried in the COB (CobNr, 0..0x7FF) on CAN bus BusNr (0 or 1).</summary>
    public class IOCanVariable
    {
        public string Name { get; set; } = "";
        public int BusNr { get; set; }
        public int CobNr { get; set; }
    }
}
