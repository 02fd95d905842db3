/*
 * Implements IEncryptionService by passing each Encrypt and Decrypt call unchanged to the static
 * Crypt helper and returning its result.
 */
using qualelia.Utility;
using qualelia.Client.View;

namespace cytaRio
{
    class EncryptionService : IEncryptionService
    {
        public string Decrypt(string text)
        {
            return Crypt.Decrypt(text);
        }

        public string Encrypt(string text)
        {
            return Crypt.Encrypt(text);
        }
    }
}
