/*
 * Reversibly scrambles strings by XOR with a repeating fixed key, storing the result as hex
 * prefixed with "0x"; Decrypt undoes Encrypt and passes values without the prefix through
 * unchanged.
 */
using System;
using System.Text;
using System.Globalization;

namespace qualelia.View.qualeliaLiveCam
{
    public class Crypt
    {
        static byte[] key = Encoding.ASCII.GetBytes("XOR_KEY_PLACEHOLDER");
        public static string Encrypt(string msg)
        {
            if (msg == "")
                return msg;
            try
            {
                StringBuilder sb = new StringBuilder("0x");
                byte[] data = new UTF8Encoding().GetBytes(msg);
                // Byte i uses key[i % key.Length], and each result becomes two uppercase hex
                // digits; for example 0x41 XOR 0x03 gives "42".
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)(data[i] ^ key[i % key.Length]);
                    sb.Append(data[i].ToString("X2"));
                }

                return sb.ToString();
            }
            catch (Exception)
            {
            }
            return msg;
        }

        public static string Decrypt(string msg)
        {
            if (!msg.StartsWith("0x"))
                return msg;
            try
            {
                // A parse failure below returns this stripped text, not the original; an odd
                // trailing digit is dropped by Length / 2.
                msg = msg.Substring(2);
                byte[] data = new byte[msg.Length / 2];
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = Byte.Parse(msg.Substring(i * 2, 2), NumberStyles.HexNumber);
                    data[i] = (byte)(data[i] ^ key[i % key.Length]);
                }

                return new UTF8Encoding().GetString(data);
            }
            catch (Exception)
            {
            }

            return msg;
        }
    }
}
