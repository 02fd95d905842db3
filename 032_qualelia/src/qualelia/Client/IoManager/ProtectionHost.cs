using System.Collections.Generic;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia;
using qualelia.Client.IoManager.Protection;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A page of the I/O configuration's own settings (the control of a configuration node handler): its
    /// host hands it the node's data with SetData and calls AcceptData when the user accepts the page.
    /// </summary>
    internal interface IFilteredConfigurationControl
    {
        void SetData(object sender, object data);
        void AcceptData();
    }

    /// <summary>
    /// What the configuration node pages of an I/O configuration (iocagx) ask of their host (the tree's
    /// configuration node hands it with SetData): the schemes and protected elements the configuration
    /// keeps, the elements that can be protected (its Inspectra profiles), its profile manager and the
    /// dongle the server reports.
    /// </summary>
    internal class IoConfigurationConfigurationControl : IProtectionManager
    {
        private readonly iocagx configuration;

        public IoConfigurationConfigurationControl(iocagx configuration)
        {
            this.configuration = configuration;
        }

        public iocagx Configuration
        {
            get { return configuration; }
        }

        // The protection the configuration keeps.
        public void ClearProtection() => configuration.ClearProtection();
        public CProtectionScheme GetProtectionScheme(IProtectableElement element) => configuration.GetProtectionScheme(element);
        public void AddProtectedElement(IProtectableElement element, CProtectionScheme scheme) => configuration.AddProtectedElement(element, scheme);
        public bool RemoveProtectedElement(IProtectableElement element) => configuration.RemoveProtectedElement(element);
        public bool IsProtected(IProtectableElement element) => configuration.IsProtected(element);
        public IProtectableElement GetProtectableElement(System.Guid identifier) => configuration.GetProtectableElement(identifier);
        public void AddProtectionScheme(CProtectionScheme scheme) => configuration.AddProtectionScheme(scheme);
        public List<CProtectionScheme> GetProtectionSchemes() => configuration.GetProtectionSchemes();
        public CProtectionScheme GetProtectionScheme(string schemeId) => configuration.GetProtectionScheme(schemeId);
        public Dictionary<IProtectableElement, CProtectionScheme> GetProtectedElements() => configuration.GetProtectedElements();
        public Dictionary<IProtectableElement, CProtectionScheme> CloneProtectedElements() => configuration.CloneProtectedElements();

        public IEnumerable<IProtectableElement> GetProtectableElements()
        {
            return configuration.iocdh.Profiles;
        }

        public IProfileManager ProfileManager
        {
            get { return configuration.iocdh; }
        }

        public ConnectedDongle DongleInfo
        {
            get { return ConnectedDongle.OfServer(iomjp.ape == null ? null : iomjp.ape.ioma); }
        }
    }
}

namespace qualelia.Client.IoManager.Protection
{
    /// <summary>The dongle the server reports (its licence information): whether one is found, and its serial number.</summary>
    public class ConnectedDongle
    {
        public bool IsConnected { get; private set; }

        public string DongleSerial { get; private set; }

        public string DongleCode
        {
            get { return DongleSerial; }
        }

        public static ConnectedDongle OfServer(IPdaServerManager server)
        {
            LicenseInfo info = server == null ? null : server.GetLicenseInfo();
            return new ConnectedDongle { IsConnected = info != null && info.DongleFound, DongleSerial = info == null ? null : info.SerialNr };
        }
    }

    /// <summary>
    /// The scheme panel of the protection page: a ProtectionSchemeControl without its own add-dongle
    /// button (the page has one). Editing is true while the scheme is only shown, false while it is edited.
    /// </summary>
    internal class ProtectionListControl : ProtectionSchemeControl
    {
        public ProtectionListControl(bool isNew, bool bNewFileVersions)
            : base(isNew, bNewFileVersions)
        {
            Changed += (sender, e) => EditingChanged?.Invoke(this, e);
        }

        /// <summary>Raised when the scheme's values are edited.</summary>
        public event System.EventHandler EditingChanged;

        public bool Editing
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        /// <summary>The host page whose configuration the scheme belongs to.</summary>
        public new IoConfigurationConfigurationControl Parent { get; set; }

        public void SetData(CProtectionScheme scheme)
        {
            SetProperties(scheme);
        }

        public CProtectionScheme GetScheme()
        {
            return EditedScheme();
        }

        public bool ValidateScheme()
        {
            return SaveProperties();
        }

        public bool CanAddDongle()
        {
            return CheckDongle();
        }
    }
}
