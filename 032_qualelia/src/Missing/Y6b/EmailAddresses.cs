using System;
using System.ComponentModel;

namespace qualelia.Controls
{
    /// <summary>
    /// The e-mail addresses the address selectors offer (CachedAddressbook) and their version
    /// (NrEmailAddressUpdates, counted up when the list changes, so a selector knows to refill);
    /// UpdateEvent edits an address in a property grid, UpdateEventForEA gives an address's image
    /// (the selectors register both; like the address book selectors' iocbde, no grid raises them yet).
    /// </summary>
    internal static class EmailAddresses
    {
        public static string[] CachedAddressbook;
        public static int NrEmailAddressUpdates;
        public static event Func<ITypeDescriptorContext, IServiceProvider, object, object> UpdateEvent;
        public static event Func<object, System.Drawing.Image> UpdateEventForEA;

        /// <summary>Adds an address to the list (once) and counts the version up.</summary>
        public static void Add(string address)
        {
            if (CachedAddressbook != null && Array.IndexOf(CachedAddressbook, address) >= 0)
                return;
            string[] addresses = new string[(CachedAddressbook?.Length ?? 0) + 1];
            CachedAddressbook?.CopyTo(addresses, 0);
            addresses[addresses.Length - 1] = address;
            CachedAddressbook = addresses;
            NrEmailAddressUpdates++;
        }
    }
}
