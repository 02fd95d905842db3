using System.Collections.Generic;
using cytaRio.Shared;

namespace qualelia
{
    /// <summary>
    /// A user of Inspectra profiles in the configuration (Config) that a parameter set may change: before profiles are
    /// written back it lists the elements a parameter set changed (GetAffectedElements), afterwards those are applied
    /// again (RestoreAffectedElements). The profile editors hand it to the property grids as the input timebase.
    /// </summary>
    public abstract class ParameterSetElement : IInputTimebase
    {
        /// <summary>The configuration whose profiles and signals the element uses.</summary>
        public abstract iocagx Config { get; }

        /// <summary>The timebase of the signal the element analyzes (0: none).</summary>
        public virtual int GetInputSignalTimebase()
        {
            return 0;
        }

        /// <summary>The elements this parameter set changed; an element that is no parameter set changed none.</summary>
        public virtual List<ParameterSetElement> GetAffectedElements()
        {
            return new List<ParameterSetElement>();
        }

        /// <summary>The parameter set's values are applied again to the elements it changed (none: nothing to do).</summary>
        public virtual void RestoreAffectedElements(List<ParameterSetElement> affected)
        {
        }
    }
}
