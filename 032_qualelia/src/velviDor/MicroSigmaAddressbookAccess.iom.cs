// The MicroSigma address book access under the short name its forms call it by (iomahu.ioma: the
// singleton).
global using iomahu = velviDor.MicroSigmaAddressbookAccess;

namespace velviDor
{
    internal partial class MicroSigmaAddressbookAccess
    {
        public static MicroSigmaAddressbookAccess ioma => Instance;
    }
}
