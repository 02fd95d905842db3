namespace qualelia.Client.IoManager.XPAdv
{
    /// <summary>A link of a PC interface (IoLink.GetPort): in use when it is shown in the tree, and its number as its name.</summary>
    class IoPort
    {
        readonly iocarf link;

        public IoPort(iocarf link)
        {
            this.link = link;
        }

        public bool Enabled => link.iocc;

        public string Name => (link.ioca.LinkNr + 1).ToString();
    }
}
