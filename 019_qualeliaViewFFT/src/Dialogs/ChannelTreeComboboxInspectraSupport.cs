using cytaRio.Shared.Inspectra;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    /// <summary>
    /// Channel combo of the curve pages whose id may also be an Inspectra module: such an id shows
    /// the module's name instead of the plain id.
    /// </summary>
    public class ChannelTreeComboboxInspectraSupport : ChannelTreeCombobox
    {
        private readonly IInspectraInfoProvider inspectra;

        public ChannelTreeComboboxInspectraSupport(IViewHost host) : base(host)
        {
            inspectra = (host as IViewHost3)?.GetService(typeof(IInspectraInfoProvider)) as IInspectraInfoProvider;
        }

        protected override void UpdateDisplay(string id)
        {
            base.UpdateDisplay(id);
            if (string.IsNullOrEmpty(id) || inspectra == null)
                return;
            if (inspectra.GetInspectraInfo(id) is CalculationInformation info && !string.IsNullOrEmpty(info.ModuleName))
            {
                Value = info.ModuleName;
                Invalidate();
            }
        }
    }
}
