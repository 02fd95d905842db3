using System;
using System.Collections.Generic;

namespace cytaRio.Shared.PQU
{
    /// <summary>
    /// Holds one or more signal numbers for a value; -1 in the first slot means no number has been
    /// assigned yet.
    /// </summary>
    [Serializable]
    public class SignalNrs
    {
        /// <summary>
        /// Shared default instance; it is mutable, so AddNr on it changes it for every user.
        /// </summary>
        public static SignalNrs Instance = new SignalNrs();

        public SignalNrs()
        {
            // The array is never empty, so FirstSignalNr can always read index 0.
            nrs = new int[1];
            nrs[0] = -1;
        }

        private int[] nrs;

        public int[] Nrs
        {
            get { return nrs; }
        }

        public int FirstSignalNr
        {
            get
            {
                return nrs[0];
            }
        }

        /// <summary>
        /// Negative numbers are ignored, so -1 can never be added on purpose and the empty marker
        /// stays intact.
        /// </summary>
        public void AddNr(int nr)
        {
            if (nr < 0)
            {
                return;
            }

            // The first number replaces the -1 placeholder; later numbers grow the array by one,
            // e.g. adding 7 then 9 gives [7, 9].
            if (FirstSignalNr < 0)
            {
                nrs[0] = nr;
            }
            else
            {
                // Copies into a new array on every add, so a previously returned Nrs array is not
                // changed by later adds.
                int[] newNrs = new int[Nrs.Length + 1];
                for (int i = 0; i < Nrs.Length; i++)
                {
                    newNrs[i] = Nrs[i];
                }
                newNrs[Nrs.Length] = nr;
                this.nrs = newNrs;
            }
        }

