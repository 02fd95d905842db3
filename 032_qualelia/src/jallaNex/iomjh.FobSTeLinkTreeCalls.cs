namespace jallaNex
{
    // The link configuration tree under the names the FOB-SDe/TDCe link page calls it by (FobSTeLinkTreeHelper).
    partial class iomjh
    {
        /// <summary>Takes the targets of the configuration's links of the kind (ioma(config, flag)).</summary>
        public void GetTreeInfo(iocagx config, bool flag)
        {
            ioma(config, flag);
        }

        /// <summary>Shows the link's configuration as the diagnose reports it (ioma(diag)).</summary>
        public void AddLinkConfig(qualelia.SDConfigDiag diag)
        {
            ioma(diag);
        }
    }
}
