namespace qualelia.Diagnostics
{
    /// <summary>
    /// The network connection parameters of one direction of an EtherNet/IP forward open (the CIP encoding): the
    /// 16-bit form holds the size in bits 0-8, variable length in bit 9, the priority in bits 10-11, the connection
    /// type in bits 13-14 and the redundant owner in bit 15; the large (32-bit) form holds the size in bits 0-15 and
    /// the others 16 bits higher. type: the owner (0 exclusive, 1 redundant); owner: the connection type (0 null,
    /// 1 multicast, 2 point to point, 3 reserved), as the connection panel shows them.
    /// </summary>
    internal class PDUFlagsInterpreter
    {
        public readonly int type;
        public readonly int owner;
        public readonly int priority;
        public readonly bool fixed_length;
        public readonly int size;

        public PDUFlagsInterpreter(uint parameters, bool large)
        {
            int shift = large ? 16 : 0;
            size = (int)(large ? parameters & 0xFFFF : parameters & 0x1FF);
            fixed_length = ((parameters >> (9 + shift)) & 1) == 0;
            priority = (int)((parameters >> (10 + shift)) & 3);
            owner = (int)((parameters >> (13 + shift)) & 3);
            type = (int)((parameters >> (15 + shift)) & 1);
        }
    }
}
