namespace qualelia.Controls.IoConfiguration
{
    /// <summary>
    /// The controller kind of a PLC-5 / SLC 500 module (qualelia.IoConfiguration.ABEthPlcType) as the PLC-5 page
    /// names it from its namespace qualelia.Controls: there "IoConfiguration" is this namespace, which the main
    /// window imports (iomjp.cs:7), so the page's IoConfiguration.ABEthPlcType is this value, converting both ways.
    /// </summary>
    public readonly struct ABEthPlcType : System.IEquatable<ABEthPlcType>
    {
        readonly qualelia.IoConfiguration.ABEthPlcType value;

        ABEthPlcType(qualelia.IoConfiguration.ABEthPlcType value)
        {
            this.value = value;
        }

        public static readonly ABEthPlcType SLC_500 = qualelia.IoConfiguration.ABEthPlcType.SLC_500;

        public static implicit operator ABEthPlcType(qualelia.IoConfiguration.ABEthPlcType value) => new ABEthPlcType(value);
        public static implicit operator qualelia.IoConfiguration.ABEthPlcType(ABEthPlcType type) => type.value;

        public static bool operator ==(ABEthPlcType a, ABEthPlcType b) => a.value == b.value;
        public static bool operator !=(ABEthPlcType a, ABEthPlcType b) => a.value != b.value;
        public bool Equals(ABEthPlcType other) => value == other.value;
        public override bool Equals(object obj) => obj is ABEthPlcType other && Equals(other);
        public override int GetHashCode() => (int)value;
        public override string ToString() => value.ToString();
    }
}
