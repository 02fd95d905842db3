/*
 * Extends the server file handler in steps, each interface inheriting the one before. The first
 * step adds deletion by file list or by path and filter, and the next adds a path test.
 */
namespace qualelia
{
	public interface IPdaServerFiles2 : IPdaServerFiles
	{
		void DeleteFiles(string[] files);

		void DeleteFiles(string path, string filter);
	}

	public interface IPdaServerFiles3 : IPdaServerFiles2
	{
		bool TestPath(string path, string username, string password, bool bCreatePath, bool bWriteAccess, out string errorMsg);
	}
}
