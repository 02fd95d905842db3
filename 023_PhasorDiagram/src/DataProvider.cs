/*
 * Keeps the descriptor objects for one selected PQU or WAGO source and uses them to find channel
 * ids for phasor, power and symmetry values. PQUClientInfo accepts a device, grid or calc
 * descriptor and follows the links between them, so that all four references are either filled or
 * the set is invalid. Its lookups then search the grid's function lists. WagoClientInfo holds a
 * single terminal and forwards power lookups to that terminal's function info. The PQU lookups
 * return an empty string when the info is incomplete or nothing matches.
 */
using cytaRio.Shared.PQU;
using cytaRio.Shared.Wago;

namespace PhasorDiagram
{
    public class PQUClientInfo
    {
        public PQUInfo IdInfo;
        public PQUDeviceInfo DeviceInfo;
        public PQUGridInfo GridInfo;
        public PQUCalcInfo CalcInfo;


        /// <summary>
        /// All four links are required; every lookup below returns an empty string while any of
        /// them is missing.
        /// </summary>
        public bool IsValid => IdInfo != null && DeviceInfo != null && GridInfo != null && CalcInfo != null;

        /// <summary>
        /// IdInfo always takes the argument, and the other three are derived from its runtime type.
        /// A device takes its first phasor function's calc and that calc's grid. A grid takes its
        /// device and that device's first phasor calc. A calc takes its grid and the grid's device.
        /// A device without phasor functions leaves calc and grid null, so the result is false.
        /// </summary>
        public bool UpdateInfo(PQUInfo info)
        {
            IdInfo = info;
            if (info is PQUDeviceInfo)
            {
                DeviceInfo = info as PQUDeviceInfo;
                var phasorInfos = DeviceInfo.GetPhasorInfos();
                if (phasorInfos.Count > 0)
                {
                    CalcInfo = phasorInfos[0].CalcInfo;
                    GridInfo = CalcInfo.GridInfo;
                }
                else
                {
                    CalcInfo = null;
                    GridInfo = null;
                }
            }
            else if (info is PQUGridInfo)
            {
                GridInfo = info as PQUGridInfo;
                DeviceInfo = GridInfo.DeviceInfo;
                var phasorInfos = DeviceInfo.GetPhasorInfos();
                if (phasorInfos.Count > 0)
                {
                    CalcInfo = phasorInfos[0].CalcInfo;
                }
                else
                {
                    CalcInfo = null;
                }
            }
            else if (info is PQUCalcInfo)
            {
                CalcInfo = info as PQUCalcInfo;
                GridInfo = CalcInfo.GridInfo;
                DeviceInfo = GridInfo.DeviceInfo;
            }
            else
            {
                // Null also lands here, since it matches none of the type tests; ResetInfo depends
                // on that.
                DeviceInfo = null;
                GridInfo = null;
                CalcInfo = null;
            }

            return IsValid;
        }

        public void ResetInfo()
        {
            // IdInfo also becomes null, so IsValid is false afterwards.
            UpdateInfo(null);
        }

        /// <summary>
        /// Walks the grid's phasor functions in list order and returns the first non-empty id from
        /// a cycle-aggregated one; functions with other intervals are skipped.
        /// </summary>
        public string GetId(PhasorValue phasorValue, PQUInput input)
        {
            if (!IsValid)
            {
                return string.Empty;
            }

            var phasorInfos = GridInfo.GetPhasorInfos();
            if (phasorInfos.Count == 0)
            {
                return string.Empty;
            }

            //only 10/12 cycle phasors.
            foreach (var phasorFunctionInfo in phasorInfos)
            {
                if (phasorFunctionInfo.AggregationIntervalType == PQUAggregationIntervalType.Cycle)
                {
                    string id = phasorFunctionInfo.GetId(phasorValue, input);
                    if (!string.IsNullOrEmpty(id))
                    {
                        return id;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Same first-match search as GetId, over the grid's power functions.
        /// </summary>
        public string GetPowerId(PowerValue powerValue, PQUInput input)
        {
            if (!IsValid)
            {
                return string.Empty;
            }

            var phasorInfos = GridInfo.GetPowerInfos();
            if (phasorInfos.Count == 0)
            {
                return string.Empty;
            }

            //only 10/12 cycle phasors.
            foreach (var phasorFunctionInfo in phasorInfos)
            {
                if (phasorFunctionInfo.AggregationIntervalType == PQUAggregationIntervalType.Cycle)
                {
                    string id = phasorFunctionInfo.GetId(powerValue, input);
                    if (!string.IsNullOrEmpty(id))
                    {
                        return id;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Same first-match search over the grid's symmetry functions, passing bAmplitude and input
        /// through unchanged.
        /// </summary>
        public string GetSymmetryId(SymmetryValue symmetryValue, bool bAmplitude, PQUInput input)
        {
            if (!IsValid)
            {
                return string.Empty;
            }

            var symmetryInfos = GridInfo.GetSymmetryInfos();
            if (symmetryInfos.Count == 0)
            {
                return string.Empty;
            }

            //only 10/12 cycle phasors.
            foreach (var symmetryInfo in symmetryInfos)
            {
                if (symmetryInfo.AggregationIntervalType == PQUAggregationIntervalType.Cycle)
                {
                    string id = symmetryInfo.GetId(symmetryValue, bAmplitude, input);
                    if (!string.IsNullOrEmpty(id))
                    {
                        return id;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the first non-empty ratio id among the cycle-aggregated symmetry functions.
        /// </summary>
        public string GetSymmetryRatioId(bool bNegative)
        {
            if (!IsValid)
            {
                return string.Empty;
            }

            var symmetryInfos = GridInfo.GetSymmetryInfos();
            if (symmetryInfos.Count == 0)
            {
                return string.Empty;
            }

            //only 10/12 cycle phasors.
            foreach (var symmetryInfo in symmetryInfos)
            {
                if (symmetryInfo.AggregationIntervalType == PQUAggregationIntervalType.Cycle)
                {
                    string id = symmetryInfo.GetRatioId(bNegative);
                    if (!string.IsNullOrEmpty(id))
                    {
                        return id;
                    }
                }
            }

            return string.Empty;
        }
    }

    public class WagoClientInfo
    {
        public WagoInfo TerminalInfo;

        public bool IsValid => TerminalInfo != null;
        /// <summary>
        /// Gives an empty string, not null, when no terminal is set.
        /// </summary>
        public string Name => TerminalInfo == null ? string.Empty : TerminalInfo.Name;

        public bool UpdateInfo(WagoInfo terminalInfo)
        {
            TerminalInfo = terminalInfo;
            return IsValid;
        }

        public string GetPowerId(PowerValue powerValue, PQUInput input)
        {
            if (!IsValid)
            {
                return string.Empty;
            }

            // The terminal's result is returned as is, with no empty-string substitution.
            return TerminalInfo.WagoFunctionInfo.GetId(powerValue, input);
        }
    }
}
