namespace qualelia.Client.IoManager
{
    /// <summary>A symbol of an S7 program an operand view offers (IS7OperandView.SetSymbols). No file calls a member of it.</summary>
    public class S7Symbol
    {
    }
}
