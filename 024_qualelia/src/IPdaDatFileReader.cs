/*
 * Open and OpenAndReadHeader take the file name, a login and the file password; the second also
 * returns the header's I/O configuration. The read methods then work on the opened file until
 * Close.
 */
namespace qualelia
{
	public interface IPdaDatFileReader
	{
		void Open(string fileName, string user, string password, string filePassword);
		qualelia.IoConfiguration.CIoConfig OpenAndReadHeader(string fileName, string user, string password, string filePassword);
		void Close();
		qualelia.IoConfiguration.CIoConfig GetConfig();
		TimeRange GetTimeRange();
		/// <summary>
		/// Each signal read returns its samples and reports the timebase and x offset through out
		/// parameters. The text form gives a timestamp per value instead of an offset.
		/// </summary>
		float[] ReadSignal(string id, bool bLengthBased, out long timebase, out long xOffset);
		double[] ReadDoubleSignal(string id, bool bLengthBased, out long timebase, out long xOffset);
		string[] ReadTextSignal(string id, bool bLengthBased, out long timebase, out long[] timestamps);
		string ReadInfoField(string channelId, string infoName);
		double ReadInfoFieldAsDouble(string channelId, string infoName);
	}
}
