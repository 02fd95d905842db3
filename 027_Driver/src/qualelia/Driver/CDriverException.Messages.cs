using System;

namespace qualelia.Driver
{
    public partial class CDriverException
    {
        /// <summary>
        /// Driver status codes are NTSTATUS-like: severity in the top bits, facility in bits 16..27 and
        /// the code in the low word.
        /// </summary>
        private static string GetErrorMessage(uint code)
        {
            string text;
            switch (code & 0xFFFF)
            {
                case 2: text = "Device not found"; break;
                case 11: text = "Device busy"; break;
                case 21: text = "Device not ready"; break;
                default: text = "Driver error"; break;
            }
            return String.Format("{0} (0x{1})", text, code.ToString("X8"));
        }
    }
}
