using System;
using System.Reflection;

namespace qualelia
{
	[Serializable]
	[Obfuscation]
	// Information stands first: Mono names a value with several names by the one its sorted lookup meets, and this
	// order keeps ToString() at Debug/Info/Warning/Error/Result/CommandReceived (the texts the reports print).
	public enum qualeliaMessageType { Information = Info, Debug = 0, Info, Warning, Error, Result, CommandReceived, ERROR = Error, ErrorMsg = Error, qualeliaError = Error, SUCCESS = Info }

	[Flags]
	public enum PdaServerRightsFlag
	{
		/// <summary>
		/// Admin 0x7F sets all seven rights. AllNonAdmin 0x3E leaves out UserAdministration 0x01
		/// and DisconnectUser 0x40.
		/// </summary>
		Admin = 0x7F,
		UserAdministration = 0x01,
		StopAcquisition = 0x02,
		SetNewIoConfig = 0x04,
		ChangeLockedModules = 0x08,
		SetNewDataStoreConfig = 0x10,
		ChangeLockedDataStores = 0x20,
		DisconnectUser = 0x40,
		// a read-only user may still simulate the archiver (next free bit, not part of Admin)
		ArchiverSimulation = 0x80,
		// the client's names for reading and changing the server's settings
		Read = AllNonAdmin,
		Write = SetNewIoConfig | SetNewDataStoreConfig,
		// the I/O manager's main window's names
		ModifyIos = SetNewIoConfig,
		EditConfiguration = SetNewIoConfig,
		ModifyAll = SetNewIoConfig | SetNewDataStoreConfig,
		WriteRights = SetNewIoConfig,
		UnlockModules = ChangeLockedModules,
		AllowDbChange = SetNewDataStoreConfig,
		Start = StopAcquisition,

		AllNonAdmin = 0x3E,

		CombineMask = 0x7F
	}

	public enum PdaNotificationType
	{
		/// <summary>
		/// Starts at 1, so 0 is no notification type.
		/// </summary>
		DongleExpiring = 1,
		License_ExpiringSoon = 2
	}

	public enum PdaUserDiagCommandType
	{
		TestADConnection,
		GetADGroups,
		// the names the client's AD user provider uses
		TestADConfig = TestADConnection,
		/// <summary>The groups the given domain user is member of.</summary>
		GetADGroupsForUser = 300
	}
}
