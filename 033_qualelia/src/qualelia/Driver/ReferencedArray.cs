/*
 * Holds one request's id and the Valid items from the list it was built with, in their original
 * order, and routes that request's data messages to them.
 */
using System.Collections.Generic;

using qualelia;

namespace qualelia.Driver
{
    /// <summary>
    /// Valid items belonging to one data request.
    /// </summary>
    internal class ReferencedArray
    {
        protected int requestId;

        protected DriverItem[] validItems;

        public ReferencedArray(int a_RequestId, List<DriverItem> a_Items)
        {
            this.requestId = a_RequestId;

            // Validity is checked only here, so the array does not change if an item's Valid value
            // changes later.
            List<DriverItem> validItems = new List<DriverItem>(a_Items.Count);
            foreach (DriverItem item in a_Items)
            {
                if (!item.Valid)
                {
                    continue;
                }

                validItems.Add(item);
            }

            this.validItems = validItems.ToArray();
        }

        public int RequestId
        {
            get { return this.requestId; }
        }

        public DriverItem[] ValidItems
        {
            get { return this.validItems; }
        }

        public bool HandleNewDataMessage(IoDataMessage a_IoDataMessage)
        {
            // Returning false tells the caller that the message belongs to another request.
            if (a_IoDataMessage.requestId != this.requestId)
            {
                return false;
            }

            // pass data down to callback
            for (int i = 0; i < a_IoDataMessage.data.Length; i++)
            {
                // Entry i goes to valid item i, so the message data must be ordered like
                // ValidItems; null, non-byte-array or empty entries leave that item untouched.
                byte[] message = a_IoDataMessage.data[i] as byte[];
                if ((message != null) && (message.Length > 0))
                {
                    this.validItems[i].HandleNewData(message, a_IoDataMessage.timeRange);
                }
            }

            return true;
        }
    }
}
