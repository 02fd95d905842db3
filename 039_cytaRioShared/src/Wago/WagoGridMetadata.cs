/*
 * Passes the module number and name unchanged to GridMetadata.
 */
using System;
using cytaRio.Shared.PQU;

namespace cytaRio.Shared.Wago
{
    [Serializable]
    public class WagoGridMetadata : GridMetadata
    {
        public WagoGridMetadata(int modNr, string name) : base(modNr, name) { }
    }
}
