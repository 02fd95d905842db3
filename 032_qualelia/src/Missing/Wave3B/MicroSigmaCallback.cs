using System;

namespace qualelia.Client.IoManager.qualeliaManagedMicroSigmaUDP
{
    /// <summary>
    /// Carries the server's reports of a MicroSigma test, address book creation or reload back to the
    /// interface control; a MarshalByRefObject so the diagnose provider can call it across remoting.
    /// The control marshals to its UI thread and throws from Report to abort.
    /// </summary>
    public class MicroSigmaCallback : MarshalByRefObject, IQualeliaCallback
    {
        private readonly MicroSigmaUdpInterfaceControl owner;

        public MicroSigmaCallback(MicroSigmaUdpInterfaceControl owner)
        {
            this.owner = owner;
        }

        public void Report(qualeliaMessageType type, string msg, bool bOverwrite)
        {
            owner.Report(type, msg, bOverwrite);
        }

        public void Finished()
        {
            owner.Finished();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
