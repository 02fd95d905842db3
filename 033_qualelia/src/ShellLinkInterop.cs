using System;
using System.Runtime.InteropServices;

using System.Text;

// COM interop of the Windows shell link object used by qualelia.ShellShortcut (ShellShortcut.cs).
// The interfaces list every method in vtable order, including the ones the shortcut class does
// not call, because COM dispatches by slot position.

/// <summary>WIN32_FIND_DATAW, filled by the link's GetPath.</summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct WIN32_FIND_DATAW
{
	public uint dwFileAttributes;
	public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
	public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
	public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
	public uint nFileSizeHigh;
	public uint nFileSizeLow;
	public uint dwReserved0;
	public uint dwReserved1;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
	public string cFileName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
	public string cAlternateFileName;
}

/// <summary>SLGP_* flags of the link's GetPath: short path, UNC priority, raw path.</summary>
[Flags]
public enum SLGP_FLAGS
{
	SLGP_SHORTPATH = 0x1,
	SLGP_UNCPRIORITY = 0x2,
	SLGP_RAWPATH = 0x4
}

/// <summary>
/// IShellLinkW: target path, description, working directory, arguments, hotkey, show command and
/// icon, each read by its Get and written by its Set method.
/// </summary>
[ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IShellLinkW
{
	void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, out WIN32_FIND_DATAW pfd, SLGP_FLAGS fFlags);
	void GetIDList(out IntPtr ppidl);
	void SetIDList(IntPtr pidl);
	void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);
	void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
	void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);
	void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
	void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);
	void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
	void GetHotkey(out short pwHotkey);
	void SetHotkey(short wHotkey);
	void GetShowCmd(out int piShowCmd);
	void SetShowCmd(int iShowCmd);
	void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath, out int piIcon);
	void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
	void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, int dwReserved);
	void Resolve(IntPtr hwnd, int fFlags);
	void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
}

/// <summary>The shell link object (CLSID_ShellLink); cast to IShellLinkW and IPersistFile (System.Runtime.InteropServices.ComTypes).</summary>
[ComImport, Guid("00021401-0000-0000-C000-000000000046")]
public class ShellLink
{
}
