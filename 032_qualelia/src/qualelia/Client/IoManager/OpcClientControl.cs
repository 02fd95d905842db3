namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The OPC client module page (OPCModuleControl on the working configuration, as the built window shows OPC modules); the
    /// presenters keep one for input and one for output modules (output).
    /// </summary>
    internal class OpcClientControl : OPCModuleControl
    {
        public OpcClientControl(bool output)
            : base(false)
        {
            Output = output;
        }

        public bool Output { get; }
    }
}