        /// <summary>
        /// Any non-negative entry counts; in practice only the first slot can be negative, since
        /// AddNr rejects negatives.
        /// </summary>
        public bool IsAvailable()
        {
            for (int i = 0; i < Nrs.Length; i++)
            {
                if (nrs[i] >= 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// PQUFunctionHarmonicInfo stores the harmonic signals of a calculation module
    /// </summary>
    [Serializable]
    public class PQUFunctionHarmonicInfo : PQUFunctionInfo
    {
        #region variables

        /// <summary>
        /// _isRelative of the calc info
        /// </summary>
        public bool IsRelative;

        /// <summary>
        /// _input
        /// </summary>
        public PQUInput Input;

        /// <summary>
        /// PQUAggregationIntervalType
        /// </summary>
        public PQUAggregationIntervalType AggregationIntervalType;

        /// <summary>
        /// _HarmonicSignalNrs
        /// </summary>
        private SignalNrs[] HarmonicSignalNrs = new SignalNrs[NrValues];

        /// <summary>
        /// _harmonicPhaseNrs
        /// </summary>
        private SignalNrs[] HarmonicPhaseSignalNrs = new SignalNrs[NrValues];

        /// <summary>
        /// _interharmonicNrs
        /// </summary>
        private SignalNrs[] InterharmonicSignalNrs = new SignalNrs[NrValues];

        /// <summary>
        /// Total Harmonic Distortion (THD) implies the indication of the total value of the harmonic contents (except the fundamental)
        /// </summary>
        private SignalNrs thd;

        /// <summary>
        /// _harmonicLimits
        /// </summary>
        private double[] harmonicLimits;

        /// <summary>
        /// _interharmonicLimits
        /// </summary>
        private double[] interharmonicLimits;

        /// <summary>
        /// _thdLimit
        /// </summary>
        private double thdLimit;

        #endregion

        #region Harmonic methods
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PQUFunctionHarmonicInfo"/> class.
        /// </summary>
        /// <param name="calcInfo">The calc info.</param>
        /// <param name="input">The input.</param>
        public PQUFunctionHarmonicInfo(PQUCalcInfo calcInfo, PQUInput input)
            : base(calcInfo)
        {
            // Every slot gets its own SignalNrs, so adding a number to one harmonic order never
            // affects another.
            this.Input = input;
            for (int i = 0; i < NrValues; i++)
            {
                this.HarmonicSignalNrs[i] = new SignalNrs();
            }
            for (int i = 0; i < NrValues; i++)
            {
                this.HarmonicPhaseSignalNrs[i] = new SignalNrs();
            }
            for (int i = 0; i < NrValues; i++)
            {
                this.InterharmonicSignalNrs[i] = new SignalNrs();
            }
            this.thd = new SignalNrs();
            // Limits start unset: the getters return -1 for orders and NaN for THD until limits
            // are supplied.
            this.harmonicLimits = null;
            this.interharmonicLimits = null;
            this.thdLimit = double.NaN;
        }

        /// <summary>
        /// Updates regulation limits.
        /// </summary>
        /// <param name="harmonicLimits">The NR of harmonic limits.</param>
        /// <param name="interharmonicLimits">The NR of interharmonic limits.</param>
        public void UpdateLimits(double[] harmonicLimits, double[] interharmonicLimits)
        {
            // Arrays are stored by reference; changes the caller makes to them later are seen
            // here.
            this.harmonicLimits = harmonicLimits;
            this.interharmonicLimits = interharmonicLimits;
        }
        
        /// <summary>
        /// Determines whether this instance is available.
        /// </summary>
        /// <param name="bInterHarmonic">if set to <c>true</c> [b inter harmonic].</param>
        /// <param name="bPhase">if set to <c>true</c> [b phase].</param>
        /// <param name="harmonic">The harmonic.</param>
        /// <returns>
        /// 	<c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAvailable(bool bInterHarmonic, bool bPhase, int harmonic)
        {
            // Orders run 0 to NrValues - 1; anything outside reads as not available.
            if (harmonic < 0 || harmonic >= NrValues)
            {
                return false;
            }
            if (!bInterHarmonic && !bPhase)
            {
                return HarmonicSignalNrs[harmonic].IsAvailable();
            }
            if (!bInterHarmonic && bPhase)
            {
                return HarmonicPhaseSignalNrs[harmonic].IsAvailable();
            }
            if (bInterHarmonic && !bPhase)
            {
                return InterharmonicSignalNrs[harmonic].IsAvailable();
            }
            // Interharmonic phase values are never stored, so that combination is always
            // unavailable.
            return false;
        }

        /// <summary>
        /// Determines whether is tot the harmonic distortion available.
        /// </summary>
        /// <returns></returns>
        public bool IsTHDAvailable()
        {
            return thd.IsAvailable();
        }

        /// <summary>
        /// Gets the tot the harmonic distortion NR.
        /// </summary>
        /// <returns></returns>
        public int GetTHDNr()
        {
            // Returns -1 when no THD signal has been set.
            return thd.FirstSignalNr;
        }

        /// <summary>
        /// Gets the signal NR.
        /// </summary>
        /// <param name="bInterHarmonic">if set to <c>true</c> [b inter harmonic].</param>
        /// <param name="bPhase">if set to <c>true</c> [b phase].</param>
        /// <param name="harmonic">The harmonic.</param>
        /// <returns></returns>
        public int GetSignalNr(bool bInterHarmonic, bool bPhase, int harmonic)
        {
            // Only the first number per order is returned; use GetSignalNrs for all of them. -1
            // means out of range, interharmonic phase, or unset.
            if (harmonic < 0 || harmonic >= NrValues)
            {
                return -1;
            }
            if (bInterHarmonic)
            {
                if (!bPhase)
                {
                    return InterharmonicSignalNrs[harmonic].FirstSignalNr;
                }
            }
            else
            {
                if (!bPhase)
                {
                    return HarmonicSignalNrs[harmonic].FirstSignalNr;
                }
                if (bPhase)
                {
                    return HarmonicPhaseSignalNrs[harmonic].FirstSignalNr;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets the signal NR.
        /// </summary>
        /// <param name="bInterHarmonic">if set to <c>true</c> [b inter harmonic].</param>
        /// <param name="bPhase">if set to <c>true</c> [b phase].</param>
        /// <param name="harmonic">The harmonic.</param>
        /// <returns></returns>
        public List<int> GetSignalNrs(bool bInterHarmonic, bool bPhase, int harmonic)
        {
            // Unlike GetSignalNr, an unset order returns a list holding -1, since the placeholder
            // is copied as is.
            List<int> result = new List<int>();
            if (harmonic < 0 || harmonic >= NrValues)
            {
                return result;
            }
            if (bInterHarmonic)
            {
                if (!bPhase)
                {
                    foreach (int nr in InterharmonicSignalNrs[harmonic].Nrs)
                    {
                        result.Add(nr);
                    }
                }
                else
                {
                    // Interharmonic phase has no storage, so an empty list is returned.
                    return result;
                }
            }
            else
            {
                if (!bPhase)
                {
                    foreach (int nr in HarmonicSignalNrs[harmonic].Nrs)
                    {
                        result.Add(nr);
                    }
                }
                if (bPhase)
                {
                    foreach (int nr in HarmonicPhaseSignalNrs[harmonic].Nrs)
                    {
                        result.Add(nr);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the tot the harmonic distortion ID for VI-Signal.
        /// </summary>
        /// <returns>
        /// Return the Id of the total harmonic distortion.
        /// </returns>
        public string GetTHDId()
        {
            // No unset check here: without a THD signal the id contains -1, unlike GetId which
            // returns an empty string.
            int nr = GetTHDNr();
            int moduleNr = this.CalcInfo.ModuleNr;
            // Ids use the form "[module:signal]", e.g. module 12 and signal 5 give "[12:5]".
            return "[" + moduleNr + ":" + nr + "]";
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <param name="bInterHarmonic">if set to <c>true</c> [b inter harmonic].</param>
        /// <param name="bPhase">if set to <c>true</c> [b phase].</param>
        /// <param name="harmonic">The harmonic.</param>
        /// <returns></returns>
        public string GetId(bool bInterHarmonic, bool bPhase, int harmonic)
        {
            // An unset or out-of-range signal yields an empty string instead of an id.
            int nr = GetSignalNr(bInterHarmonic, bPhase, harmonic);
            if (nr < 0)
            {
                return string.Empty;
            }
            int moduleNr = this.CalcInfo.ModuleNr;
            return "[" + moduleNr + ":" + nr + "]";
        }

        /// <summary>
        /// Gets the ids.
        /// </summary>
        /// <param name="bInterHarmonic">if set to <c>true</c> [b inter harmonic].</param>
        /// <param name="bPhase">if set to <c>true</c> [b phase].</param>
        /// <param name="harmonic">The harmonic.</param>
        /// <returns></returns>
        public List<string> GetIds(bool bInterHarmonic, bool bPhase, int harmonic)
        {
            List<string> ids = new List<string>();
            List<int> nrs = GetSignalNrs(bInterHarmonic, bPhase, harmonic);
            if (nrs.Count == 0)
            {
                return ids;
            }
            // Each stored number becomes its own id; an unset order still gives one id holding -1.
            int moduleNr = this.CalcInfo.ModuleNr;
            for (int i = 0; i < nrs.Count; i++)
            {
                ids.Add("[" + moduleNr + ":" + nrs[i] + "]");
            }
            return ids;
        }
        
        /// <summary>
        /// Gets the total harmonic distortion limit.
        /// </summary>
        /// <returns></returns>
        public double GetTHDLimit()
        {
            return this.thdLimit;
        }

        /// <summary>
        /// Sets the total harmonic distortion limit.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetTHDLimit(double value)
        {
            this.thdLimit = value;
        }

        /// <summary>
        /// Gets the harmonic limit.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <returns></returns>
        public double GetHarmonicLimit(int order)
        {
            // -1 means no limit is known, either because no limits were set or the order is beyond
            // the given array.
            if (harmonicLimits == null)
            {
                return -1;
            }
            if (order >= 0 && order < harmonicLimits.Length)
            {
                return harmonicLimits[order];
            }
            return -1;
        }

        /// <summary>
        /// Gets the harmonic limits.
        /// </summary>
        /// <returns></returns>
        public double[] GetHarmonicLimits()
        {
            return this.harmonicLimits;
        }

        /// <summary>
        /// Gets the interharmonic limit
        /// </summary>
        /// <param name="order">The order.</param>
        /// <returns></returns>
        public double GetInterharmonicLimit(int order)
        {
            if (interharmonicLimits == null)
            {
                return -1;
            }
            if (order >= 0 && order < interharmonicLimits.Length)
            {
                return interharmonicLimits[order];
            }
            return -1;
        }

        /// <summary>
        /// Gets the interharmonic limits.
        /// </summary>
        /// <returns></returns>
        public  double[] GetInterharmonicLimits()
        {
            return this.interharmonicLimits;
        }

        /// <summary>
        /// Sets the harmonic.
        /// </summary>
        /// <param name="harmonic">The harmonic.</param>
        /// <param name="bPhase">if set to <c>true</c> [b phase].</param>
        /// <param name="signalNr">The signal NR.</param>
        public void SetHarmonic(int harmonic, bool bPhase, int signalNr)
        {
            // Orders outside 0 to NrValues - 1 are silently dropped, as are negative signal
            // numbers inside AddNr.
            if (harmonic < 0 || harmonic >= NrValues)
            {
                return;
            }
            // Repeated calls for the same order add more numbers instead of replacing the first.
            if (!bPhase)
            {
                HarmonicSignalNrs[harmonic].AddNr(signalNr);
            }
            else
            {
                HarmonicPhaseSignalNrs[harmonic].AddNr(signalNr);
            }
        }

        /// <summary>
        /// Sets the interharmonic.
        /// </summary>
        /// <param name="interharmonic">The interharmonic.</param>
        /// <param name="signalNr">The signal NR.</param>
        public void SetInterharmonic(int interharmonic, int signalNr)
        {
            if (interharmonic < 0 || interharmonic >= NrValues)
            {
                return;
            }
            InterharmonicSignalNrs[interharmonic].AddNr(signalNr);
        }

        /// <summary>
        /// Determines whether Harmonics is supported by this PQU module info.
        /// </summary>
        /// <param name="bInterHarmonic">if set to <c>true</c> [b inter harmonic].</param>
        /// <param name="bPhase">if set to <c>true</c> [b phase].</param>
        /// <returns>
        /// 	<c>true</c> if this PQU module info supports harmonics; otherwise, <c>false</c>.
        /// </returns>
        public bool HarmonicsSupported(bool bInterHarmonic, bool bPhase)
        {
            // Interharmonic phase is never stored, so it is reported as unsupported without a
            // search.
            SignalNrs[] harmonicNrsArray = null;
            if (bInterHarmonic)
            {
                if (!bPhase)
                {
                    harmonicNrsArray = InterharmonicSignalNrs;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (!bPhase)
                {
                    harmonicNrsArray = HarmonicSignalNrs;
                }
                else
                {
                    harmonicNrsArray = HarmonicPhaseSignalNrs;
                }
            }
            // Supported as soon as any single order has a signal number.
            for (int i = 0; i < NrValues; i++)
            {
                if (harmonicNrsArray[i].IsAvailable())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the is TOT
        /// </summary>
        /// <param name="signalNr">The signal NR.</param>
        public void SetTHD(int signalNr)
        {
            // Adds rather than replaces, so GetTHDNr keeps returning the first number set.
            this.thd.AddNr(signalNr);
        }
        #endregion

        /// <summary>
        /// _NrValues
        /// </summary>
        public static int NrValues = 51;
    }

    /// <summary>
    /// Signal numbers for one phasor; -1 marks a value that is not mapped.
    /// </summary>
    [Serializable]
    public class PhasorSignalNrs
    {
        private int AmplitudeSignalNr;

        private int PhaseSignalNr;

        private int FreqSignalNr;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhasorSignalNrs"/> class.
        /// </summary>
        public PhasorSignalNrs()
        {
            this.AmplitudeSignalNr = -1;
            this.PhaseSignalNr = -1;
            this.FreqSignalNr = -1;
        }

        /// <summary>
        /// Gets the signal NR.
        /// </summary>
        /// <param name="phasorValue">The phasor value.</param>
        /// <returns></returns>
        public int GetSignalNr(PhasorValue phasorValue)
        {
            // Unknown phasor values read as -1, the same as an unmapped one.
            switch (phasorValue)
            {
                case PhasorValue.Amplitude:
                    return AmplitudeSignalNr;
                case PhasorValue.Phase:
                    return PhaseSignalNr;
                case PhasorValue.Frequency:
                    return FreqSignalNr;
            }
            return -1;
        }

        /// <summary>
        /// Sets the signal NR.
        /// </summary>
        /// <param name="phasorValue">The phasor value.</param>
        /// <param name="signalNr">The signal NR.</param>
        public void SetSignalNr(PhasorValue phasorValue, int signalNr)
        {
            // Unknown phasor values are ignored, and unlike SignalNrs a later call overwrites an
            // earlier number, negative ones included.
            switch (phasorValue)
            {
                case PhasorValue.Amplitude:
                    AmplitudeSignalNr = signalNr;
                    break;
                case PhasorValue.Phase:
                    PhaseSignalNr = signalNr;
                    break;
                case PhasorValue.Frequency:
                    FreqSignalNr = signalNr;
                    break;
            }
        }
    }

    /// <summary>
    /// Phasor signal numbers per input slot for voltages and currents of one calculation module.
    /// </summary>
    [Serializable]
    public class PQUFunctionPhasorInfo : PQUFunctionInfo
    {
        /// <summary>
        /// PQUAggregationIntervalType
        /// </summary>
        public PQUAggregationIntervalType AggregationIntervalType;

        /// <summary>
        /// Four slots: phases 1 to 3 at 0 to 2 and neutral at 3, matching GetInputNr.
        /// </summary>
        private static int NrValues = 4;

        private PhasorSignalNrs[] VoltageNrs = new PhasorSignalNrs[NrValues];

        private PhasorSignalNrs[] CurrentNrs = new PhasorSignalNrs[NrValues];

        public PQUFunctionPhasorInfo(PQUCalcInfo calcInfo): base(calcInfo)
        {
            for (int i = 0; i < NrValues; i++)
            {
                this.VoltageNrs[i] = new PhasorSignalNrs();
                this.CurrentNrs[i] = new PhasorSignalNrs();
            }
        }

        /// <summary>
        /// Available means a non-negative number is mapped; out-of-range slots are unavailable.
        /// </summary>
        public bool IsAvailable(PhasorValue phasorValue, bool bVoltage, int nr)
        {
            return (GetSignalNr(phasorValue, bVoltage, nr) >= 0);
        }

        public int GetSignalNr(PhasorValue phasorValue, bool bVoltage, int nr)
        {
            // The non-short-circuit | evaluates both range checks, which gives the same result
            // here.
            if (nr < 0 | nr >= NrValues)
            {
                return -1;
            }
            
            int res; 
            if (bVoltage)
            {
                res = VoltageNrs[nr].GetSignalNr(phasorValue);
            }
            else
            {
                res = CurrentNrs[nr].GetSignalNr(phasorValue);
            }

            return res;
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <param name="phasorValue">The phasor value.</param>
        /// <param name="bVoltage">if set to <c>true</c> [b voltage].</param>
        /// <param name="nr">The Nr.</param>
        /// <returns></returns>
        public string GetId(PhasorValue phasorValue, bool bVoltage, int nr)
        {
            int signalNr = GetSignalNr(phasorValue, bVoltage, nr);
            if (signalNr < 0)
            {
                return string.Empty;
            }
            int moduleNr = this.CalcInfo.ModuleNr;
            return "[" + moduleNr + ":" + signalNr + "]";
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <param name="phasorValue">The phasor value.</param>
        /// <param name="pquInput">The PQU input.</param>
        /// <returns></returns>
        public string GetId(PhasorValue phasorValue, PQUInput pquInput)
        {
            // Any non-current input counts as voltage here, so an unknown input resolves to slot
            // -1 and an empty id.
            return this.GetId(phasorValue, IsVoltage(pquInput), GetInputNr(pquInput));
        }

        /// <summary>
        /// Sets the signal NR of a phasor value of an input.
        /// </summary>
        /// <param name="pquInput"></param>
        /// <param name="phasorValue"></param>
        /// <param name="signalNr"></param>
        public void SetInput(PQUInput pquInput, PhasorValue phasorValue, int signalNr)
        {
            // Inputs that GetInputNr does not know map to -1 and are ignored.
            int nr = GetInputNr(pquInput);
            if (nr < 0 || nr >= NrValues)
            {
                return;
            }
            // Currents go to the current slots; every other input, including line voltages, goes
            // to the voltage slots.
            if (IsCurrent(pquInput))
            {
                this.CurrentNrs[nr].SetSignalNr(phasorValue, signalNr);
            }
            else
            {
                this.VoltageNrs[nr].SetSignalNr(phasorValue, signalNr);
            }
        }

        /// <summary>
        /// Determines whether the input is a current.
        /// </summary>
        /// <param name="pquInput">The input.</param>
        /// <returns>
        /// 	<c>true</c> if the specified input is current; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCurrent(PQUInput pquInput)
        {
            return (pquInput == PQUInput.PhaseCurrent1 ||
                pquInput == PQUInput.PhaseCurrent2 ||
                pquInput == PQUInput.PhaseCurrent3 ||
                pquInput == PQUInput.PhaseCurrentN);
        }

        /// <summary>
        /// Determines whether the specified input is voltage.
        /// </summary>
        /// <param name="pquInput">The input.</param>
        /// <returns>
        /// 	<c>true</c> if the specified input is voltage; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsVoltage(PQUInput pquInput)
        {
            // Anything that is not a current counts as voltage, including inputs that
            // PQUInputs.IsVoltage would reject.
            return !IsCurrent(pquInput);
        }

        /// <summary>
        /// Gets the input NR.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns>-1 if input is unknown</returns>
        public static int GetInputNr(PQUInput input)
        {
            // Line voltage 12 shares slot 0 with phase voltage 1, and so on, so setting both
            // overwrites the same slot.
            switch(input)
            {
                case PQUInput.PhaseCurrent1:
                case PQUInput.LineVoltage12:
                case PQUInput.PhaseVoltage1:
                    return 0;
                case PQUInput.PhaseCurrent2:
                case PQUInput.LineVoltage23:
                case PQUInput.PhaseVoltage2:
                    return 1;
                case PQUInput.PhaseCurrent3:
                case PQUInput.LineVoltage31:
                case PQUInput.PhaseVoltage3:
                    return 2;
                case PQUInput.PhaseCurrentN:
                case PQUInput.PhaseVoltageN:
                    return 3;
            }
            return -1;
        }

        /// <summary>
        /// Determines whether Phasor is supported by this PQU module info.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this PQU module info supports phasor; otherwise, <c>false</c>.
        /// </returns>
        public bool PhasorSupported()
        {
            bool a = PhasorVoltagesSupported();
            bool b = PhasorCurrentsSupported();
            return a || b;
            
        }

        /// <summary>
        /// Determines whether current Phasors is supported by this PQU module info.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if current phasors this PQU module info supports; otherwise, <c>false</c>.
        /// </returns>
        public bool PhasorCurrentsSupported()
        {
            return IsSupportedHelp(false);
        }

        /// <summary>
        /// Determines whether voltage phasors is supported by this PQU module info.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this PQU module info supports; otherwise, <c>false</c>.
        /// </returns>
        public bool PhasorVoltagesSupported()
        {
            return IsSupportedHelp(true);
        }

        /// <summary>
        /// Determines whether is supported help.
        /// </summary>
        /// <param name="bVoltage">if set to <c>true</c> [b voltage].</param>
        /// <returns></returns>
        private bool IsSupportedHelp(bool bVoltage)
        {
            // Support depends on grid type, so a module without a grid parent reports no support.
            PQUGridInfo gridInfo = this.CalcInfo.GridInfo;
            if (gridInfo == null)
            {
                return false;
            }

            // A single-phase grid needs amplitude and phase in slots 0 and 1; frequency is never
            // required.
            if (gridInfo.GridType == PQUGridType.SinglePhase)
            {
                return IsAvailable(PhasorValue.Amplitude, bVoltage, 0) &&
                    IsAvailable(PhasorValue.Amplitude, bVoltage, 1) &&
                    IsAvailable(PhasorValue.Phase, bVoltage, 0) &&
                    IsAvailable(PhasorValue.Phase, bVoltage, 1);
            }

            // Other grid types need amplitude and phase for all three phases; the neutral slot 3
            // is not checked.
            return IsAvailable(PhasorValue.Amplitude, bVoltage, 0) &&
                IsAvailable(PhasorValue.Amplitude, bVoltage, 1) &&
                IsAvailable(PhasorValue.Amplitude, bVoltage, 2) &&
                IsAvailable(PhasorValue.Phase, bVoltage, 0) &&
                IsAvailable(PhasorValue.Phase, bVoltage, 1) &&
                IsAvailable(PhasorValue.Phase, bVoltage, 2);
        }
    }

    /// <summary>
    /// Signal numbers for the five power values; -1 marks one that is not mapped.
    /// </summary>
    [Serializable]
    public class PowerSignalNrs
    {
        private int ActivePowerSignalNr;

        private int ReactivePowerSignedSignalNr;

        private int ReactivePowerUnsignedSignalNr;

        private int ApparentPowerSignalNr;

        private int PowerFactorSignalNr;

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerSignalNrs"/> class.
        /// </summary>
        public PowerSignalNrs()
        {
            this.ActivePowerSignalNr = -1;
            this.ReactivePowerSignedSignalNr = -1;
            this.ReactivePowerUnsignedSignalNr = -1;
            this.ApparentPowerSignalNr = -1;
            this.PowerFactorSignalNr = -1;
        }

        /// <summary>
        /// Gets the signal NR.
        /// </summary>
        /// <param name="powerValue">The power value.</param>
        /// <returns></returns>
        public int GetSignalNr(PowerValue powerValue)
        {
            switch (powerValue)
            {
                case PowerValue.ActivePower:
                    return ActivePowerSignalNr;
                case PowerValue.ReactivePowerSigned:
                    return ReactivePowerSignedSignalNr;
                case PowerValue.ReactivePowerUnsigned:
                    return ReactivePowerUnsignedSignalNr;
                case PowerValue.ApparentPower:
                    return ApparentPowerSignalNr;
                case PowerValue.PowerFactor:
                    return PowerFactorSignalNr;
            }
            return -1;
        }

        /// <summary>
        /// Sets the signal NR.
        /// </summary>
        /// <param name="powerValue">The power value.</param>
        /// <param name="signalNr">The signal NR.</param>
        public void SetSignalNr(PowerValue powerValue, int signalNr)
        {
            // Unknown power values are ignored; a later call overwrites the earlier number.
            switch (powerValue)
            {
                case PowerValue.ActivePower:
                    ActivePowerSignalNr = signalNr;
                    break;
                case PowerValue.ReactivePowerSigned:
                    ReactivePowerSignedSignalNr = signalNr;
                    break;
                case PowerValue.ReactivePowerUnsigned:
                    ReactivePowerUnsignedSignalNr = signalNr;
                    break;
                case PowerValue.ApparentPower:
                    ApparentPowerSignalNr = signalNr;
                    break;
                case PowerValue.PowerFactor:
                    PowerFactorSignalNr = signalNr;
                    break;
            }
        }
    }
}
