using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>What the S7 operand dialog's insert mode (S7OperandEditForm) adds each confirmed operand to.</summary>
    internal interface OperandTarget
    {
        void AddOperand(S7Operand operand);
    }
}
