namespace qualelia.Client.IoManager
{
    /// <summary>The operand picked in an S7 operand view (IS7OperandView.GetSelection). No file calls a member of it.</summary>
    public class S7OperandSelection
    {
    }
}
