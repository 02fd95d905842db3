/*
 * Reports how many whole seconds have passed since the last user input in the current session. It
 * compares the system tick count with the input tick that GetLastInputInfo writes into a
 * LastInputInfo struct, then converts the milliseconds to seconds.
 */
using System.Runtime.InteropServices;

namespace qualelia
{
    /// <summary>
    /// Current session idle time
    /// </summary>
    public class IdleTime
    {
        [DllImport("user32.dll", EntryPoint = "GetLastInputInfo")]
        private static extern bool GetLastInputInfo(ref LastInputInfo info);


        [DllImport("kernel32.dll", EntryPoint = "GetTickCount")]
        private static extern uint GetTickCount();



        /// <summary>
        /// Returns the number of seconds since the last user inout
        /// </summary>
        public static int GetIdleSeconds()
        {
            uint idleTime = 0;
            
            LastInputInfo lastInput = new LastInputInfo();

            // GetLastInputInfo reads Size before it fills the struct, so Size must hold the
            // marshaled size, which is 8 bytes for the two 32-bit fields.
            lastInput.Size = LastInputInfo.StructSize;
            lastInput.Time = 0;

            uint tickCount = GetTickCount();
            if (GetLastInputInfo(ref lastInput))
            {
                // Example: tick 125000 with last input 5000 gives 120000 ms, returned as 120.
                // Equal ticks, a tick count below the input tick, or a failed call all leave 0.
                if (tickCount > lastInput.Time)
                    idleTime = tickCount - lastInput.Time;
                else
                    idleTime = 0;
            }

            return (int)(idleTime / 1000);
        }

        private struct LastInputInfo
        {
            [MarshalAs(UnmanagedType.U4)]
            public int Size;
            [MarshalAs(UnmanagedType.U4)]
            public uint Time;

            public static readonly int StructSize = Marshal.SizeOf(typeof(LastInputInfo));
        }
    }
}
