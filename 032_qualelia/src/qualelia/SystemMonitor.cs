using System.Collections.Generic;
using System.Linq;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia.IoConfiguration;
using qualelia.SystemMonitor;
using qualelia.Client;

namespace qualelia.SystemMonitor
{
    /// <summary>An acquisition of the system monitor: it runs with the configuration it belongs to.</summary>
    public interface Acquisition
    {
        SystemMonitorConfiguration Configuration { get; }
    }

    /// <summary>How the profile dialog's profile update ends: applied (None) or given up (Cancel).</summary>
    public enum CancelMode
    {
        None,
        Cancel
    }

    /// <summary>An acquisition measuring with a filled profile.</summary>
    public class MeasurementList : Acquisition
    {
        public MeasurementList(SystemMonitorConfiguration configuration)
        {
            Configuration = configuration;
            FilledProfile = new InspectraFilledProfile();
        }

        public SystemMonitorConfiguration Configuration { get; private set; }

        public InspectraFilledProfile FilledProfile { get; private set; }

        /// <summary>True when the acquisition measures with the profile (as profile or as computation profile).</summary>
        public virtual bool Uses(ProfileBase profile)
        {
            return FilledProfile.Profile == profile || FilledProfile.ComputationProfile == profile;
        }
    }

    /// <summary>
    /// The configuration of the system monitor: an I/O configuration (its signals and profiles) with the
    /// acquisitions measuring on it and the server it runs on.
    /// </summary>
    public class SystemMonitorConfiguration : iocagx
    {
        public SystemMonitorConfiguration()
        {
            Server = new qualelia.Client.SystemMonitorServer(this);
        }

        public qualelia.Client.SystemMonitorServer Server { get; private set; }

        public List<Acquisition> Acquisitions { get; } = new List<Acquisition>();

        public IEnumerable<Acquisition> EnumerateAcquisitions()
        {
            return Acquisitions.ToList();
        }

        /// <summary>The acquisitions measuring with the profile.</summary>
        public List<Acquisition> EnumerateAcquisitions(ProfileBase profile)
        {
            return Acquisitions.OfType<MeasurementList>().Where(a => a.Uses(profile)).Cast<Acquisition>().ToList();
        }

        public void AddProfile(ProfileBase profile)
        {
            Profiles.AddProfile(profile);
        }

        public void RemoveProfile(ProfileBase profile)
        {
            Profiles.RemoveProfile(profile);
        }

        public XmlElement SaveForRestore(XmlDocument doc, ProfileBaseType type, bool publicOnly)
        {
            return Profiles.SaveForRestore(doc, type, publicOnly);
        }

        public void RestoreFromSave(XmlElement root, ProfileBaseType type, bool publicOnly)
        {
            Profiles.RestoreFromSave(root, type, publicOnly);
        }
    }
}

namespace qualelia.Client
{
    /// <summary>The server a system monitor configuration runs on: it lists the profiles of that configuration.</summary>
    public class SystemMonitorServer
    {
        private readonly SystemMonitorConfiguration m_configuration;

        public SystemMonitorServer(SystemMonitorConfiguration configuration)
        {
            m_configuration = configuration;
        }

        public List<ProfileBase> GetInspectraProfiles(ProfileBaseType type, bool publicOnly)
        {
            return m_configuration.Profiles.GetInspectraProfiles(type, publicOnly);
        }
    }

    /// <summary>A profile filled for an acquisition or source, with the computation profile its features are computed by.</summary>
    public class InspectraFilledProfile : FilledInspectraProfile
    {
        public InspectraFilledProfile() : base(null) { }

        public InspectraComputationProfile ComputationProfile { get; set; }
    }

    /// <summary>A source of Inspectra data: a profile filled for one input.</summary>
    public class InspectraSource
    {
        public string Name { get; set; }

        public InspectraFilledProfile FilledProfile { get; } = new InspectraFilledProfile();

        public override string ToString() { return Name; }
    }

    /// <summary>Inspectra data: an acquisition whose features the panel shows.</summary>
    public interface IInspectraData : Acquisition
    {
        InspectraFilledProfile FilledProfile { get; }
    }

    /// <summary>
    /// Inspectra data acquired from its sources and computed by the computation profile of its filled profile;
    /// its features carry the names the computations generate (filled with the placeholder values).
    /// </summary>
    public class InspectraData : MeasurementList, IInspectraData
    {
        public InspectraData(SystemMonitorConfiguration configuration) : base(configuration) { }

        public List<InspectraSource> Sources { get; } = new List<InspectraSource>();

        /// <summary>The names of the features (the computations' names, filled).</summary>
        public List<string> FilledNames { get; } = new List<string>();

        public override bool Uses(ProfileBase profile)
        {
            return base.Uses(profile) || Sources.Any(s => s.FilledProfile.Profile == profile || s.FilledProfile.ComputationProfile == profile);
        }

        /// <summary>
        /// Drops the placeholder values the profiles no longer have and turns the computations' generated names
        /// into the features' names, each placeholder replaced by its value.
        /// </summary>
        public void GeneratedNamesToFilledNames()
        {
            FilledProfile.GeneratedNamesToValues(null);
            foreach (InspectraSource source in Sources)
                source.FilledProfile.GeneratedNamesToValues(null);
            FilledNames.Clear();
            InspectraComputationProfile profile = FilledProfile.ComputationProfile;
            if (profile == null)
                return;
            foreach (Computation computation in profile.AnalogComputations.Concat(profile.DigitalComputations))
            {
                string name = computation.Name ?? string.Empty;
                foreach (KeyValuePair<string, StaticOrSignalValue> value in FilledProfile.NamesToValues)
                    name = name.Replace(value.Key, System.Convert.ToString(value.Value));
                FilledNames.Add(name);
            }
        }
    }
}
