namespace qualelia.Driver
{
	/// <summary>
	/// Internal status data of a collection.
	/// </summary>
	public class OPCInternalStatusData
	{
		public int CollNr;
		public int Average;
		public int Jitter;
		public long StartMillSec;
		public long StopMillSec;
	}
}
