/*
 * Wraps a CSDLink for display in the links grid. Every property reads and writes straight through
 * to the wrapped link, so grid edits change that link at once; FullName is read-only and comes
 * from the link's Name.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Simadyn
{
    class SDLinkVM
    {
        private readonly CSDLink link;

        public SDLinkVM(CSDLink link)
        {
            this.link = link;
        }

        public CSDLink Link => link;

        public string BgtName
        {
            get => link.BgtName;
            set => link.BgtName = value;
        }

        public string OwnName
        {
            get => link.OwnName;
            set => link.OwnName = value;
        }

        public string PartnerName
        {
            get => link.PartnerName;
            set => link.PartnerName = value;
        }

        public string SoftwareVersion
        {
            get => link.SoftwareVersion;
            set => link.SoftwareVersion = value;
        }

        public string FullName => link.Name;
    }
}
