/*
 * Plain types shared by the utility code: share and registry change flags, crash dump modes, an
 * FTP progress callback, a service discovery callback, and timer mode and capability values.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace qualelia.Utility
{
	[Flags]
	public enum ShareType
	{
		Disk = 0x0,
		Printer = 0x01,
		Device = 0x2,
		IPC = 0x3,
		/// <summary>
		/// Special is the sign bit, int.MinValue, so it can be combined with the share kinds 0 to
		/// 3.
		/// </summary>
		Special = int.MinValue
	}

	[Obfuscation]
	public enum CrashDumpMode
	{
		None = 0,
		Complete = 1,
		Kernel = 2,
		Minidump = 3,
		Autodump = 7
	}

	public delegate void FtpProgressHandler(double percentage);

	public interface IServiceDiscovered
	{
		void ServiceDiscovered(ServiceLocator.HostResponse host);
	}

	[Flags]
	public enum RegChangeNotifyFilter
	{
		Key = 1,
		Attribute = 2,
		Value = 4,
		Security = 8
	}

	public enum TimerMode { OneShot = 0, Periodic = 1 }

	public struct TimerCaps
	{
		public int periodMin;
		public int periodMax;
	}
}
