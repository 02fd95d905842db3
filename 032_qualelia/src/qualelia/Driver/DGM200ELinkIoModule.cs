namespace qualelia.Driver
{
    /// <summary>The links of a DGM200E interface.</summary>
    public class DGM200ELinkIoModule
    {
        /// <summary>
        /// The links one DGM200E interface has at most: its page shows a row for each. No file gives the number;
        /// eight rows are shown, the links the server does not report stay inactive.
        /// </summary>
        public const int MaxNumInterfaces = 8;
    }
}
