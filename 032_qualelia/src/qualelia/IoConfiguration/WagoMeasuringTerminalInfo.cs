using System;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Settings of a WAGO power measurement terminal (750-49x) as the terminal page edits them:
    /// versions read from the terminal, current inputs (transformer ratios, shunt, Rogowski coil),
    /// voltage transformer, thresholds, no-load limits, averaging intervals and scalings. The
    /// settings are made for one full type number (base type and variant); ApplyTypeNumber moves
    /// them to another one.
    /// </summary>
    [Serializable]
    public class WagoMeasuringTerminalInfo
    {
        /// <summary>Full type number ("750-495/000-002") the settings are made for.</summary>
        public string TypeNumber { get; set; } = "";

        /// <summary>Versions read from the terminal; 0: not read.</summary>
        public int FirmwareVersion { get; set; }
        public int HardwareVersion { get; set; }

        public int CTRatioI1 { get; set; } = 1;
        public int CTRatioI2 { get; set; } = 1;
        public int CTRatioI3 { get; set; } = 1;
        public int CTRatioIN { get; set; } = 1;
        /// <summary>Shunt rating: voltage in mV and current in A.</summary>
        public int ShuntVoltage { get; set; } = 60;
        public int ShuntCurrent { get; set; } = 1;
        public PMMRogowskiType RogowskiType { get; set; } = PMMRogowskiType.NoRogowski;
        public double MutualInductance { get; set; }
        public double InternalResistance { get; set; }

        public double PrimaryVoltage { get; set; }
        public double SecondaryVoltage { get; set; }
        public PMMNetFrequency NetFrequency { get; set; }
        public PMMReferenceSignal ReferenceSignals { get; set; }
        public WagoMeasurementMethod HarmonicsPeriodicityMethod { get; set; }
        public bool DisableRotaryFieldDetection { get; set; }

        public bool UnderVoltageThresholdEnable { get; set; }
        public double UndervoltageThresholdU1 { get; set; }
        public double UndervoltageThresholdU2 { get; set; }
        public double UndervoltageThresholdU3 { get; set; }
        public bool OverVoltageThresholdEnable { get; set; }
        public double OvervoltageThresholdU1 { get; set; }
        public double OvervoltageThresholdU2 { get; set; }
        public double OvervoltageThresholdU3 { get; set; }
        public bool OverCurrentThresholdEnable { get; set; }
        public double OvercurrentThresholdI1 { get; set; }
        public double OvercurrentThresholdI2 { get; set; }
        public double OvercurrentThresholdI3 { get; set; }
        public double TamperDetectCurrent { get; set; }

        /// <summary>No-load limits: below them the power counts as zero.</summary>
        public bool ActivePowerLimiterEnabled { get; set; }
        public double ActivePowerLimiter { get; set; }
        public bool ApparentPowerLimiterEnabled { get; set; }
        public double ApparentPowerLimiter { get; set; }
        public bool ReactivePowerLimiterEnabled { get; set; }
        public double ReactivePowerLimiter { get; set; }

        /// <summary>Averaging intervals of the mean, peak and energy values.</summary>
        public int IntervalArithmeticMean { get; set; }
        public int IntervalPeak { get; set; }
        public int IntervalEnergy { get; set; }
        /// <summary>Reset interval of the min/max values (a multiple of 0.2).</summary>
        public bool MinMaxResetIntervalEnable { get; set; }
        public double MinMaxResetInterval { get; set; }
        public PMMEnergyScaling EnergyScaling { get; set; }
        public PMMPowerScaling PowerScaling { get; set; }

        /// <summary>
        /// Makes the settings those of the terminal type <paramref name="fullTypeNumber"/>. The
        /// current input settings (transformer ratios, shunt, Rogowski coil) belong to the type's
        /// variant, so a different full type number takes them back to their defaults. Returns
        /// whether a setting changed.
        /// </summary>
        public bool ApplyTypeNumber(string fullTypeNumber)
        {
            if (string.IsNullOrEmpty(fullTypeNumber) || fullTypeNumber == TypeNumber)
                return false;

            bool firstType = string.IsNullOrEmpty(TypeNumber);
            TypeNumber = fullTypeNumber;
            if (firstType)
                return false;

            WagoMeasuringTerminalInfo defaults = new WagoMeasuringTerminalInfo();
            bool changed = CTRatioI1 != defaults.CTRatioI1 || CTRatioI2 != defaults.CTRatioI2
                || CTRatioI3 != defaults.CTRatioI3 || CTRatioIN != defaults.CTRatioIN
                || ShuntVoltage != defaults.ShuntVoltage || ShuntCurrent != defaults.ShuntCurrent
                || RogowskiType != defaults.RogowskiType
                || MutualInductance != defaults.MutualInductance || InternalResistance != defaults.InternalResistance;
            CTRatioI1 = defaults.CTRatioI1;
            CTRatioI2 = defaults.CTRatioI2;
            CTRatioI3 = defaults.CTRatioI3;
            CTRatioIN = defaults.CTRatioIN;
            ShuntVoltage = defaults.ShuntVoltage;
            ShuntCurrent = defaults.ShuntCurrent;
            RogowskiType = defaults.RogowskiType;
            MutualInductance = defaults.MutualInductance;
            InternalResistance = defaults.InternalResistance;
            return changed;
        }
    }
}
