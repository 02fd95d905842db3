namespace qualelia.Views.WebBrowser
{
    /// <summary>
    /// Encodes the stored site password with the client's configuration encoding (qualelia.Utility.Crypt,
    /// set up by the client); an empty password stays empty.
    /// </summary>
    static class CryptHelper
    {
        public static string Encrypt(string text) => string.IsNullOrEmpty(text) ? string.Empty : qualelia.Utility.Crypt.Encrypt(text);

        public static string Decrypt(string text) => string.IsNullOrEmpty(text) ? string.Empty : qualelia.Utility.Crypt.Decrypt(text);
    }
}
