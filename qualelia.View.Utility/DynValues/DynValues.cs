/*
 * Holds values that are either fixed or read from a data channel, and the code that runs and edits
 * them. DynValueSettings keeps the configuration and persists it through a visitor, XML and a
 * profiler. DynValue turns those settings into a channel reference on a data provider and, on each
 * advance, reads the channel at that provider's advance time, falling back to the default value.
 * DelayProvider stands between DynValue and the host's provider, so a channel removed and added
 * again while removals are delayed keeps its first reference. The repository items show the
 * settings in grid cells as a number, a text or a channel name picked in the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Repository;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.View.Utility
{
    /// <summary>
    /// A value that is either static (DefaultValue, no ChannelId) or read from a channel; the default
    /// value stands in while the channel gives no data.
    /// </summary>
    public class DynValueSettings : Settings
    {
        /// <summary>
        /// An empty id marks a static value; the ChannelId setter and SetStatic store empty instead
        /// of null.
        /// </summary>
        protected string channelId = string.Empty;
        protected double defaultValue;

        public DynValueSettings() : this(0.0) { }

        public DynValueSettings(double defaultValue)
        {
            this.defaultValue = defaultValue;
        }

        public string ChannelId { get => channelId; set => channelId = value ?? string.Empty; }

        public double DefaultValue { get => defaultValue; set => defaultValue = value; }

        /// <summary>
        /// Null is tested as well as empty, since VisitAll and LoadFromRegistry write channelId
        /// directly, without the setter's null check.
        /// </summary>
        public bool IsStatic() => string.IsNullOrEmpty(channelId);

        /// <summary>Static and without a number: the value is switched off.</summary>
        public bool IsDisabled() => IsStatic() && double.IsNaN(defaultValue);

        /// <summary>
        /// The channel is cleared first, so IsStatic is true afterwards and the number is used as
        /// given.
        /// </summary>
        public virtual void SetStatic(double value)
        {
            channelId = string.Empty;
            defaultValue = value;
        }

        public override void VisitAll(Visitor visitor)
        {
            // These names are the same keys that SaveToXml and the registry methods use.
            visitor.Visit("channelId", ref channelId);
            visitor.Visit("defaultValue", ref defaultValue);
        }

        public virtual void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.WriteElementString("channelId", channelId);
            // The "R" format with the invariant culture writes a round-trip text with '.' as the
            // separator, so 0.1 reads back as the same double under any locale.
            xmlOut.WriteElementString("defaultValue", defaultValue.ToString("R", CultureInfo.InvariantCulture));
        }

        public virtual void LoadFromRegistry(Profiler profiler, string section)
        {
            // The current field values are passed as fallbacks, so a section missing a key leaves
            // that part unchanged.
            channelId = profiler.ReadProfileString(section, "channelId", channelId);
            defaultValue = profiler.ReadProfileDouble(section, "defaultValue", defaultValue);
        }

        public virtual void SaveToRegistry(Profiler profiler, string section)
        {
            profiler.WriteProfileString(section, "channelId", channelId);
            profiler.WriteProfileDouble(section, "defaultValue", defaultValue);
        }

        /// <summary>
        /// MemberwiseClone copies the runtime type, so on a DynValueTextSettings held as a
        /// DynValueSettings the copy still carries its text.
        /// </summary>
        public virtual DynValueSettings Clone() => (DynValueSettings)MemberwiseClone();

        /// <summary>Orders by the static value (zone limits are sorted by it).</summary>
        public int CompareTo(DynValueSettings other) => defaultValue.CompareTo(other.defaultValue);

        /// <summary>Equal in channel and static value.</summary>
        public virtual bool EqualsNotOverride(object obj)
            => obj is DynValueSettings other && other.channelId == channelId && (other.defaultValue == defaultValue || double.IsNaN(other.defaultValue) && double.IsNaN(defaultValue));

        /// <summary>The text put on the clipboard: the channel id, or the static value.</summary>
        public string ToStringForCopy() => IsStatic() ? defaultValue.ToString("R", CultureInfo.InvariantCulture) : channelId;

        /// <summary>Reads a pasted text: a number gives a static value, any other text a channel id.</summary>
        public static DynValueSettings TryParseForPaste(string text)
        {
            // Blank text gives null, so a caller can tell "nothing to paste" from a value.
            if (string.IsNullOrWhiteSpace(text)) return null;
            text = text.Trim();
            // The invariant culture is tried first, so "1.5" is a number everywhere. The current
            // culture comes second: under a culture with a comma separator, "1,5" fails the
            // invariant parse, since Float allows no thousands separator, and then gives 1.5.
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                return new DynValueSettings(d);
            // Any text that is not a number becomes a channel id without being checked, with 0 as
            // the default.
            return new DynValueSettings(0.0) { ChannelId = text };
        }

        public override string ToString() => ToStringForCopy();
    }

    /// <summary>A dynamic value whose static form is a text (DefaultText), e.g. a folder or a placeholder.</summary>
    public class DynValueTextSettings : DynValueSettings
    {
        private string defaultText;

        public DynValueTextSettings() : this(0.0, string.Empty) { }

        public DynValueTextSettings(string defaultText) : this(0.0, defaultText) { }

        public DynValueTextSettings(double defaultValue, string defaultText) : base(defaultValue)
        {
            // A null text is stored as empty, like the DefaultText setter does.
            this.defaultText = defaultText ?? string.Empty;
        }

        public string DefaultText { get => defaultText; set => defaultText = value ?? string.Empty; }

        public override void VisitAll(Visitor visitor)
        {
            base.VisitAll(visitor);
            // The base goes first, so the visitor sees channelId, defaultValue and defaultText in
            // that order.
            visitor.Visit("defaultText", ref defaultText);
        }

        public override void LoadFromRegistry(Profiler profiler, string section)
        {
            base.LoadFromRegistry(profiler, section);
            defaultText = profiler.ReadProfileString(section, "defaultText", defaultText);
        }

        public override void SaveToRegistry(Profiler profiler, string section)
        {
            base.SaveToRegistry(profiler, section);
            profiler.WriteProfileString(section, "defaultText", defaultText);
        }

        /// <summary>
        /// The base Clone is hidden with new so callers holding a DynValueTextSettings get the
        /// typed copy without a cast.
        /// </summary>
        public new DynValueTextSettings Clone() => (DynValueTextSettings)MemberwiseClone();
    }

    /// <summary>The running value of a DynValueSettings: references its channel and reads it on each advance.</summary>
    public class DynValue
    {
        /// <summary>
        /// Starting as a static zero makes UpdateValue return 0 before any ApplyConfiguration.
        /// </summary>
        private DynValueSettings settings = new DynValueSettings(0.0);
        /// <summary>
        /// Null while no channel is referenced; UpdateValue then yields the default value.
        /// </summary>
        private IChannelInfo info;

        /// <summary>
        /// Gives the channel actually referenced, not the configured one: empty for static or
        /// unresolved values.
        /// </summary>
        public string ChannelId => info?.Id ?? string.Empty;

        public double CurrentValue { get; private set; }

        /// <summary>Takes the settings; a channel that the parser does not know is treated as static.</summary>
        public void ApplyConfiguration(DynValueSettings newSettings, IDataProvider provider, IChannelIdParser parser = null)
        {
            // The old reference is released on the provider passed now, so each call must be given
            // the same provider that took it.
            Remove(provider);
            settings = newSettings ?? new DynValueSettings(0.0);
            // Set at once so a static value is usable without a call to UpdateValue.
            CurrentValue = settings.DefaultValue;
            if (settings.IsStatic() || provider == null)
                return;
            // An id of undefined type takes no reference and stays at its default value.
            if (parser != null && parser.GetChannelType(settings.ChannelId) == ChannelType.undefined)
                return;
            if (provider is IDataProvider2 p2)
            {
                p2.AddReferencesEx(new[] { settings.ChannelId }, out IChannelInfo2[] infos);
                // Only the first returned info is kept, or null if none came back; the same holds
                // on the IDataProvider path below.
                info = infos != null && infos.Length > 0 ? infos[0] : null;
            }
            else
            {
                IChannelInfo[] infos = provider.AddReferences(new[] { settings.ChannelId });
                info = infos != null && infos.Length > 0 ? infos[0] : null;
            }
        }

        public virtual void Remove(IDataProvider provider)
        {
            if (info != null && provider != null)
                provider.RemoveReferences(new[] { info.Id });
            // Cleared even without a provider, so the reference is forgotten without being
            // released.
            info = null;
        }

        /// <summary>Reads the channel at the advance time of its data provider; returns whether the value changed.</summary>
        public virtual bool UpdateValue(AdvanceInfo[] advanceInfos)
        {
            // ProviderId indexes advanceInfos; a missing channel or an index out of range reports
            // no change without reading.
            if (info == null || advanceInfos == null || info.ProviderId < 0 || info.ProviderId >= advanceInfos.Length)
                return false;
            return UpdateValue(advanceInfos[info.ProviderId].AdvanceTime);
        }

        public bool UpdateValue(long timeRef)
        {
            double old = CurrentValue;
            if (info == null || !info.Valid || info.Data == null)
                CurrentValue = settings.DefaultValue;
            else
            {
                double v = info.Data.GetFloat(timeRef);
                // A NaN sample falls back to the default: with default 5 and a gap in the data,
                // CurrentValue becomes 5.
                CurrentValue = double.IsNaN(v) ? settings.DefaultValue : v;
            }
            // Equals is used rather than ==, so a disabled value that stays NaN counts as
            // unchanged.
            return !old.Equals(CurrentValue);
        }
    }

    /// <summary>
    /// The host's data provider with delayed removal: references removed between
    /// BeginRemoveReferences and EndRemoveReferences are dropped only at the end, and not at all when
    /// they are added again in between, so channels kept across a reconfiguration stay subscribed.
    /// </summary>
    public class DelayProvider : IDataProvider2
    {
        private readonly IViewHost host;
        /// <summary>
        /// Counts the removals held back per id, since one id can be referenced several times.
        /// </summary>
        private readonly Dictionary<string, int> pending = new Dictionary<string, int>();
        /// <summary>
        /// Nesting depth of Begin/End pairs; removals are delayed while it is above zero.
        /// </summary>
        private int delayLevel;

        public DelayProvider(IViewHost host)
        {
            this.host = host;
        }

        /// <summary>
        /// Looked up on every access: the IDataProvider2 service of an IViewHost3 if there is one,
        /// otherwise the host's DataProvider.
        /// </summary>
        IDataProvider Provider => ((host as IViewHost3)?.GetService(typeof(IDataProvider2)) as IDataProvider) ?? host?.DataProvider;

        public void BeginRemoveReferences() => delayLevel++;

        public void EndRemoveReferences()
        {
            // An End without a Begin is ignored, and only the outermost End flushes: after Begin,
            // Begin, End, End the removals go out at the second End.
            if (delayLevel == 0 || --delayLevel > 0) return;
            var ids = new List<string>();
            // Each count becomes that many ids, so an id removed twice is released twice.
            foreach (KeyValuePair<string, int> kv in pending)
                for (int i = 0; i < kv.Value; i++) ids.Add(kv.Key);
            pending.Clear();
            if (ids.Count > 0) Provider?.RemoveReferences(ids.ToArray());
        }

        /// <summary>Takes back pending removals of these ids; returns the ids that must really be added.</summary>
        string[] Revive(string[] ids, bool[] revived)
        {
            var rest = new List<string>();
            for (int i = 0; i < ids.Length; i++)
            {
                // Each occurrence of an id takes back at most one pending removal.
                if (ids[i] != null && pending.TryGetValue(ids[i], out int n) && n > 0)
                {
                    if (n == 1) pending.Remove(ids[i]); else pending[ids[i]] = n - 1;
                    revived[i] = true;
                }
                rest.Add(ids[i]);
            }
            return rest.ToArray();
        }

        public IChannelInfo[] AddReferences(string[] ids)
        {
            IDataProvider p = Provider;
            // With no provider, an array of nulls of the same length keeps callers' indexes valid.
            if (p == null) return new IChannelInfo[ids.Length];
            var revived = new bool[ids.Length];
            // Order matters: an id removed once while delayed (pending 1) and added again leaves
            // pending, goes from one provider reference to two, and drops back to one, so End
            // releases nothing.
            Revive(ids, revived);
            IChannelInfo[] infos = p.AddReferences(ids);
            DropRevived(p, ids, revived);
            return infos;
        }

        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos)
        {
            // A provider without IDataProvider2 gives an array of nulls, one per id.
            if (!(Provider is IDataProvider2 p))
            {
                infos = new IChannelInfo2[ids.Length];
                return;
            }
            var revived = new bool[ids.Length];
            Revive(ids, revived);
            p.AddReferencesEx(ids, out infos);
            DropRevived(p, ids, revived);
        }

        /// <summary>A revived id is still referenced once from before; the extra reference just taken is let go.</summary>
        static void DropRevived(IDataProvider p, string[] ids, bool[] revived)
        {
            var extra = new List<string>();
            for (int i = 0; i < ids.Length; i++)
                if (revived[i]) extra.Add(ids[i]);
            // These removals go straight to the provider, past the delay.
            if (extra.Count > 0) p.RemoveReferences(extra.ToArray());
        }

        public void RemoveReferences(string id) => RemoveReferences(new[] { id });

        public void RemoveReferences(string[] ids)
        {
            if (ids == null) return;
            // Outside a Begin/End pair, removals are forwarded at once.
            if (delayLevel == 0)
            {
                Provider?.RemoveReferences(ids);
                return;
            }
            // Inside a pair each id is only counted; null ids are skipped.
            foreach (string id in ids)
                if (id != null)
                    pending[id] = pending.TryGetValue(id, out int n) ? n + 1 : 1;
        }

        /// <summary>
        /// Without a provider, no channel counts as digital.
        /// </summary>
        public bool IsDigital(string id) => Provider?.IsDigital(id) ?? false;
    }

    /// <summary>Grid editor of a DynValueSettings: a number or a channel chosen in the tree.</summary>
    public partial class RepositoryItemDynValueEdit : RepositoryItemChannelTreeEdit
    {
        /// <summary>
        /// Shared by all instances and built on first access.
        /// </summary>
        static ImageList imageList;

        /// <summary>Images of the value kinds: 0 static value, 1 signal.</summary>
        public static ImageList ImageList
        {
            get
            {
                if (imageList == null)
                {
                    imageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
                    // The order sets the indexes: 0 is the static value, 1 is the signal.
                    imageList.Images.Add(Properties.Resources.staticValueImage);
                    imageList.Images.Add(Properties.Resources.signal_trans);
                }
                return imageList;
            }
        }

        public RepositoryItemDynValueEdit()
        {
            TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            ParseEditValue += (s, e) =>
            {
                // Parsed with the current culture; text that is no number stays unhandled and goes
                // on to the channel tree item's parsing.
                if (e.Value is string text && double.TryParse(text, out double d))
                {
                    e.Value = new DynValueSettings(d);
                    e.Handled = true;
                }
            };
        }

        public IChannelIdParser IdParser { get => ChannelIdParser; set => ChannelIdParser = value; }

        /// <summary>
        /// DynValueEdit uses this number when its edit value is not a DynValueSettings.
        /// </summary>
        public double DefaultValue { get; set; }

        public bool UsePopupFormWidth { get; set; }

        public int PopupFormWidth
        {
            get => PopupFormSize.Width;
            // Only the width changes; the popup keeps its height.
            set => PopupFormSize = new Size(value, PopupFormSize.Height);
        }

        public override string GetDisplayText(DevExpress.Utils.FormatInfo format, object editValue)
        {
            if (editValue is DynValueSettings s)
                return s.IsStatic() ? (s is DynValueTextSettings t ? t.DefaultText : s.DefaultValue.ToString()) : base.GetDisplayText(format, s.ChannelId);
            return base.GetDisplayText(format, editValue);
        }

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            // The base copies its own settings first; these two properties are copied only from
            // another RepositoryItemDynValueEdit.
            if (item is RepositoryItemDynValueEdit o)
            {
                DefaultValue = o.DefaultValue;
                UsePopupFormWidth = o.UsePopupFormWidth;
            }
        }
    }

    /// <summary>Grid editor of a DynValueTextSettings: a text or a channel chosen in the tree.</summary>
    public class RepositoryItemDynValueTextEdit : RepositoryItemChannelTreeEdit
    {
        public RepositoryItemDynValueTextEdit()
        {
            TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
        }

        public IChannelIdParser IdParser { get => ChannelIdParser; set => ChannelIdParser = value; }

        public string DefaultValue { get; set; } = string.Empty;

        public override string GetDisplayText(DevExpress.Utils.FormatInfo format, object editValue)
        {
            if (editValue is DynValueTextSettings s)
                return s.IsStatic() ? s.DefaultText : base.GetDisplayText(format, s.ChannelId);
            // A null edit value shows DefaultValue as the text.
            return base.GetDisplayText(format, editValue ?? DefaultValue);
        }
    }
}
