/*
 * Wraps one driver exchange record as a grid row and turns its raw fields into display values.
 * Counters appear only while the exchange is connected, identity fields while it is connected or
 * locked, and otherwise "?", "-" or 0 is returned.
 */
using qualelia.Driver;
using qualelia.Utility;

namespace qualelia.Client.IoManager.EGD
{
    class EgdExchangeInfo
    {
        /// <summary>
        /// Null until UpdateInfo is first called; every property checks it through Connected or
        /// Locked.
        /// </summary>
        CEgdDiag.CEgdExchange exch;

        public EgdExchangeInfo()
        {
        }

        public void UpdateInfo(CEgdDiag.CEgdExchange exchange)
        {
            exch = exchange;
        }

        public bool Connected { get { return exch != null && exch.Connected != 0; } }
        public bool Locked { get { return exch != null && exch.Locked != 0; } }
        public uint ReceiveMessageCounter { get { return Connected ? exch.RecMessageCounter : 0; } }
        public uint SeqErrorCount { get { return Connected ? exch.RecSeqErrorCounter : 0; } }
        public uint LenReceived { get { return Connected ? exch.RecLen : 0; } }
        public string SourceIPAddress { get { return Connected ? TextHelper.PrintIPAddress(exch.RecSourceAddr) : @"?"; } }
        public string ProducerID { get { return Connected || Locked ? TextHelper.PrintIPAddress(exch.ProducerID) : @"?"; } }
        public string ExchangeID { get { return Connected || Locked ? exch.ExchangeID.ToString() : @"?"; } }
        public uint UniMulticastError { get { return Connected || Locked ? exch.UniMulticastErrorCounter : 0; } }
        /// <summary>
        /// "-" marks a non-multicast or inactive exchange, since join errors apply only to
        /// multicast.
        /// </summary>
        public string JoinErrors { get { return (Connected || Locked) && exch.IsMulticast != 0 ? exch.JoinMultiCastErrorCounter.ToString() : @"-"; } }
        /// <summary>
        /// -1 without an exchange, which the grid double-click uses to skip the hex jump.
        /// </summary>
        public int ConnectionIndex { get { return exch == null ? -1 : (int)exch.ConnectionIndex; } }
        public CEgdDiag.CEgdExchange Exchange { get { return exch; } }
    }
}
