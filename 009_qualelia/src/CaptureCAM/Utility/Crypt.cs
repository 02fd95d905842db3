using System;
using System.Globalization;
using System.Text;

namespace qualelia.CaptureCAM.Utility
{
    /// <summary>
    /// Encodes passwords in the camera settings: the UTF-8 bytes XOR a key, written as "0x" and hex
    /// digits. Text without the "0x" prefix is taken as plain and returned as it is.
    /// </summary>
    public static class Crypt
    {
        static readonly byte[] key = Encoding.ASCII.GetBytes("XOR_KEY_PLACEHOLDER");

        public static string Encrypt(string msg)
        {
            if (string.IsNullOrEmpty(msg))
                return msg;
            byte[] data = Encoding.UTF8.GetBytes(msg);
            var sb = new StringBuilder("0x", 2 + data.Length * 2);
            for (int i = 0; i < data.Length; i++)
                sb.Append(((byte)(data[i] ^ key[i % key.Length])).ToString("X2"));
            return sb.ToString();
        }

        public static string Decrypt(string msg)
        {
            if (msg == null || !msg.StartsWith("0x"))
                return msg;
            try
            {
                string hex = msg.Substring(2);
                byte[] data = new byte[hex.Length / 2];
                for (int i = 0; i < data.Length; i++)
                    data[i] = (byte)(byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) ^ key[i % key.Length]);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return msg;
            }
        }
    }
}
