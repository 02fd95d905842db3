namespace qualelia
{
    /// <summary>A variable the CAN unit receives; Timeout: ms without its COB before the unit reports it missing (0: no check).</summary>
    public class IOCanVariableInput : IOCanVariable
    {
        public int Timeout { get; set; }
    }
}
