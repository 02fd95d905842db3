/*
 * Wraps a MicroSigmaVariable for display, forwarding its name, description, address, data type and
 * digital flag read-only, while MapAsBool can also be written back.
 */
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.Hitachi
{
    class MicroSigmaVarVM
    {
        private MicroSigmaVariable microSigmaVar;

		public MicroSigmaVarVM(MicroSigmaVariable microSigmaVar)
        {
            this.microSigmaVar = microSigmaVar;
        }

        public string Name => ((CSymbolObject)microSigmaVar).Name;

        public string Description => microSigmaVar.Description;

        public string LocalAddressText => microSigmaVar.LocalAddressText;

        /// <summary>
        /// The setter writes straight into the wrapped variable; the view model keeps no value of
        /// its own.
        /// </summary>
        public bool MapAsBool { get => microSigmaVar.MapAsBool; set => microSigmaVar.MapAsBool = value; }

        public string DataTypeAsString => microSigmaVar.DataTypeAsString;

        public bool IsDigital => microSigmaVar.IsDigital;
    }
}
