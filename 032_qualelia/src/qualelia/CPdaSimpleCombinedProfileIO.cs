using System.Collections.Generic;
using System.Linq;
using cytaRio.Shared;

namespace qualelia
{
    /// <summary>
    /// A spectrum (FPGA filled profile) module as a user of spectrum profiles: its configuration (Config) and the
    /// signal it analyzes with its filled profile (Signals, one). Two of them are the same when they stand for
    /// the same module.
    /// </summary>
    public class CPdaSimpleCombinedProfileIO : ParameterSetElement
    {
        public CPdaSimpleCombinedProfileIO(iocafq module)
        {
            Module = module;
            Signals = new List<CProtectedInputSignal> { new CProtectedInputSignal(module) };
        }

        public iocafq Module { get; }

        public override iocagx Config => Module.iocc;

        public List<CProtectedInputSignal> Signals { get; }

        /// <summary>The timebase of the analyzed signal in the configuration (0: not found).</summary>
        public override int GetInputSignalTimebase()
        {
            ISignal signal = Config?.GetSignalWithSignalId(Module.Signal);
            return signal == null ? 0 : signal.Timebase;
        }

        /// <summary>The module takes its signals' filled profiles (the profile's name it keeps in the configuration).</summary>
        public void SaveLib()
        {
            foreach (CProtectedInputSignal signal in Signals)
                signal.FilledProfile.Store();
        }

        public override bool Equals(object obj)
        {
            return obj is CPdaSimpleCombinedProfileIO other && other.Module == Module;
        }

        public override int GetHashCode()
        {
            return Module.GetHashCode();
        }
    }
}
