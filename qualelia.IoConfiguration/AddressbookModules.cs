namespace qualelia.IoConfiguration
{
    // Module kinds whose address books the address book pages (qualelia.Client.AddressbooksControl)
    // show: a configuration holding one of them gets the page of its kind.

    /// <summary>A gate module reached through an S7 (Simatic) gateway.</summary>
    public class CModuleGate : iocalv { }

    /// <summary>A SIMOTION device module.</summary>
    public class CModuleSimotionDevice : iocalv { }

    /// <summary>A TwinCAT symbol browser module.</summary>
    public class CModuleTyBrowser : iocalv { }

    /// <summary>A DTBox (DDO) module.</summary>
    public class CModuleDDO : iocalv { }

    /// <summary>A Hitachi MicroSigma (HMS) device module.</summary>
    public class CModuleHmsDevice : iocalv { }

    /// <summary>An ABB device module.</summary>
    public class CModuleABBDevice : iocalv { }
}
