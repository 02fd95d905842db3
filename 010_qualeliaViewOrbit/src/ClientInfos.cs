/*
 * Wraps a host calculation information object for the two kinds of orbit view client:
 * OrbitClientInfo keeps only orbit information, and CircleClientInfo keeps anything else. Each
 * UpdateInfo takes a snapshot with Clone, replaces the info, and reports a change through
 * EqualsNotOverride, so Clone and the comparison together decide when a change is seen.
 */
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.Orbit
{
    /// <summary>Calculation information of an orbit measurement (its X/Y inputs and properties).</summary>
    internal class OrbitClientInfo : ClientInfo
    {
        public OrbitInfo OrbitInfo => info as OrbitInfo;

        public override bool IsValid => OrbitInfo != null;

        public override bool EqualsNotOverride(ClientInfo other)
        {
            // Two missing infos count as equal; one missing counts as different.
            OrbitInfo mine = OrbitInfo, theirs = (other as OrbitClientInfo)?.OrbitInfo;
            if (mine == null || theirs == null)
                return mine == theirs;
            // Module ids must match. Without calculation properties only the X and Y ids are
            // compared; otherwise the comparison is left to OrbitInfo.
            return mine.ModuleId == theirs.ModuleId && (mine.CalculationProperties == null
                ? theirs.CalculationProperties == null && mine.XId == theirs.XId && mine.YId == theirs.YId
                : mine.EqualsNotOverride(theirs));
        }

        /// <summary>Only orbit information is taken; anything else empties the info. Returns whether it changed.</summary>
        public override bool UpdateInfo(CalculationInformation newInfo)
        {
            var before = (OrbitClientInfo)Clone();
            // Anything other than an OrbitInfo, including null, leaves info null.
            info = (newInfo as OrbitInfo)?.Clone();
            return !EqualsNotOverride(before);
        }

        public override ClientInfo Clone() => new OrbitClientInfo { info = OrbitInfo?.Clone() };

        public override int ModuleId => info?.ModuleId ?? -1;
        public override string ModuleName => info?.ModuleName ?? string.Empty;
        public override ProfileBaseType ProfileType => info?.ProfileType ?? ProfileBaseType.INVALID;
    }

    /// <summary>Calculation information of a cycle measurement shown as a circle.</summary>
    internal class CircleClientInfo : ClientInfo
    {
        /// <summary>
        /// A new CycleInfo is built on every read, so the reflection lookup runs each time.
        /// </summary>
        public CycleInfo CycleInfo => info == null ? null : new CycleInfo(info);

        public override bool IsValid => info != null && !(info is OrbitInfo);

        public override bool EqualsNotOverride(ClientInfo other)
        {
            var o = other as CircleClientInfo;
            // A different client type is never equal; when either side's info is missing, they are
            // equal only if both are missing.
            if (o == null || info == null || o.info == null)
                return o != null && info == o.info;
            return info.ModuleId == o.info.ModuleId && info.ModuleName == o.info.ModuleName
                && info.ProfileType == o.info.ProfileType && info.InputChannel == o.info.InputChannel;
        }

        public override bool UpdateInfo(CalculationInformation newInfo)
        {
            var before = (CircleClientInfo)Clone();
            info = newInfo is OrbitInfo ? null : newInfo;
            return !EqualsNotOverride(before);
        }

        /// <summary>
        /// Shares the info reference instead of copying it. UpdateInfo replaces the reference
        /// rather than changing the object, so the snapshot still holds the old one.
        /// </summary>
        public override ClientInfo Clone() => new CircleClientInfo { info = info };

        public override int ModuleId => info?.ModuleId ?? -1;
        public override string ModuleName => info?.ModuleName ?? string.Empty;
        public override ProfileBaseType ProfileType => info?.ProfileType ?? ProfileBaseType.INVALID;
    }

    /// <summary>What the circle curve reads of a cycle calculation: its profile type and input unit.</summary>
    internal class CycleInfo
    {
        public CycleInfo(CalculationInformation info)
        {
            ProfileType = info.ProfileType;
            // The unit is carried by the host's calculation information type, where it has one.
            var t = info.GetType();
            // Looks for a public InputUnit property first, then a field; a missing member or a
            // non-string value gives an empty string.
            InputUnit = (t.GetProperty("InputUnit")?.GetValue(info) ?? t.GetField("InputUnit")?.GetValue(info)) as string ?? string.Empty;
        }

        public ProfileBaseType ProfileType { get; }
        public string InputUnit { get; }
    }
}
