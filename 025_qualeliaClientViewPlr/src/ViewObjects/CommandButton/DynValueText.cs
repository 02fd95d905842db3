using System.Globalization;
using cytaRio.Shared.Gui.Data;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton
{
    /// <summary>
    /// The running value of a DynValueTextSettings: a static text, or the value of a channel read
    /// as text (text channels) or as number. The channel reference itself is the base DynValue's.
    /// </summary>
    internal class DynValueText : DynValue
    {
        private DynValueTextSettings settings = new DynValueTextSettings();
        private ITextChannelInfo textInfo;
        private IChannelInfo textRef;

        public string CurrentText { get; private set; } = string.Empty;

        /// <summary>
        /// Takes the settings and references the channel. Without advance infos the channel is read
        /// once at the end of its available data.
        /// </summary>
        public void ApplyConfiguration(DynValueTextSettings newSettings, IDataProvider provider, AdvanceInfo[] advanceInfos = null)
        {
            Remove(provider);
            settings = newSettings ?? new DynValueTextSettings();
            base.ApplyConfiguration(settings, provider);
            CurrentText = settings.DefaultText;
            if (settings.IsStatic() || provider == null)
                return;
            if (PdaId.IsTextId(settings.ChannelId))
            {
                // A text channel is read through its text data, which the base value does not keep.
                IChannelInfo[] infos = provider.AddReferences(new[] { settings.ChannelId });
                textRef = infos != null && infos.Length > 0 ? infos[0] : null;
                textInfo = textRef as ITextChannelInfo;
            }
            if (advanceInfos != null)
                UpdateValue(advanceInfos);
            else
            {
                IChannelData data = textRef?.Data;
                ITextChannelData text = textInfo?.GetTextData();
                if (text != null && data != null)
                    CurrentText = text.GetValue(data.AvailableTimeRange.End) ?? settings.DefaultText;
                else
                {
                    UpdateValue(long.MaxValue);
                    CurrentText = CurrentValue.ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        public new void Remove(IDataProvider provider)
        {
            if (textRef != null && provider != null)
                provider.RemoveReferences(new[] { textRef.Id });
            textRef = null;
            textInfo = null;
            base.Remove(provider);
        }

        /// <summary>Reads the channel at the advance time of its data provider; returns whether the text changed.</summary>
        public new bool UpdateValue(AdvanceInfo[] advanceInfos)
        {
            string old = CurrentText;
            base.UpdateValue(advanceInfos);
            if (settings.IsStatic())
                CurrentText = settings.DefaultText;
            else if (textInfo != null)
            {
                ITextChannelData text = textInfo.GetTextData();
                int pid = textRef.ProviderId;
                if (text != null && advanceInfos != null && pid >= 0 && pid < advanceInfos.Length)
                    CurrentText = text.GetValue(advanceInfos[pid].AdvanceTime) ?? settings.DefaultText;
            }
            else
                CurrentText = CurrentValue.ToString(CultureInfo.CurrentCulture);
            return old != CurrentText;
        }
    }
}
