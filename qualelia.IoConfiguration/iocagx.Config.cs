/*
 * Serves the configuration's signals to expressions and profiles by walking its modules, their
 * links and each link's signals on every call, so each lookup sees the current state. The input
 * views skip signals of output links and keep only active ones; the intellisense view also filters
 * by analog or digital. The compiler created here works offline: it resolves a channel first as a
 * signal id and then as a signal name. It wraps the signal it finds in a placeholder channel, one
 * that also tracks circular references when asked.
 */
using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared;
using qualelia;
using qualelia.Expressions.Data;
using qualelia.IoConfiguration;

// The configuration as the expressions and Inspectra profiles see it (cytaRio.Shared.IConfig): its signals,
// the profiles usable as preprocessors and a compiler that finds the signals of the configuration.
public partial class iocagx : IConfig
{
    private IEnumerable<iocbao> AllSignals(bool inputsOnly)
    {
        // The walk is lazy and goes through modules, then links, then signals in list order, so
        // the first match wins in the lookups below.
        foreach (iocalv m in modules)
            foreach (iocals l in m.Links)
                if (!inputsOnly || l.iocc != iocahb.Output)
                    foreach (iocbao s in l.Signals)
                        yield return s;
    }

    public ISignal GetSignalWithSignalId(SignalId signalId)
    {
        return AllSignals(false).FirstOrDefault(s => s.Id == signalId);
    }

    public ISignal GetSignalWithIdString(string idString)
    {
        // A signal matches by its IdString or by its formatted id, so either form finds it;
        // signals of output links are searched too.
        return AllSignals(false).FirstOrDefault(s => s.Id.IdString == idString || s.Id.ToString() == idString);
    }

    public List<ISignal> GetInputSignals()
    {
        return AllSignals(true).Where(s => s.Active).Cast<ISignal>().ToList();
    }

    /// <summary>The names of the Inspectra profiles usable as preprocessors; only spectrum profiles hold expressions.</summary>
    public List<string> GetPreprocessors(bool bForExpressionsOnly, bool bPublicProfilesOnly)
    {
        IEnumerable<ProfileBaseType> types = bForExpressionsOnly
            ? new[] { ProfileBaseType.Spectrum }
            : ((ProfileBaseType[])System.Enum.GetValues(typeof(ProfileBaseType))).Where(t => t != ProfileBaseType.None).Distinct();
        // Profiles of different types can share a name, and each name appears only once in the
        // list.
        return types.SelectMany(t => iocdh.GetInspectraProfiles(t, bPublicProfilesOnly)).Select(p => p.Name).Distinct().ToList();
    }

    /// <summary>The preprocessors of the configuration: its Inspectra profiles (iocdh), which expressions call by name.</summary>
    public ProfileManagerBase iocdi
    {
        get { return iocdh; }
    }

    public CExpressionCompilerBase CreateCompiler(bool bCheckCircularReferences)
    {
        return new Compiler(this, bCheckCircularReferences);
    }

    public List<ISignal> GetIntellisenseSignals(bool bAnalog, bool bDigital)
    {
        return AllSignals(true).Where(s => s.Active && (s.Digital ? bDigital : bAnalog)).Cast<ISignal>().ToList();
    }

    public CircularReferenceIdCacheBase CreateCircularReferenceCache()
    {
        return new CircularReferenceCache(this);
    }

    private sealed class CircularReferenceCache : CircularReferenceIdCacheBase
    {
        public CircularReferenceCache(IConfig config) : base(config) { }
    }

    /// <summary>Compiles without a server: a channel is a signal of the configuration found by id or name.</summary>
    private sealed class Compiler : CExpressionCompilerBase
    {
        private readonly iocagx owner;
        private readonly bool checkCircularReferences;

        public Compiler(iocagx config, bool checkCircularReferences) : base(config)
        {
            owner = config;
            this.checkCircularReferences = checkCircularReferences;
        }

        public override bool Offline { get { return true; } }

        private ISignal Find(string id)
        {
            // The id match is tried first, so a signal whose name equals another signal's id
            // string is found only through that id.
            return owner.GetSignalWithIdString(id) ?? owner.AllSignals(false).FirstOrDefault(x => x.Name == id);
        }

        private IChannelData Channel(ISignal s)
        {
            // With the check, the channel keeps the signal and the configuration; without it, only
            // the id text, the digital and text flags and the timebase are kept.
            return checkCircularReferences ? new DummyCheckCRSignalChannelData(s, owner) : new DummyChannelData(s.Id.ToString(), s.Digital, s.IsText, s.Timebase);
        }

        public override IChannelData SearchChannel(string id)
        {
            ISignal s = Find(id);
            return s == null ? null : Channel(s);
        }

        public override IChannelData SearchTextChannel(string id)
        {
            ISignal s = Find(id);
            return s != null && s.IsText ? Channel(s) : null;
        }

        public override IChannelData GetTimeChannel()
        {
            // This compiler offers no time channel, so callers get null.
            return null;
        }

        protected override void CreateSignalDictionary() { }
    }
}
