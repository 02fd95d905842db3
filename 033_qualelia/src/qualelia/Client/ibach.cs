/*
 * Forwards relative and absolute path conversion to ClientPath, exposing it through IClientPath.
 */
using qualelia.Client.View;
using qualelia.Utility;

namespace qualelia.Client
{
	class ibach: IClientPath
    {
		public string GetRelativePath(string path)
		{
			return ClientPath.GetRelativePath(path);
		}

		public string GetAbsolutePath(string path)
		{
			return ClientPath.GetAbsolutePath(path);
		}
    }
}
