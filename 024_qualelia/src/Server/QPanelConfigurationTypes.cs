using System;

namespace qualelia.Server
{
	[Flags]
	public enum ConnectionEncryption
	{
		/// <summary>
		/// Both = 3 = Unencrypted | Encrypted.
		/// </summary>
		Unencrypted = 1,
		Encrypted = 2,
		Both = 3
	}

	public enum ReservedLicenseType
	{
		Client = 145, //arbitrary, but must not collide with logicalinterfaceids or signalmodule licenses!
		QPanel = 148, //arbitrary, but must not collide with logicalinterfaceids or signalmodule licenses!
	};
}
