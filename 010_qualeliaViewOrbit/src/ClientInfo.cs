using qualelia.Data;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Holds calculation information for a curve; derived classes decide validity, equality and
    /// what a change means.
    /// </summary>
    public abstract class ClientInfo
    {
        protected CalculationInformation info;

        /// <summary>
        /// indicates if this info contains valid information
        /// </summary>
        public abstract bool IsValid { get; }

        /// <summary>
        /// Returns if two client calculationinfos are the same
        /// </summary>
        public abstract bool EqualsNotOverride(ClientInfo other);

        /// <summary>
        /// done when the calc info of orbit or cycle calculation completes
        /// 
        /// returns if there are changes
        /// </summary>
        public abstract bool UpdateInfo(CalculationInformation info);

        /// <summary>
        /// resets the info to empty object
        /// </summary>
        public void ResetInfo()
        {
            // Passing null is the reset contract; each UpdateInfo must accept null and produce an
            // empty state.
            UpdateInfo(null);
        }

        /// <summary>
        /// clones the current object
        /// </summary>
        public abstract ClientInfo Clone();

        /// <summary>
        /// Module id of the source function
        /// </summary>
        public abstract int ModuleId { get; }

        /// <summary>
        /// Module name of the source function
        /// </summary>
        public abstract string ModuleName { get; }

        /// <summary>
        /// Profile type of the source function, NONE is cycle function, EU/OU is Orbit measurement
        /// </summary>
        public abstract ProfileBaseType ProfileType { get; }
    }
}
