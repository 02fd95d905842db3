/*
 * Static facade that forwards encryption and decryption to four delegates supplied once through
 * Initialize. Initialize has to run before any other call, because each method invokes its
 * delegate directly and an unset delegate throws. The single-argument Encrypt takes its
 * compatibility flag from the per-thread BackWardsCompatible value, so each thread can pick a mode
 * without passing it on every call.
 */
using System;
using System.Threading;

namespace qualelia.Utility
{
    public static class Crypt
    {
        private static Func<string, bool, string> encryptor;
        private static Func<string, string> decryptor;

        private static Func<string, string> encryptorWithTime;
        private static Func<string, TimeSpan, string > decryptorWithTime;

        public static void Initialize(Func<string, bool, string> encryptor, Func<string, string> decryptor, Func<string, string> encryptorWithTime, Func<string, TimeSpan, string> decryptorWithTime)
        {
            Crypt.encryptor = encryptor;
            Crypt.decryptor = decryptor;
            Crypt.encryptorWithTime = encryptorWithTime;
            Crypt.decryptorWithTime = decryptorWithTime;
        }

        public static string Encrypt(string msg)
        {
            // Reads the calling thread's flag. A thread that never set it gets false, the default
            // for a ThreadLocal<bool> without a factory.
            return encryptor(msg, BackWardsCompatible.Value);
        }

        public static string Encrypt(string msg, bool bBackwardsCompatible)
        {
            return encryptor(msg, bBackwardsCompatible);
        }

        public static string Decrypt(string msg)
        {
            return decryptor(msg);
        }

        public static string EncryptWithTime(string msg)
        {
            return encryptorWithTime(msg);
        }

        public static string DecryptWithTime(string msg, TimeSpan maxAllowedTimeDiff)
        {
            return decryptorWithTime(msg, maxAllowedTimeDiff);
        }

        /// <summary>
        /// Public and writable, so any caller can switch the mode for its own thread only.
        /// </summary>
        public static ThreadLocal<bool> BackWardsCompatible = new ThreadLocal<bool>();
    }
}
