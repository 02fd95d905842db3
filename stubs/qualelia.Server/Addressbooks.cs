// Stand-in for the acquisition server: the S7 address books it serves are the .adr files in its folder's S7
// folder (%serverpath%S7), where the I/O manager puts them. Making the books just put there the default ones
// of a PC interface has nothing more to do (the stand-in has one set of books); deleting books removes their
// files (all of them when no names are given).
using System;
using System.Collections.Generic;
using System.IO;

namespace qualelia.Server.Host
{
	public partial class DiagnoseProvider
	{
		const string S7Addressbooks = @"%serverpath%S7";

		static bool DeleteAddressbooks(Tuple<int, List<string>> args)
		{
			string folder = ServerFiles.Resolve(S7Addressbooks);
			if (args == null || !Directory.Exists(folder))
				return false;
			if (args.Item2 == null)
			{
				foreach (string file in Directory.GetFiles(folder, "*.adr"))
					File.Delete(file);
				return true;
			}
			foreach (string name in args.Item2)
			{
				string file = ServerFiles.Resolve(S7Addressbooks + "\\" + name + ".adr");
				if (File.Exists(file))
					File.Delete(file);
			}
			return true;
		}
	}
}
