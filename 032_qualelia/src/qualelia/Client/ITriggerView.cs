using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// The editor of one trigger type on the trigger page: shows a trigger line (SetTriggerLine),
    /// writes its values back into that line (UpdateRTELine) and follows a new I/O configuration
    /// (UpdateIoConfig).
    /// </summary>
    interface ITriggerView
    {
        void SetTriggerLine(TriggerLines line);
        void UpdateRTELine();
        void UpdateIoConfig(CIoConfig config);
    }
}
