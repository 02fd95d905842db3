using System;

namespace qualelia.IoConfiguration.Xml
{
    /// <summary>
    /// Address of a DDCS parameter, written "device.parameterset.cell[.bit]"; leading parts alone
    /// address a slave or a parameter set (unset parts are -1). A value type: the parameter browser
    /// sets the parts one after another and keys each tree node with a copy.
    /// </summary>
    public struct DDCSSymAddress : IEquatable<DDCSSymAddress>
    {
        /// <summary>An address of the slave <paramref name="device"/> (0 or less: no address).</summary>
        public DDCSSymAddress(int device)
        {
            Device = device;
            ParameterSet = -1;
            Cell = -1;
            Bit = -1;
        }

        /// <summary>Parses the written form; parts that are missing or no number stay unset.</summary>
        public DDCSSymAddress(string text) : this(0)
        {
            string[] parts = (text ?? "").Trim().Split('.');
            int n;
            if (parts.Length < 1 || !int.TryParse(parts[0], out n) || n <= 0)
                return;
            Device = n;
            if (parts.Length < 2 || !int.TryParse(parts[1], out n) || n < 0)
                return;
            ParameterSet = n;
            if (parts.Length < 3 || !int.TryParse(parts[2], out n) || n < 0)
                return;
            Cell = n;
            if (parts.Length >= 4 && int.TryParse(parts[3], out n) && n >= 0 && n < 32)
                Bit = n;
        }

        public int Device { get; set; }
        public int ParameterSet { get; set; }
        public int Cell { get; set; }
        /// <summary>Bit 0..31 of the cell (a digital parameter).</summary>
        public int Bit { get; set; }

        public bool ValidAddress { get { return Device > 0; } }
        public bool ValidParameterSet { get { return ValidAddress && ParameterSet >= 0; } }
        public bool ValidCell { get { return ValidParameterSet && Cell >= 0; } }
        public bool ValidBit { get { return ValidCell && Bit >= 0; } }

        /// <summary>Drops the bit (an analog parameter is addressed without it).</summary>
        public void ClearBit()
        {
            Bit = -1;
        }

        public override string ToString()
        {
            if (!ValidAddress)
                return string.Empty;
            string text = Device.ToString();
            if (!ValidParameterSet)
                return text;
            text += "." + ParameterSet;
            if (!ValidCell)
                return text;
            text += "." + Cell;
            return ValidBit ? text + "." + Bit : text;
        }

        public bool Equals(DDCSSymAddress other)
        {
            return Device == other.Device && ParameterSet == other.ParameterSet && Cell == other.Cell && Bit == other.Bit;
        }

        public override bool Equals(object obj)
        {
            return obj is DDCSSymAddress && Equals((DDCSSymAddress)obj);
        }

        public override int GetHashCode()
        {
            return ((Device * 397 ^ ParameterSet) * 397 ^ Cell) * 397 ^ Bit;
        }
    }
}
