namespace qualelia.Client.IoManager.XPAdv
{
    /// <summary>Finds the PC interface of a configuration that an id names (FindLink), as the X-Pact advanced data interfaces read it.</summary>
    static class IoConfigLinks
    {
        public static IoLink FindLink(this iocagx config, qualelia.IoConfiguration.PhysId id)
        {
            iocarg itf = config?.iocd.Find(i => i.iocb.InterfaceType == id.InterfaceType && i.iocb.InterfaceNr == id.InterfaceNr);
            return itf == null ? null : new IoLink(itf);
        }
    }
}
