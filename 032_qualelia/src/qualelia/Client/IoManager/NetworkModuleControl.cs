using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.BaseClientInterface;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Module control of a module on a network bus: the generic module pages plus the module's links
    /// (m_oModuleConfig.Links) with their settings, the poll requests (AddPollRequest) and their
    /// answers (UpdateDiag), and rebuilding the link modes when one changes (UpdateLinkModes).
    /// </summary>
    public class NetworkModuleControl : ModuleControl
    {
        /// <summary>The links of the shown module.</summary>
        public class ModuleLinks
        {
            public IoLinkSettings[] Links { get; internal set; } = new IoLinkSettings[0];
        }

        /// <summary>The shown module's links (none while no module is shown).</summary>
        protected ModuleLinks m_oModuleConfig
        {
            get
            {
                ModuleLinks config = new ModuleLinks();
                if (_module != null)
                    config.Links = System.Array.ConvertAll(_module.Links, l => new IoLinkSettings(l));
                return config;
            }
        }

        /// <summary>The id the poll requests were registered under; answers under another id are not this control's.</summary>
        protected int m_requestTypeDeviceInfo => iomdh;

        protected override void OnPropGridChanged(object s, PropertyValueChangedEventArgs e)
        {
            propGrid_PropertyValueChanged(s, e);
        }

        /// <summary>A property of the module changed (the grid itself was refreshed already).</summary>
        protected virtual void propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
        }

        protected override void AddDiagnoseRequests(IDiagnoseProvider diag, List<DiagnoseRequest> diagRequest, ref int shorten)
        {
            base.AddDiagnoseRequests(diag, diagRequest, ref shorten);
            AddPollRequest(diag, diagRequest, ref shorten);
        }

        /// <summary>Adds the requests polled while the module is shown.</summary>
        protected virtual void AddPollRequest(IDiagnoseProvider proxy, List<DiagnoseRequest> requests, ref int id)
        {
        }

        public override void DiagnoseResponse(string networkId, int diagId, object[] data)
        {
            base.DiagnoseResponse(networkId, diagId, data);
            UpdateDiag(networkId, diagId, data);
        }

        /// <summary>The answers to the poll requests arrived.</summary>
        public virtual void UpdateDiag(string device, int id, object[] values)
        {
        }

        /// <summary>The link modes changed: the pages and the grid show the module again.</summary>
        protected void UpdateLinkModes()
        {
            iong();
        }
    }
}
