namespace qualelia.Client.IoManager.XPAdv
{
    /// <summary>
    /// The PC interface of the I/O configuration that a CPU data interface is mapped to (found by
    /// IoConfigLinks.FindLink): its name as the tree shows it and its links (ports) by number.
    /// </summary>
    class IoLink
    {
        readonly iocarg itf;

        public IoLink(iocarg itf)
        {
            this.itf = itf;
        }

        public string DisplayName => itf.ioccz;

        /// <summary>The link (input or output connection point) of that number, or null.</summary>
        public IoPort GetPort(int linkNr)
        {
            iocarf link = itf.ioca.iocg(new qualelia.IoConfiguration.PhysId(itf.iocb.InterfaceType, itf.iocb.InterfaceNr, linkNr));
            return link == null ? null : new IoPort(link);
        }
    }
}
