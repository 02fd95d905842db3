using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

namespace cytaRio
{
    /// <summary>
    /// The PTP master options of the time sync panel's master tab: the PTP master page
    /// (qualelia.TimeSyncControlPTPMaster) on the configuration's PTP settings (iocagx.iocax, which the
    /// PTPv2 slave page edits too). A save writes back only what was changed on this page, so it does
    /// not undo an edit made on the slave page.
    /// </summary>
    internal class ctrlTimeSyncOptions : qualelia.TimeSyncControlPTPMaster, ITimeSyncControl
    {
        private TimeSyncConfig loaded;

        public TimeSyncMode TimeSyncMode => Mode;

        public void OnSetConfig(CIoConfig config) => SetIoConfig(config);

        public void OnSetObject(iocagx cfgw)
        {
            loaded = Read(cfgw.iocax);
            LoadData(Read(cfgw.iocax));
        }

        public void OnSaveObject(iocagx cfgw)
        {
            if (loaded == null)
                return;
            TimeSyncConfig edited = Read(cfgw.iocax);
            SaveData(edited);
            PTPSettings now = edited.PTP, then = loaded.PTP;
            iocbhn settings = cfgw.iocax;
            if (now.Interface != then.Interface) settings.iocb = now.Interface;
            if (now.Domain != then.Domain) settings.iocc = now.Domain;
            if (now.UseAlternateMode != then.UseAlternateMode) settings.ioce = now.UseAlternateMode;
            if (now.Ap != then.Ap) settings.iocf = now.Ap;
            if (now.Ai != then.Ai) settings.iocg = now.Ai;
            loaded = Read(settings);
        }

        public void AddDiagRequests(List<DiagnoseRequest> diag_requests) => AddDiagnoseRequests(diag_requests);

        public void OnReceiveDiagnose(object[] diag_values) => UpdateDiagnostics(diag_values);

        private static TimeSyncConfig Read(iocbhn settings)
        {
            TimeSyncConfig config = new TimeSyncConfig();
            config.PTP.Interface = settings.iocb;
            config.PTP.Domain = settings.iocc;
            config.PTP.UseAlternateMode = settings.ioce;
            config.PTP.Ap = settings.iocf;
            config.PTP.Ai = settings.iocg;
            return config;
        }
    }
}
