using System;
using System.Runtime.InteropServices;

using System.Text;

// COM interop of the Windows shell link object used by qualelia.ShellShortcut (ShellShortcut.cs).
// The interfaces list every method in vtable order, including the ones the shortcut class does
// not call, because COM dispatches by slot position.

/// <summary>WIN32_FIND_DATAW, filled by the link's GetPath.</summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct ibalq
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
public enum ibalo
{
	ibaa = 0x1,
	ibab = 0x2,
	ibac = 0x4
}

/// <summary>IPersistFile of the shell link: ibbt loads a .lnk file, ibbu saves it.</summary>
[ComImport, Guid("0000010B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface ibalr
{
	void ibbr(out Guid pClassID);
	[PreserveSig] int ibbs();
	void ibbt([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, int dwMode);
	void ibbu([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [MarshalAs(UnmanagedType.Bool)] bool fRemember);
	void ibbv([MarshalAs(UnmanagedType.LPWStr)] string pszFileName);
	void ibbw([MarshalAs(UnmanagedType.LPWStr)] out string ppszFileName);
}

/// <summary>
/// IShellLinkW: target path (ibcp/ibdg), description (ibcs/ibct), working directory (ibcu/ibcv),
/// arguments (ibcw/ibcx), hotkey (ibcy/ibcz), show command (ibda/ibdb), icon (ibdc/ibdd).
/// </summary>
[ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface ibalt
{
	void ibcp([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, out ibalq pfd, ibalo fFlags);
	void ibcq(out IntPtr ppidl);
	void ibcr(IntPtr pidl);
	void ibcs([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);
	void ibct([MarshalAs(UnmanagedType.LPWStr)] string pszName);
	void ibcu([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);
	void ibcv([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
	void ibcw([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);
	void ibcx([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
	void ibcy(out short pwHotkey);
	void ibcz(short wHotkey);
	void ibda(out int piShowCmd);
	void ibdb(int iShowCmd);
	void ibdc([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath, out int piIcon);
	void ibdd([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
	void ibde([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, int dwReserved);
	void ibdf(IntPtr hwnd, int fFlags);
	void ibdg([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
}

/// <summary>The shell link object (CLSID_ShellLink); cast to ibalt and ibalr.</summary>
[ComImport, Guid("00021401-0000-0000-C000-000000000046")]
public class ibalu
{
}
