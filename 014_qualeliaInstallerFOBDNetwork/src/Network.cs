/*
 * Finds a network adapter by its description, reads its current static IPv4 address, and assigns a
 * new address and connection name. Addresses are set through WMI, with netsh and the Tcpip
 * interface registry keys as other routes. Adapters are matched on NetworkInterface.Description,
 * and the resulting NetworkInterface.Id picks the per-interface subkey under the Tcpip Interfaces
 * key that the registry read and write methods share. The WMI and netsh setters instead take the
 * numeric InterfaceIndex, which the three-argument GetConnectionID supplies. CheckIpAddressUnique
 * can move a proposed address into a subnet not used by any local IPv4 address before it is
 * assigned. Errors are reported through the IProgressLogger and signalled by a false or
 * ConnIDResult return value.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.AccessControl;

namespace qualelia.Installer.FOBDNetwork
{
    static class Network
    {
        /// <summary>
        /// Looks up the first interface whose description equals itfName, ignoring case, and
        /// returns its first IPv4 unicast address that is neither link-local (169.254.x.x) nor
        /// loopback (127.x.x.x). An adapter using DHCP yields false with a warning rather than an
        /// address. When the adapter has no acceptable address, the result comes from
        /// GetActualIpAddressFromRegistry with the adapter's Id. When no description matches, false
        /// is returned after an informational log entry.
        /// </summary>
        internal static bool GetActualIpAddress(string itfName, out string ipAddress, IProgressLogger logger)
        {
            ipAddress = null;
            NetworkInterface[] itfs = null;
            try
            {
                itfs = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (Exception ex)
            {
                logger.Log(ReportLevel.Error, "GetAllNetworkInterfaces: " + ex.Message);
                return false;
            }
            // Guard for a null array, so the failure is logged with a resource message instead of
            // throwing inside the loop.
            if (itfs == null)
            {
                logger.Log(ReportLevel.Error, Properties.Resources.ErrorRetrievingNetwItfs);
                return false;
            }
            foreach (var itf in itfs)
            {
                // Only the first exact match is examined; the method returns from inside this
                // branch whether or not an address is found.
                if (string.Compare(itf.Description, itfName, true) == 0)
                {
                    IPInterfaceProperties ipProps = null;
                    try
                    {
                        ipProps = itf.GetIPProperties();
                    }
                    catch (Exception ex)
                    {
                        logger.Log(ReportLevel.Error, "GetIPProperties: " + ex.Message);
                        return false;
                    }
                    if (ipProps == null)
                    {
                        logger.Log(ReportLevel.Error, Properties.Resources.ErrorRetrievingIPProps);
                        return false;
                    }
                    IPv4InterfaceProperties ipv4Props = null;
                    try
                    {
                        ipv4Props = ipProps.GetIPv4Properties();
                    }
                    catch (Exception ex)
                    {
                        logger.Log(ReportLevel.Error, "GetIPv4Properties: " + ex.Message);
                        return false;
                    }
                    if (ipv4Props == null)
                    {
                        logger.Log(ReportLevel.Error, Properties.Resources.ErrorRetrievingIPProps);
                        return false;
                    }
                    // A DHCP-enabled adapter is not reported: the caller gets false with ipAddress
                    // still null.
                    if (ipv4Props.IsDhcpEnabled == true)
                    {
                        logger.Log(ReportLevel.Warning, Properties.Resources.WarningDHCPEnabled);
                        return false;
                    }

                    UnicastIPAddressInformationCollection unicastAddrCol = ipProps.UnicastAddresses;
                    if (unicastAddrCol == null)
                    {
                        logger.Log(ReportLevel.Error, Properties.Resources.ErrorRetrievingUnicastAddr);
                        return false;
                    }
                    foreach (UnicastIPAddressInformation unicastAddr in unicastAddrCol)
                    {
                        if (unicastAddr != null)
                        {
                            var address = unicastAddr.Address;
                            if (address != null)
                            {
                                if (address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    var ipAddrStr = address.ToString();
                                    if (!ipAddrStr.StartsWith("169.254.") && !ipAddrStr.StartsWith("127."))
                                    {
                                        ipAddress = ipAddrStr;
                                        return true;
                                    }
                                }
                            }
                        }
                    }

                    // Reached when no acceptable IPv4 address is bound. The configured value is
                    // then read from the Tcpip registry subkey named by the adapter's Id.
                    return GetActualIpAddressFromRegistry(itf.Id, out ipAddress, logger);
                }
            }
            logger.Log(ReportLevel.Info, Properties.Resources.WarningFOBDItfNotFound);
            return false;
        }

        //Almost the same as GetActualIpAddress, but doesn't warn or error if no IP could be found, used to determine if IP already OK
        internal static bool GetInterfaceGUID(string itfName, out string itfGUID, IProgressLogger logger)
        {
            // Returns the NetworkInterface.Id of the adapter named itfName. It first tries an
            // exact, case-insensitive description match across all adapters, then makes a second
            // pass that accepts a description starting with itfName. The prefix pass logs a
            // warning naming both strings. When neither pass matches, an error is logged and
            // itfGUID stays null.
            itfGUID = null;
            NetworkInterface[] itfs = null;
            try
            {
                itfs = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (Exception ex)
            {
                logger.Log(ReportLevel.Error, "GetAllNetworkInterfaces: " + ex.Message);
                return false;
            }
            if (itfs == null)
            {
                logger.Log(ReportLevel.Error, Properties.Resources.ErrorRetrievingNetwItfs);
                return false;
            }
            foreach (var itf in itfs)
            {
                if (string.Compare(itf.Description, itfName, true) == 0)
                {
                    itfGUID = itf.Id;
                    return true;
                }
            }
            // The first adapter whose description begins with itfName wins; e.g. itfName "NIC"
            // would also match a description "NIC #2".
            foreach (var itf in itfs) //sometimes description contains character set info, so also check for complete contains
            {
                if (itf.Description.StartsWith(itfName, StringComparison.InvariantCultureIgnoreCase))
                {
                    logger.Log(ReportLevel.Warning, string.Format(Properties.Resources.WarningDescriptionImperfectMatch, itf.Description, itfName));
                    itfGUID = itf.Id;
                    return true;
                }
            }
            logger.Log(ReportLevel.Error, Properties.Resources.WarningFOBDItfNotFound);
            return false;
        }

        /// <summary>
        /// Reads the IPAddress value from the adapter's subkey under the Tcpip Interfaces key and
        /// converts it by its registry kind. Binary data becomes an IPAddress string, String and
        /// ExpandString are returned verbatim, and MultiString yields its first entry. Any other
        /// kind, an empty multi-string, or binary data that IPAddress rejects gives false. A
        /// missing IPAddress value makes GetValueKind throw, which lands in the catch and is logged
        /// as a warning.
        /// </summary>
        internal static bool GetActualIpAddressFromRegistry(string id, out string ipAddress, IProgressLogger logger)
        {
            ipAddress = null;
            if (string.IsNullOrEmpty(id))
            {
                logger.Log(ReportLevel.Error, Properties.Resources.InterfaceIDNull);
                return false;
            }
            try
            {
                // The key is opened with query and set rights over the subtree, so even this read
                // needs write access under HKLM; a refusal throws and is logged by the catch
                // below.
                using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\Tcpip\Parameters\Interfaces", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.QueryValues | RegistryRights.SetValue))
                {
                    if (baseKey == null)
                    {
                        logger.Log(ReportLevel.Error, string.Format(Properties.Resources.ErrorRegAccessIPGeneral, @"BaseKey = NULL"));
                        return false;
                    }
                    using (RegistryKey ipKey = baseKey.OpenSubKey(id, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.QueryValues | RegistryRights.SetValue))
                    {
                        // A missing interface subkey is only a warning here, while
                        // SetActualIpAddressInRegistry logs the same case as an error.
                        if (ipKey == null)
                        {
                            logger.Log(ReportLevel.Warning, Properties.Resources.ErrorRegAccessIPItfId);
                            return false;
                        }

                        var valueKind = ipKey.GetValueKind("IPAddress");
                        var value = ipKey.GetValue("IPAddress", null);
                        switch (valueKind)
                        {
                            case RegistryValueKind.Binary:
                                byte[] raw = (byte[])value;
                                try
                                {
                                    // IPAddress accepts 4-byte IPv4 and 16-byte IPv6 arrays. Other
                                    // lengths throw, are swallowed, and fall through to break and
                                    // a false return.
                                    IPAddress addr = new IPAddress(raw);
                                    if (addr != null)
                                    {
                                        ipAddress = addr.ToString();
                                        return true;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                break;
                            case RegistryValueKind.String:
                            case RegistryValueKind.ExpandString:
                                // Returned without parsing, so the caller gets whatever text is
                                // stored.
                                ipAddress = (string)value;
                                return true;
                            case RegistryValueKind.MultiString:
                                var values = (string[])value;
                                if (values.Length > 0)
                                {
                                    // When several addresses are configured, only the first is
                                    // reported.
                                    ipAddress = values[0];
                                    return true;
                                }
                                break;
                            default:
                                return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Log(ReportLevel.Warning, string.Format(Properties.Resources.ErrorRegAccessIPGeneral, ex.Message));
                return false;
            }
            return false;
        }

        /// <summary>
        /// Writes a static configuration for the adapter with the given Id. EnableDHCP is set to 0,
        /// and IPAddress and SubnetMask are each stored as a one-element multi-string, the form
        /// GetActualIpAddressFromRegistry reads back through its MultiString case. The three values
        /// are written in this order with no rollback, so an exception after the first write leaves
        /// the earlier values in place. Exceptions are logged as errors and yield false.
        /// </summary>
        internal static bool SetActualIpAddressInRegistry(string id, IPAddress ipAddr, IPAddress subnetMask, IProgressLogger logger)
        {
            if (string.IsNullOrEmpty(id))
            {
                logger.Log(ReportLevel.Error, Properties.Resources.InterfaceIDNull);
                return false;
            }

            try
            {
                using (RegistryKey baseKey = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\Tcpip\Parameters\Interfaces", RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.QueryValues | RegistryRights.SetValue))
                {
                    if (baseKey == null)
                    {
                        logger.Log(ReportLevel.Error, string.Format(Properties.Resources.ErrorRegAccessIPGeneral, @"BaseKey = NULL"));
                        return false;
                    }
                    using (RegistryKey ipKey = baseKey.OpenSubKey(id, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.QueryValues | RegistryRights.SetValue))
                    {
                        if (ipKey == null)
                        {
                            logger.Log(ReportLevel.Error, Properties.Resources.ErrorRegAccessIPItfId);
                            return false;
                        }

                        ipKey.SetValue("EnableDHCP", 0, RegistryValueKind.DWord);
                        ipKey.SetValue("IPAddress", new string[] { ipAddr.ToString() }, RegistryValueKind.MultiString);
                        ipKey.SetValue("SubnetMask", new string[] { subnetMask.ToString() }, RegistryValueKind.MultiString);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Log(ReportLevel.Error, string.Format(Properties.Resources.ErrorRegAccessIPGeneral, ex.Message));
            }

            return false;
        }

        /// <summary>
        /// Assigns a static IPv4 address and mask to the adapter with the given InterfaceIndex. It
        /// first uses WMI's Win32_NetworkAdapterConfiguration.EnableStatic and returns true on the
        /// first adapter whose call reports 0. A non-zero code, an exception or an empty query
        /// result all fall through to running netsh, where exit code 0 means success.
        /// </summary>
        internal static bool SetActualIpAddress(uint itfIndex, IPAddress ipAddr, IPAddress subnetMask, IProgressLogger logger)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(string.Format("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE InterfaceIndex=\"{0}\"", itfIndex)))
                {
                    using (ManagementObjectCollection adapters = searcher.Get())
                    {
                        foreach (ManagementObject adapter in adapters)
                        {
                            using (ManagementBaseObject adapterIpParam = adapter.GetMethodParameters("EnableStatic"))
                            {
                                adapterIpParam["IPAddress"] = new string[] { ipAddr.ToString() };
                                adapterIpParam["SubnetMask"] = new string[] { subnetMask.ToString() };
                                // EnableStatic takes arrays of addresses and masks; a single pair
                                // is passed, and the method's ReturnValue is read as a UInt32
                                // status code.
                                var ret = (UInt32)(adapter.InvokeMethod("EnableStatic", adapterIpParam, null).GetPropertyValue("ReturnValue"));
                                if (ret != 0)
                                {
                                    // The code is logged as eight hex digits, and the loop moves
                                    // on to any further configuration with the same index before
                                    // falling back to netsh.
                                    logger.Log(ReportLevel.Warning, string.Format(Properties.Resources.ErrorSettingWMIIP, string.Format("0x{0:x8}", ret)));
                                }
                                else
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Log(ReportLevel.Warning, string.Format(Properties.Resources.ErrorSettingWMIIP, ex.Message));
            }
            try
            {
                Process p = new Process();
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = "netsh.exe";
                info.Arguments = string.Format(@"interface ip set address name={0} static {1} {2}", itfIndex, ipAddr, subnetMask);
                info.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo = info;
                p.Start();
                // Blocks until netsh exits so its exit code can be read.
                p.WaitForExit();

                if (p.ExitCode != 0)
                {
                    logger.Log(ReportLevel.Warning, string.Format(Properties.Resources.ErrorSettingNetshIP,
                        p.ExitCode));
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Log(ReportLevel.Warning, string.Format(Properties.Resources.ErrorSettingNetshIP,
                  ex.Message));
            }
            return false;
        }

        /// <summary>
        /// Outcome of a WMI lookup of an adapter by description. OK means exactly one adapter with
        /// a non-empty connection name; MultipleEntries means the description matched several
        /// adapters. NoEntries means nothing usable was found, and Exception means the query threw
        /// or no other outcome was reached.
        /// </summary>
        internal enum ConnIDResult
        {
            OK,
            Exception,
            MultipleEntries,
            NoEntries
        }

        /// <summary>
        /// Queries Win32_NetworkAdapter for rows whose Description equals the WQL-escaped
        /// description and maps the row count to a ConnIDResult. With exactly one row, its
        /// NetConnectionID is returned, and an empty name counts as NoEntries. Exceptions are
        /// swallowed without logging and surface only as ConnIDResult.Exception, with
        /// netConnectionID set to null.
        /// </summary>
        internal static ConnIDResult GetConnectionID(string description, out string netConnectionID)
        {
            netConnectionID = null;
            try
            {
                using (var searcher = new ManagementObjectSearcher(string.Format(
                    "SELECT * FROM Win32_NetworkAdapter WHERE Description=\"{0}\"",
                    EscapeWql(description))))
                {
                    using (var result = searcher.Get())
                    {
                        if (result == null || result.Count == 0)
                        {
                            netConnectionID = null;
                            return ConnIDResult.NoEntries;
                        }
                        if (result.Count == 1)
                        {
                            // The collection cannot be indexed, so the single row is taken by
                            // returning from the first loop pass.
                            foreach (var r in result)
                            {
                                netConnectionID = (string)r["NetConnectionID"];
                                if (string.IsNullOrEmpty(netConnectionID))
                                {
                                    return ConnIDResult.NoEntries;
                                }
                                return ConnIDResult.OK;
                            }
                        }
                        else if (result.Count > 1)
                        {
                            netConnectionID = null;
                            return ConnIDResult.MultipleEntries;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            netConnectionID = null;
            return ConnIDResult.Exception;
        }

        /// <summary>
        /// Same lookup as the two-argument overload, but also returns the adapter's InterfaceIndex,
        /// the key used by SetActualIpAddress and the index-based SetConnectionID. UInt32.MaxValue
        /// marks a missing index and is what itfIndex holds on every path that does not return OK.
        /// </summary>
        internal static ConnIDResult GetConnectionID(string description, out string netConnectionID, out uint itfIndex)
        {
            netConnectionID = null;
            itfIndex = UInt32.MaxValue;
            try
            {
                using (var searcher = new ManagementObjectSearcher(string.Format(
                    "SELECT * FROM Win32_NetworkAdapter WHERE Description=\"{0}\"",
                    EscapeWql(description))))
                {
                    using (var result = searcher.Get())
                    {
                        if (result == null || result.Count == 0)
                        {
                            netConnectionID = null;
                            itfIndex = UInt32.MaxValue;
                            return ConnIDResult.NoEntries;
                        }
                        if (result.Count == 1)
                        {
                            foreach (var r in result)
                            {
                                netConnectionID = (string)r["NetConnectionID"];
                                if (string.IsNullOrEmpty(netConnectionID))
                                {
                                    return ConnIDResult.NoEntries;
                                }
                                // The unboxing cast throws when the property is null; the catch
                                // then turns that into ConnIDResult.Exception.
                                itfIndex = (UInt32)r["InterfaceIndex"];
                                if (itfIndex == UInt32.MaxValue)
                                {
                                    return ConnIDResult.NoEntries;
                                }
                                return ConnIDResult.OK;
                            }
                        }
                        else if (result.Count > 1)
                        {
                            netConnectionID = null;
                            itfIndex = UInt32.MaxValue;
                            return ConnIDResult.MultipleEntries;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            netConnectionID = null;
            itfIndex = UInt32.MaxValue;
            return ConnIDResult.Exception;
        }

        /// <summary>
        /// Escapes a value for use inside a double-quoted WQL string literal. Backslashes are
        /// doubled before quotes are escaped, since the reverse order would also double the
        /// backslash added for each quote. E.g. a"b\c becomes a\"b\\c.
        /// </summary>
        private static string EscapeWql(string value)
        {
            if (value == null)
                return null;
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Removes every double quote so a name cannot close the quoted netsh argument it is placed
        /// in; e.g. My "LAN" becomes My LAN.
        /// </summary>
        private static string StripQuotes(string value)
        {
            if (value == null)
                return null;
            return value.Replace("\"", "");
        }

        //WMI does not have appropriate write access
        internal static bool SetConnectionID(string oldName, string newName, IProgressLogger logger)
        {
            // Renames a connection by running netsh with the old and new names, each quoted after
            // StripQuotes. Exit code 0 means success. Any other code, or a failure to start netsh,
            // is logged as a warning and gives false.
            try
            {
                Process p = new Process();
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = "netsh.exe";
                info.Arguments = string.Format(@"interface set interface name=""{0}"" newname=""{1}""", StripQuotes(oldName), StripQuotes(newName));
                info.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo = info;
                p.Start();
                p.WaitForExit();

                if (p.ExitCode != 0)
                {
                    logger.Log(ReportLevel.Warning, string.Format(Properties.Resources.ErrorSettingConnectionIDNetsh,
                        p.ExitCode));
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Log(ReportLevel.Warning, string.Format(Properties.Resources.ErrorSettingConnectionIDNetsh,
                  ex.Message));
            }
            return false;
        }

        /// <summary>
        /// Renames the adapter with the given InterfaceIndex by writing NetConnectionID through WMI
        /// with an update-only Put, which changes an existing instance and never creates one. Only
        /// a query returning exactly one adapter is updated. Any other count returns false without
        /// a log entry, while exceptions from the query or Put are logged as errors.
        /// </summary>
        internal static bool SetConnectionID(uint itfIndex, string newName, IProgressLogger logger)
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(new SelectQuery("Win32_NetworkAdapter", string.Format("InterfaceIndex={0}", itfIndex))))
                {
                    using (var result = searcher.Get())
                    {
                        if (result.Count == 1)
                        {
                            foreach (ManagementObject r in result)
                            {
                                PutOptions options = new PutOptions();
                                options.Type = PutType.UpdateOnly;
                                r["NetConnectionID"] = newName;
                                r.Put(options);
                                return true;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.Log(ReportLevel.Error, string.Format(Properties.Resources.ErrorSettingConnectionIDWMI, e.Message));
            }
            return false;
        }

        /// <summary>
        /// Collects every IPv4 unicast address and its mask from all local interfaces, without
        /// filtering loopback, link-local or the target adapter itself. It then moves newIp to
        /// another subnet for as long as it shares a network with any of them. On a change, newIp
        /// is replaced through the ref parameter and a warning names the old and new address. False
        /// means the interfaces could not be read or no free subnet was found within 512 passes.
        /// </summary>
        internal static bool CheckIpAddressUnique(ref IPAddress newIp, IPAddress newSubnetMask, IProgressLogger logger)
        {
            List<Tuple<IPAddress, IPAddress>> ipAddresses = new List<Tuple<IPAddress, IPAddress>>();
            NetworkInterface[] itfs = null;
            try
            {
                itfs = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (Exception ex)
            {
                logger.Log(ReportLevel.Error, "GetAllNetworkInterfaces: " + ex.Message);
                return false;
            }
            if (itfs == null)
            {
                logger.Log(ReportLevel.Error, Properties.Resources.ErrorRetrievingNetwItfs);
                return false;
            }
            foreach (var itf in itfs)
            {
                IPInterfaceProperties ipProps = null;
                try
                {
                    ipProps = itf.GetIPProperties();
                }
                catch (Exception ex)
                {
                    logger.Log(ReportLevel.Error, "GetIPProperties: " + ex.Message);
                    return false;
                }
                if (ipProps == null)
                {
                    logger.Log(ReportLevel.Error, Properties.Resources.ErrorRetrievingIPProps);
                    return false;
                }

                UnicastIPAddressInformationCollection unicastAddrCol = ipProps.UnicastAddresses;
                if (unicastAddrCol == null)
                {
                    logger.Log(ReportLevel.Error, Properties.Resources.ErrorRetrievingUnicastAddr);
                    return false;
                }
                foreach (UnicastIPAddressInformation unicastAddr in unicastAddrCol)
                {
                    if (unicastAddr != null)
                    {
                        var address = unicastAddr.Address;
                        if (address != null)
                        {
                            if (address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                // A null IPv4Mask is converted to 0 later, and a zero mask makes
                                // every candidate match this entry.
                                ipAddresses.Add(new Tuple<IPAddress, IPAddress>(address, unicastAddr.IPv4Mask));
                            }
                        }
                    }
                }
            }
            // Addresses are compared as 32-bit integers in host order, with the first octet in the
            // high byte.
            uint ipBase = ConvertIpToUInt32(newIp);
            uint newIpInt = ipBase;
            uint newSubInt = ConvertIpToUInt32(newSubnetMask);
            bool dup = true;

            //prevent infinite loop
            for (int j = 0; j < 512; j++)
            {
                // Each pass rechecks the current candidate against every collected address and
                // stops at the first conflict, so a shifted candidate is tested again from the
                // start of the list.
                dup = false;
                foreach (var ip in ipAddresses)
                {
                    uint ipInt = ConvertIpToUInt32(ip.Item1);
                    uint subInt = ConvertIpToUInt32(ip.Item2);
                    // For contiguous masks the smaller value is the shorter prefix, so both
                    // addresses are compared only on the network bits they share. E.g. /16
                    // (0xFFFF0000) against /24 (0xFFFFFF00) compares just the first two octets.
                    uint subMask = Math.Min(newSubInt, subInt);
                    uint ipNet1 = ipInt & subMask;
                    uint ipNet2 = newIpInt & subMask;
                    if (ipNet1 == ipNet2)
                    {
                        //first: find first bit
                        int notNullIndex = 0;
                        for (notNullIndex = 0; notNullIndex < 32; notNullIndex++)
                        {
                            if (((subMask >> notNullIndex) & 1) != 0)
                            {
                                break;
                            }
                        }
                        newIpInt = (newIpInt & subMask) + (1U << notNullIndex) | newIpInt & ~subMask;
                        dup = true;
                        break;
                    }
                }
                if (!dup)
                {
                    break;
                }
            }
            if (dup) //something went wrong? (Maybe bitmask was 00000000?)
            {
                return false;
            }
            if (newIpInt != ipBase) //something changed, update to unique ip address
            {
                string oldIpStr = newIp.ToString();
                // IPAddress(long) takes the first octet from the lowest byte, so the host-order
                // value is byte-swapped first. E.g. 0xC0A8020A becomes 0x0A02A8C0, which reads as
                // 192.168.2.10.
                newIp = new IPAddress((long)HostToNetworkLong(newIpInt));
                logger.Log(ReportLevel.Warning, string.Format(Properties.Resources.WarningIPAlreadyInUse, oldIpStr, newIp.ToString()));
            }
            return true;
        }
        private static uint ConvertIpToUInt32(IPAddress ipAddr)
        {
            if (ipAddr == null)
                return 0;
            byte[] data = ipAddr.GetAddressBytes();
            if (data == null || data.Length != 4)
                return 0;
            return (uint)data[3] | ((uint)data[2] << 8) | ((uint)data[1] << 16) | ((uint)data[0] << 24);
        }

        /// <summary>
        /// Reverses the four bytes of src, so 0xAABBCCDD becomes 0xDDCCBBAA; applying it twice
        /// restores the input.
        /// </summary>
        private static uint HostToNetworkLong(uint src)
        {
            uint first = ((src >> 24) & 0x000000FF);
            uint second = ((src >> 8) & 0x0000FF00);
            uint third = ((src << 8) & 0x00FF0000);
            uint fourth = ((src << 24) & 0xFF000000);
            return (first | second | third | fourth);
        }
    }
}
