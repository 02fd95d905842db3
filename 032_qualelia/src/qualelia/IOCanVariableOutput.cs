namespace qualelia
{
    /// <summary>A variable the CAN unit sends.</summary>
    public class IOCanVariableOutput : IOCanVariable
    {
    }
}
