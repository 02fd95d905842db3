namespace qualelia.IO
{
    /// <summary>Serial line settings of a COM port (the Modbus COM port's ComSettings).</summary>
    public class CommBase
    {
        /// <summary>The order is the order of the parity choices on the COM port page.</summary>
        public enum Parity
        {
            none = 0,
            odd = 1,
            even = 2,
            mark = 3,
            space = 4,
        }

        /// <summary>The order is the order of the stop bit choices on the COM port page.</summary>
        public enum StopBits
        {
            one = 0,
            onePointFive = 1,
            two = 2,
        }

        /// <summary>Port name, baud rate, parity, data bits and stop bits of a serial line (9600 8N1 on COM1 until set).</summary>
        [System.Serializable]
        public class CommBaseSettings
        {
            public string port = "COM1";
            public int baudRate = 9600;
            public Parity parity = Parity.none;
            public int dataBits = 8;
            public StopBits stopBits = StopBits.one;
        }
    }
}
