namespace qualelia
{
    /// <summary>The list of a module's inputs and outputs; IO_Type is the kind of signal a module link shows (ModuleLink.Type).</summary>
    public class IoList
    {
        public enum IO_Type
        {
            IO_Analog = 0,
            IO_Digital_Out = 1,
        }
    }
}
