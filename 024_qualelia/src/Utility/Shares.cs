using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace qualelia.Utility
{
    /// <summary>A network share of a folder on the server.</summary>
    [Serializable]
    public class Share
    {
        public string NetName;
        public string Path;
        public string Remark;
        /// <summary>-1 for no limit.</summary>
        public int MaxUsers = -1;
    }

    /// <summary>Network paths and connections to other computers (Windows networking, mpr.dll).</summary>
    public static class Shares
    {
        /// <summary>
        /// The path as other computers reach it: a local path "C:\dat\a.dat" becomes
        /// "\\HOST\C$\dat\a.dat" when useAdminShare is set. UNC and relative paths stay as they are.
        /// </summary>
        public static string PathToUnc(string path, bool useAdminShare)
        {
            if (string.IsNullOrEmpty(path) || path.StartsWith(@"\\") || !useAdminShare)
                return path;
            if (path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0]))
                return @"\\" + Environment.MachineName + @"\" + char.ToUpperInvariant(path[0]) + "$" + path.Substring(2);
            return path;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct NETRESOURCE
        {
            public int dwScope, dwType, dwDisplayType, dwUsage;
            public string lpLocalName, lpRemoteName, lpComment, lpProvider;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        static extern int WNetAddConnection2(ref NETRESOURCE netResource, string password, string username, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        static extern int WNetCancelConnection2(string name, int flags, bool force);

        const int RESOURCETYPE_DISK = 1;
        const int ERROR_NOT_SUPPORTED = 50;

        static string IpcName(string computer)
        {
            return @"\\" + computer.TrimStart('\\') + @"\IPC$";
        }

        /// <summary>Logs on to computer with user and password; returns 0 or a Windows error code.</summary>
        public static int ConnectToComputer(string computer, string user, string password)
        {
            NETRESOURCE nr = new NETRESOURCE { dwType = RESOURCETYPE_DISK, lpRemoteName = IpcName(computer) };
            try
            {
                return WNetAddConnection2(ref nr, password, user, 0);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return ERROR_NOT_SUPPORTED; // no Windows networking here
            }
        }

        public static int DisconnectFromComputer(string computer, bool force)
        {
            try
            {
                return WNetCancelConnection2(IpcName(computer), 0, force);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return ERROR_NOT_SUPPORTED;
            }
        }

        public static string GetErrorMessage(int errorCode)
        {
            return new Win32Exception(errorCode).Message;
        }
    }
}
