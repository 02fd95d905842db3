/*
 * Wraps one EtherNetIP connection diagnostic record as read-only properties for one grid row.
 * UpdateInfo swaps in a new record, and every getter reads that record each time it is called, so
 * the row shows the latest record on the next repaint. When there is no record or the connection
 * is not live, the getters return "?", 0 or "-" instead.
 */
using System;
using qualelia.Driver;
using qualelia.Utility;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Wrapper class for binding EthernetIP in DevEx grid.
    /// </summary>
    class EthernetIPConnectionInfo
    {
        private CEthernetIP_ConnectionDiag conn;

        public EthernetIPConnectionInfo()
        {
        }

        public void UpdateInfo(CEthernetIP_ConnectionDiag connection)
        {
            conn = connection;
        }

        public Boolean Connected
        {
            // A connection counts as live only when a record is present and its AssemblyInstance
            // is non-zero. The other getters depend on this check.
            get { return conn != null && conn.AssemblyInstance != 0; }
        }

        public Boolean IsModuleConfigured
        {
            get { return conn != null && !String.IsNullOrEmpty(conn.Module); }
        }

        public String Module
        {
            get { return IsModuleConfigured ? conn.Module : "?"; }
        }

        public String SourceIPAddress
        {
            get { return Connected ? TextHelper.PrintIPAddress(conn.RecSourceIpAddress) : "?"; }
        }

        public String DestinationIPAddress
        {
            get { return Connected ? TextHelper.PrintIPAddress(conn.SendDestIpAddress) : "?"; }
        }

        public UInt32 ReceiveMessageCounter
        {
            get { return Connected ? conn.RecMessageCounter : 0; }
        }

        public UInt32 SendMessageCounter
        {
            get { return Connected ? conn.SendMessageCounter : 0; }
        }

        public UInt32 SeqErrorCount
        {
            get { return Connected ? conn.RecSeqErrorCounter : 0; }
        }

        public UInt32 LenReceived
        {
            get { return Connected ? conn.RecLen : 0; }
        }

        public string JoinMultiCastErrorCounter
        {
            // Returns "-" instead of a count when the connection does not use multicast, so the
            // column can tell "not applicable" apart from zero.
            get { return Connected && conn.UseMulticast ? conn.JoinMultiCastErrorCounter.ToString() : "-"; }
        }

        /// <summary>
        /// The raw record, which may be null; it is passed to the tooltip.
        /// </summary>
        public qualelia.Driver.CEthernetIP_ConnectionDiag ConnectionDiag
        {
            get { return conn; }
        }
    }
}
