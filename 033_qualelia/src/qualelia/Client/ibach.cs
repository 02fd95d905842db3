using qualelia.Client.View;
using qualelia.Utility;

namespace qualelia.Client
{
	class ibach: IClientPath
    {
		public string GetRelativePath(string path)
		{
			// Both methods resolve to an absolute path.
			return ClientPath.GetAbsolutePath(path);
		}

		public string GetAbsolutePath(string path)
		{
			return ClientPath.GetAbsolutePath(path);
		}
    }
}
