/*
 * Describes one read request for the data proxy. Requests are passed as an array to
 * ProxySetupRequest or singly to ProxyReadSingleBlock. Every value except result is fixed by the
 * constructor.
 */
using System.Runtime.Serialization;

namespace qualelia.S7AnaProxy
{
    [DataContract]
    public class AGLinkRequestBlock
    {
        [DataMember]
        readonly short opArea;
        [DataMember]
        readonly short opType;
        [DataMember]
        readonly short opAnz;
        [DataMember]
        readonly short dBNr;
        [DataMember]
        readonly short offset;
        /// <summary>
        /// This is the only field without readonly, so a request's outcome can be written back
        /// through Result after the block has been created.
        /// </summary>
        [DataMember]
        int result;
        [DataMember]
        readonly int buffPos;

        /// <summary>
        /// The constructor never sets result, so it stays 0 until Result is assigned or a
        /// deserialized value replaces it.
        /// </summary>
        public AGLinkRequestBlock(short opArea,
                                  short opType,
                                  short opAnz,
                                  short dBNr,
                                  short offset,
                                  int buffPos)
        {
            this.opArea = opArea;
            this.opType = opType;
            this.opAnz = opAnz;
            this.dBNr = dBNr;
            this.offset = offset;
            this.buffPos = buffPos;
        }
        public short OpArea
        {
            get { return opArea; }
        }

        public short OpType
        {
            get { return opType; }
        }

        public short OpAnz
        {
            get { return opAnz; }
        }

        public short DBNr
        {
            get { return dBNr; }
        }

        public short Offset
        {
            get { return offset; }
        }

        public int Result
        {
            get { return result; }
            set { result = value; }
        }

        /// <summary>
        /// The name differs from the backing field buffPos. The data contract still serializes the
        /// field, not this property.
        /// </summary>
        public int BufferPosition
        {
            get { return buffPos; }
        }
    }
}
