namespace qualelia.Controls
{
    /// <summary>
    /// Texts of an S7 slave's redundancy state (CS7RequestL2BCompatibleSlaveStatus.slaveState): its low four bits
    /// give the state the slave panel colours (1 start-up, 2 stop, 4 run, 5 run redundant); the text names it with
    /// the whole value.
    /// </summary>
    internal static class S7SlaveStateHelper
    {
        public static string GS7RedundancyState(int state)
        {
            string text;
            switch (state & 0x0F)
            {
                case 1: text = "Start-up"; break;
                case 2: text = "Stop"; break;
                case 4: text = "Run"; break;
                case 5: text = "Run redundant"; break;
                default: text = "Unknown"; break;
            }
            return string.Format("{0} (0x{1:X2})", text, state);
        }
    }
}
