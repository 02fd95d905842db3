// Stand-in for the acquisition server: the S7 address books it serves are the .adr files in its folder's S7
// folder (%serverpath%S7), where the I/O manager puts them. Making the books just put there the default ones
// of a PC interface has nothing more to do (the stand-in has one set of books); deleting S7 books removes their
// files (all of them when no names are given), and so does deleting the DTBox books of %serverpath%DTBox.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using qualelia.IoConfiguration;

namespace qualelia.Server.Host
{
	public partial class DiagnoseProvider
	{
		const string S7Addressbooks = @"%serverpath%S7";

		const string DTBoxAddressbooks = @"%serverpath%DTBox";

		static bool DeleteAddressbooks(Tuple<int, List<string>> args)
		{
			// The S7 address book page names its books with the interface type Undefined, the DTBox address book page
			// with the DTBox (atVirtualBox); the books of other kinds (TwinCAT: CTC, ...) are not held by the stand-in.
			PcInterfaceType type = args == null ? PcInterfaceType.Undefined : new PhysId((uint)args.Item1).InterfaceType;
			string books = type == PcInterfaceType.Undefined ? S7Addressbooks : type == PcInterfaceType.atVirtualBox ? DTBoxAddressbooks : null;
			if (args == null || books == null || !Directory.Exists(ServerFiles.Resolve(books)))
				return false;
			if (args.Item2 == null)
				new ServerFiles().DeleteFiles(books, "*.adr");
			else
				new ServerFiles().DeleteFiles(args.Item2.Select(name => books + "\\" + name + ".adr").ToArray());
			return true;
		}
	}
}
