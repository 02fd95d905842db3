/*
 * Wraps AGLink device handling in static steps that build on each other. OpenDevice opens the
 * device, dials up and initialises the adapter; Connect adds a PLC connection on top; Disconnect
 * takes them down in reverse order. ProxyGetMLFB-style callers write the device parameters with
 * WriteRegistry before connecting. The connection tests and bus scans reuse these steps and report
 * through an IQualeliaCallback. Most failures go through ThrowError, while
 * GetLocalPccpAccessPoints reports its error and returns an empty array instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using qualelia.IoConfiguration;
using qualelia.Logging;

namespace qualelia.S7AnalyzerShared
{
    /// <summary>
    /// The AGLink steps the proxy's services share: device parameters, opening a device up to its adapter,
    /// PLC connections, connection tests, bus scans and the PC/CP access points. Failing AGLink calls throw
    /// an exception whose message names the function and its error code.
    /// </summary>
    public static class CS7AnalyzerShared
    {
        /// <summary>Bus addresses 0 to 126.</summary>
        private const int LifeListSize = 127;

        /// <summary>
        /// Set by InitializeAGLink even when the folder cannot be created.
        /// </summary>
        private static string paraDirectory;

        /// <summary>Makes the folder that holds the proxy's AGLink files (parameters, log).</summary>
        public static void InitializeAGLink(string directory)
        {
            paraDirectory = directory;
            try
            {
                Directory.CreateDirectory(directory);
            }
            catch (Exception e)
            {
                // A failure is only logged, and the method returns normally.
                qualeliaLogger.DebugFormat("Cannot create AGLink directory {0}: {1}", directory, e.Message);
            }
        }

        /// <summary>Stores the device parameters AGLink reads when the device is opened.</summary>
        public static void WriteRegistry(int deviceNr, CS7PCCPConfig config)
        {
            // Protocol types 1 and 2 address the PLC by bus number, so Address holds PLCNr as
            // text. Any other type uses Dest, or an empty string when Dest is null.
            bool busAddress = config.ProtType == 1 || config.ProtType == 2;
            // The key name is AGL_DEVICE_KEY followed by the device number, so each device keeps
            // its own parameters under the current user.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Module1.AGL_DEVICE_KEY + deviceNr))
            {
                key.SetValue("AccessPoint", config.AccessPoint ?? "");
                key.SetValue("ProtType", config.ProtType);
                key.SetValue("Address", busAddress ? config.PLCNr.ToString() : config.Dest ?? "");
            }
        }

        public static string ErrorText(int error, string function)
        {
            string text = null;
            // Keys are built from the negated code: error -5 looks up "Err5". A code with no entry
            // falls back to ErrUnknown, and the raw code still appears in the formatted text.
            if (!AGLinkLocalizer.TryGetString("Err" + (-error), ref text))
                text = AGLinkLocalizer.GetString("ErrUnknown");
            return AGLinkLocalizer.Format("ErrFunction", function, error, text);
        }

        public static void ThrowError(int error, string function)
        {
            throw new Exception(ErrorText(error, function));
        }

        /// <summary>Opens the device, dials up and initialises its adapter; on failure undoes the steps done.</summary>
        public static void OpenDevice(int deviceNr)
        {
            // Each later failure undoes exactly the steps already done, in reverse order, before
            // throwing.
            int res = Module1.AGL_OpenDevice(deviceNr);
            if (res != 0)
                ThrowError(res, "AGL_OpenDevice");
            res = Module1.AGL_DialUp(deviceNr, 1, 0);
            if (res != 0)
            {
                Module1.AGL_CloseDevice(deviceNr);
                ThrowError(res, "AGL_DialUp");
            }
            res = Module1.AGL_InitAdapter(deviceNr, 1, 0);
            if (res != 0)
            {
                Module1.AGL_HangUp(deviceNr, 1, 0);
                Module1.AGL_CloseDevice(deviceNr);
                ThrowError(res, "AGL_InitAdapter");
            }
        }

        /// <summary>Opens the device and connects to PLC plcNr (0: the device's Ethernet partner); returns the connection number.</summary>
        public static int Connect(int deviceNr, int plcNr)
        {
            OpenDevice(deviceNr);
            int connNr = -1;
            int res = Module1.AGL_PLCConnect(deviceNr, plcNr, ref connNr, 1, 0);
            if (res != 0)
            {
                // The device was opened, so it is closed fully. Passing -1 skips the PLC
                // disconnect, since no connection exists.
                Disconnect(deviceNr, -1, true, true);
                ThrowError(res, "AGL_PLCConnect");
            }
            return connNr;
        }

        /// <summary>Closes the PLC connection (if any) and, as asked, the adapter and the device.</summary>
        public static void Disconnect(int deviceNr, int connNr, bool bExitAdapter, bool bCloseDevice)
        {
            // A negative connNr means there is no PLC connection to close.
            if (connNr >= 0)
                Module1.AGL_PLCDisconnect(connNr, 1, 0);
            // The adapter is exited before the hang-up and close, the reverse of OpenDevice.
            if (bExitAdapter)
                Module1.AGL_ExitAdapter(deviceNr, 1, 0);
            if (bCloseDevice)
            {
                Module1.AGL_HangUp(deviceNr, 1, 0);
                Module1.AGL_CloseDevice(deviceNr);
            }
        }

        public static string ReadMLFB(int connNr)
        {
            string mlfb;
            int res = Module1.AGL_ReadMLFBNr(connNr, out mlfb, 1, 0);
            if (res != 0)
                ThrowError(res, "AGL_ReadMLFBNr");
            return mlfb;
        }

        /// <summary>
        /// All four test entry points run the same TestConnection, and only deviceNr, plcNr, cb and
        /// dest reach it.
        /// </summary>
        public static bool TestS7_300400Connection(int deviceNr, int plcNr, CS7PCCPConfig config, IQualeliaCallback cb, string dest)
        {
            return TestConnection(deviceNr, plcNr, cb, dest);
        }

        public static bool TestS7_TiaConnection(int deviceNr, int plcNr, CS7PCCPConfig config, IQualeliaCallback cb, string dest)
        {
            return TestConnection(deviceNr, plcNr, cb, dest);
        }

        public static bool TestS7_200Connection(int deviceNr, int plcNr, IQualeliaCallback cb, string dest)
        {
            return TestConnection(deviceNr, plcNr, cb, dest);
        }

        public static bool TestLogoConnection(int deviceNr, int plcNr, IQualeliaCallback cb, string dest)
        {
            return TestConnection(deviceNr, plcNr, cb, dest);
        }

        /// <summary>Connects to the PLC, reports its order number and disconnects.</summary>
        private static bool TestConnection(int deviceNr, int plcNr, IQualeliaCallback cb, string dest)
        {
            // Connect throws on failure, so this method never returns false; callers see a failure
            // as an exception.
            int connNr = Connect(deviceNr, plcNr);
            try
            {
                cb.Report(qualeliaMessageType.Info, AGLinkLocalizer.Format("ReportMLFB", dest, ReadMLFB(connNr)), false);
                return true;
            }
            finally
            {
                // Runs even when ReadMLFB or the report throws, so a successful connect is always
                // undone.
                Disconnect(deviceNr, connNr, true, true);
            }
        }

        public static void ScanS7_300400(int deviceNr, IQualeliaCallback cb)
        {
            ScanBus(deviceNr, cb);
        }

        public static void ScanS7_200(int deviceNr, IQualeliaCallback cb)
        {
            ScanBus(deviceNr, cb);
        }

        /// <summary>Reports each station of the opened device's bus with its order number, or why it cannot be reached.</summary>
        private static void ScanBus(int deviceNr, IQualeliaCallback cb)
        {
            // Each index in the life list is a bus address.
            byte[] lifeList = new byte[LifeListSize];
            int res = Module1.AGL_GetLifeList(deviceNr, lifeList, 1, 0);
            if (res != 0)
                ThrowError(res, "AGL_GetLifeList");
            int found = 0;
            for (int address = 0; address < lifeList.Length; address++)
            {
                // Only stations marked active are counted and probed.
                if (lifeList[address] != Module1.AGL_STATION_ACTIVE)
                    continue;
                found++;
                int connNr = -1;
                res = Module1.AGL_PLCConnect(deviceNr, address, ref connNr, 1, 0);
                // A failure at one station is reported as a warning, and the scan goes on to the
                // next address.
                try
                {
                    if (res != 0)
                        ThrowError(res, "AGL_PLCConnect");
                    cb.Report(qualeliaMessageType.Info, AGLinkLocalizer.Format("ReportStation", address, ReadMLFB(connNr)), false);
                }
                catch (Exception e)
                {
                    cb.Report(qualeliaMessageType.Warning, AGLinkLocalizer.Format("ReportStation", address, e.Message), false);
                }
                // Disconnects only after a successful connect, including when reading the order
                // number threw.
                if (res == 0)
                    Module1.AGL_PLCDisconnect(connNr, 1, 0);
            }
            // found counts active stations, not reachable ones, so this warning appears only when
            // the life list shows no active station at all.
            if (found == 0)
                cb.Report(qualeliaMessageType.Warning, AGLinkLocalizer.GetString("ReportNoStation"), false);
        }

        /// <summary>The access points of the PC's communication processors, each also reported.</summary>
        public static CS7PCCPAccessPoint[] GetLocalPccpAccessPoints(IQualeliaCallback cb)
        {
            string[] names;
            int[] protTypes;
            int res = Module1.AGL_GetPCCPAccessPoints(out names, out protTypes);
            // Unlike the other functions, this one does not throw: the error goes to the callback
            // as an Error and an empty array is returned.
            if (res != 0)
            {
                cb.Report(qualeliaMessageType.Error, ErrorText(res, "AGL_GetPCCPAccessPoints"), false);
                return new CS7PCCPAccessPoint[0];
            }
            List<CS7PCCPAccessPoint> result = new List<CS7PCCPAccessPoint>();
            // names and protTypes are paired by index.
            for (int i = 0; i < names.Length; i++)
            {
                result.Add(new CS7PCCPAccessPoint(names[i], protTypes[i]));
                cb.Report(qualeliaMessageType.Info, AGLinkLocalizer.Format("ReportAccessPoint", names[i]), false);
            }
            return result.ToArray();
        }
    }
}
