public partial class LegacyChecksumCalculator : DriverBase, iocbra
{
	/// <summary>
	/// Passes the driver to DriverBase and adds nothing else.
	/// </summary>
	public LegacyChecksumCalculator(IoDriver dev) : base(dev) { }
}
