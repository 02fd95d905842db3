using System;
using System.Text;

namespace qualelia.Utility
{
    /// <summary>
    /// The encoding Crypt hands passwords of configurations to when a program installs it: UTF-8 text as
    /// Base64 (a data encoding, not a cipher). Client and server must install the same one, because the
    /// archiver configuration travels between them as XML with its passwords encoded. EncryptWithTime adds
    /// the UTC time; DecryptWithTime returns null when the text is older than the allowed difference.
    /// </summary>
    public static class CryptBase64
    {
        public static void Install()
        {
            Crypt.Initialize(
                (text, backwardsCompatible) => Encode(text),
                Decode,
                text => Encode(DateTime.UtcNow.Ticks + "|" + text),
                (text, maxDiff) =>
                {
                    string plain = Decode(text);
                    int bar = plain == null ? -1 : plain.IndexOf('|');
                    if (bar < 0 || !long.TryParse(plain.Substring(0, bar), out long ticks))
                        return null;
                    return DateTime.UtcNow - new DateTime(ticks, DateTimeKind.Utc) <= maxDiff ? plain.Substring(bar + 1) : null;
                });
        }

        static string Encode(string text)
        {
            return text == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        static string Decode(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(text));
            }
            catch (FormatException)
            {
                return text;
            }
        }
    }
}
