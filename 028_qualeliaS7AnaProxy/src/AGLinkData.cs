/*
 * Carries the result of a read from the data proxy: a byte buffer, an array of error codes and one
 * read code. All three are set once in the constructor and are only read afterwards.
 */
using System.Runtime.Serialization;

namespace qualelia.S7AnaProxy
{
    [DataContract]
    public class AGLinkData
    {
        [DataMember]
        readonly byte[] data;
        [DataMember]
        readonly int[] errorCodes;
        [DataMember]
        readonly int readCode;

        /// <summary>
        /// The arrays are stored by reference, with no copy or null check. Deserialization fills
        /// the readonly fields without running this constructor.
        /// </summary>
        public AGLinkData(byte[] data
                         ,int[] errorCodes
                         ,int readCode)
        {
            this.data = data;
            this.errorCodes = errorCodes;
            this.readCode = readCode;
        }

        public byte[] Data
        {
            get { return data; }
        }

        public int[] ErrorCodes
        {
            get { return errorCodes; }
        }

        public int ReadCode
        {
            get { return readCode; }
        }
    }
}
