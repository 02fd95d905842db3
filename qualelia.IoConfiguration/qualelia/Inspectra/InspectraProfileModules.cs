using cytaRio.Shared;

// Inspectra modules whose pages (qualelia/Client's fan diagnosis, licensed profile and order transformation
// panels, in namespace qualelia.Client) read them as Inspectra.<kind>, which names qualelia.Inspectra from there
// (cytaRio.Shared.Inspectra holds the profiles, among them another InspectraCycleProfile): Inspectra modules like
// the orbit module (iocagd: a filled profile that iofp fills again), that hand the configuration's Inspectra
// profiles to the profile editor their "Configure profiles" link opens.
namespace qualelia.Inspectra
{
    /// <summary>An Inspectra module that fills its profile again (iofp) when a setting its signals come from changes.</summary>
    public class CInspectraBase : iocagd
    {
    }

    /// <summary>An Inspectra fan diagnosis module (ModuleType.InspectraFanDiag); ioca: the configuration's Inspectra profiles.</summary>
    public class InspectraFanDiagProfile : iocagd
    {
        public new ProfileManagerBase ioca => iocc?.iocdh;
    }

    /// <summary>An Inspectra order transformation module (ModuleType.InspectraOrderTransformation); ioca: the configuration's Inspectra profiles.</summary>
    public class COrderTransformationProfile : CInspectraBase
    {
        public new ProfileManagerBase ioca => iocc?.iocdh;
    }

    /// <summary>
    /// An Inspectra module with a licensed profile (ModuleType.InspectraLicensedProfile): iocb the configuration's
    /// Inspectra profiles; iocdh: its page showed it with Shift held (the extended mode, as iocjn's); ioca() the
    /// profile it is filled with (null: none, so there are no calculations to configure).
    /// </summary>
    public class InspectraProfileBaseLicensed : CInspectraBase
    {
        public new ProfileManagerBase iocb => iocc?.iocdh;

        public bool iocdh { get; set; }

        public new ProfileBase ioca() => FilledProfile?.Profile;
    }

    /// <summary>
    /// An Inspectra cycle teach module (ModuleType.InspectraCycleTeach), a licensed profile module filled again (iofp)
    /// when a setting its signals come from changes: ioca the configuration's Inspectra profiles.
    /// </summary>
    public class InspectraCycleProfile : InspectraProfileBaseLicensed
    {
        public new ProfileManagerBase ioca => iocc?.iocdh;
    }

    /// <summary>
    /// An Inspectra master fan (teach) module (ModuleType.InspectraMasterFan), filled again (iofp) when a setting its
    /// signals come from changes: ioca the configuration's Inspectra profiles; ioco() the profile it is filled with
    /// (null: none, so there are no calculations to configure); FilledEnveloping the enveloping preprocessing (ioch: its kind).
    /// </summary>
    public class InspectraMasterFanProfile : CInspectraBase
    {
        public new ProfileManagerBase ioca => iocc?.iocdh;

        public ProfileBase ioco() => FilledProfile?.Profile;

        public FilledEnvelopingInfo FilledEnveloping { get; } = new FilledEnvelopingInfo();

        /// <summary>The kind of enveloping preprocessing (ioch; None: no enveloping).</summary>
        public class FilledEnvelopingInfo
        {
            public cytaRio.Shared.Preprocessing.SpecificPreprocessType ioch { get; set; }
        }
    }
}
