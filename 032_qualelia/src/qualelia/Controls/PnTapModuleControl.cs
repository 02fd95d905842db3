using qualelia.IoConfiguration;
using System.Collections.Generic;

namespace qualelia.Controls
{
    /// <summary>
    /// The TAP explorer (PNTapControl) as the page of a PN master's TAP: the I/O explorer makes it under this name for the
    /// TAP bus (IOexplorer_nodes.cs:524, cached as "PNTapControl"). Handed the master (iomid), it shows the master's TAP
    /// structure; the window's provider goes to its search (iomih.ionl) and the answers to it (iomih.iomac).
    /// </summary>
    internal partial class PnTapModuleControl : PNTapControl, iomid, iomih
    {
        /// <summary>The devices the TAP last reported (null while none is read).</summary>
        public List<CPNDeviceShortInfo> Devices
        {
            get
            {
                List<CPNDeviceShortInfo> devices = null;
                if (ios != null)
                    deviceList.TryGetValue(ios.IpAddress, out devices);
                return devices;
            }
        }

        void iomid.iomax(object data, object context)
        {
            IocashPNInet master = (data as IoConfigNode)?.Entry as IocashPNInet ?? context as IocashPNInet;
            if (master != null)
                SetEntity(new IOModule { Data = new IOStructure(master) }, null);
        }

        void iomid.iomay()
        {
        }

        void iomih.ionl(IDiagnoseProvider provider)
        {
            Search(provider);
        }

        void iomih.iomac(string name, int id, object[] results)
        {
            Answer(name, id, results);
        }
    }
}
