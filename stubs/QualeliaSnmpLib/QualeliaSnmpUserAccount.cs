// Stand-in for the SNMPv3 user account types of the maker's SNMP library QualeliaSnmpLib.
namespace QualeliaSnmpLib
{
    /// <summary>Authentication of an SNMPv3 user; the values are the indexes of the settings' combo box.</summary>
    public enum QualeliaSnmpAuthenticationAlgorithm
    {
        MD5 = 0,
        SHA1 = 1
    }

    /// <summary>Privacy (encryption) of an SNMPv3 user; the values are the indexes of the settings' combo box.</summary>
    public enum QualeliaSnmpEncryptionAlgorithm
    {
        None = 0,
        DES = 1,
        AES = 2
    }

    /// <summary>An SNMPv3 user of the agent. A new account without arguments has no name, password or key (null).</summary>
    public class QualeliaSnmpUserAccount
    {
        public QualeliaSnmpUserAccount() { }

        public QualeliaSnmpUserAccount(string username, string password, QualeliaSnmpAuthenticationAlgorithm authAlgorithm,
            string encryptionKey, QualeliaSnmpEncryptionAlgorithm encrAlgorithm)
        {
            Username = username;
            Password = password;
            AuthAlgorithm = authAlgorithm;
            EncryptionKey = encryptionKey;
            EncrAlgorithm = encrAlgorithm;
        }

        public string Username { get; set; }
        public string Password { get; set; }
        public string EncryptionKey { get; set; }
        public QualeliaSnmpAuthenticationAlgorithm AuthAlgorithm { get; set; }
        public QualeliaSnmpEncryptionAlgorithm EncrAlgorithm { get; set; }
    }
}
