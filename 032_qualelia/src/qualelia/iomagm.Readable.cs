// The server page of the CaptureCAM module page (qualeliaCaptureCAMModuleControl) is this page, which
// the module page reaches by its readable name and members, over the module's server settings.
global using qualeliaCaptureCAMServerControl = qualelia.iomagm;

namespace qualelia
{
    internal partial class iomagm
    {
        /// <summary>Shows the module's capture server (address, port, version) and its cameras when connected.</summary>
        public void InitAndShow(qualeliaCaptureCAMModule module)
        {
            if (module != null)
                ioma(Settings(module));
        }

        /// <summary>Takes the server edited in the page into the module.</summary>
        public void Init(qualeliaCaptureCAMModule module)
        {
            if (module == null)
                return;
            iocaca settings = Settings(module);
            iomb(settings);
            module.ServerName = settings.iocnc;
            module.PortNr = settings.iocnd;
            module.CamVersion = settings.iocng;
        }

        /// <summary>
        /// The page is left: the preview stops. The window keeps the page and shows it again (its panel
        /// leaves the page at every change of node and at Apply), so the preview's players stay; they go
        /// with the page.
        /// </summary>
        public void Cleanup()
        {
            iomc();
        }

        /// <summary>The module's link changed: the preview of the old one stops.</summary>
        public void QueueLinkChanged()
        {
            iomc();
        }

        static iocaca Settings(qualeliaCaptureCAMModule module)
        {
            return new iocaca { iocnc = module.ServerName, iocnd = module.PortNr, iocng = module.CamVersion, ioca = module.CamVersion >= 3 };
        }
    }
}
