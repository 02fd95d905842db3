// The links of a Simadyn/TDC interface by slot, as the TDC request interface page reads them (GetLink: the link
// of the slot, null for an empty slot; iocbcj.ioca(int)).
public static class SimadynInterfaceLinks
{
    extension(iocbcj itf)
    {
        public CSDLink GetLink(int linkNr) => itf.ioca(linkNr);
    }
}
