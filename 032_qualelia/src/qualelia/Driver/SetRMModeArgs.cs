using System;

namespace qualelia.Driver
{
    /// <summary>
    /// Arguments of the command that sets a reflective memory board's modes (DiagCommandType.DiagCmdSetRMMode):
    /// the board's interface id, its byte swap mode and its offset mode.
    /// </summary>
    [Serializable]
    public class SetRMModeArgs
    {
        public SetRMModeArgs(int id, int swapMode, int offsetMode)
        {
            Id = id;
            SwapMode = swapMode;
            OffsetMode = offsetMode;
        }

        public int Id { get; }
        public int SwapMode { get; }
        public int OffsetMode { get; }
    }
}
