using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Physical address of an interface, link or module, packed into one 32-bit value as the
    /// diagnostic requests carry it (request Id): interface type in bits 24-31, interface number
    /// in 16-23, link number in 8-15 and the position (module slot or memory region) in 0-7.
    /// </summary>
    [Serializable]
    public struct PhysId : IEquatable<PhysId>
    {
        private uint value;

        public PhysId(uint value)
        {
            this.value = value;
        }

        public PhysId(PcInterfaceType type, int interfaceNr, int linkNr = 0, int position = 0)
        {
            value = 0;
            InterfaceType = type;
            InterfaceNr = interfaceNr;
            LinkNr = linkNr;
            Position = position;
        }

        public uint Value { get { return value; } }

        /// <summary>The packed value under the name the diagnostic arguments (RestartDeviceArgs) take it by.</summary>
        public uint CompactNr { get { return value; } }

        public PcInterfaceType InterfaceType
        {
            get { return (PcInterfaceType)(value >> 24); }
            set { Set(24, (int)value); }
        }

        public int InterfaceNr
        {
            get { return (int)(value >> 16) & 0xFF; }
            set { Set(16, value); }
        }

        public int LinkNr
        {
            get { return (int)(value >> 8) & 0xFF; }
            set { Set(8, value); }
        }

        public int Position
        {
            get { return (int)value & 0xFF; }
            set { Set(0, value); }
        }

        private void Set(int shift, int part)
        {
            value = (value & ~(0xFFu << shift)) | (((uint)part & 0xFF) << shift);
        }

        /// <summary>
        /// Id of the address book of an interface: the interface itself, link and position 0.
        /// </summary>
        public static PhysId GetAddressbook(PcInterfaceType type, int interfaceNr)
        {
            return new PhysId(type, interfaceNr);
        }

        public static explicit operator uint(PhysId id) { return id.value; }
        public static explicit operator int(PhysId id) { return (int)id.value; }
        public static bool operator ==(PhysId a, PhysId b) { return a.value == b.value; }
        public static bool operator !=(PhysId a, PhysId b) { return a.value != b.value; }
        public bool Equals(PhysId other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is PhysId && Equals((PhysId)obj); }
        public override int GetHashCode() { return (int)value; }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", InterfaceType, InterfaceNr, LinkNr, Position);
        }
    }
}
