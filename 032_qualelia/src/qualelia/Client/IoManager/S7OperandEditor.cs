namespace qualelia.Client.IoManager
{
    /// <summary>The editor of an S7 operand an operand view hands out (IS7OperandView.GetEditor). No file calls a member of it.</summary>
    public class S7OperandEditor
    {
    }
}
