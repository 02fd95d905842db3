/*
 * Holds the chain of device, grid and calculation info that belongs to one selected node, and
 * looks up harmonic ids on it. UpdateInfo fills in the other levels from whichever level it is
 * given, and IsValid reports whether all four references are set.
 */
using System.Collections.Generic;
using cytaRio.Shared.PQU;

namespace FlexibleDiagram
{
    public class PQUClientInfo
    {
        public PQUInfo IdInfo;
        public PQUDeviceInfo DeviceInfo;
        public PQUGridInfo GridInfo;
        public PQUCalcInfo CalcInfo;

        /// <summary>
        /// Requires the original node as well as all three levels of the chain.
        /// </summary>
        public bool IsValid { get { return IdInfo != null && DeviceInfo != null && GridInfo != null && CalcInfo != null;  } }

        /// <summary>
        /// A device takes its calculation from the first harmonic info for input; a grid takes its
        /// device from the parent and its calculation the same way; a calculation walks up to its
        /// grid and device. Any other type, or null, clears all three, and IdInfo is set to info in
        /// every case.
        /// </summary>
        public bool UpdateInfo(PQUInfo info, PQUInput input)
        {
            IdInfo = info;
            if (info is PQUDeviceInfo)
            {
                DeviceInfo = info as PQUDeviceInfo;
                List<PQUFunctionHarmonicInfo> hinfos = DeviceInfo.GetHarmonicInfos(input);
                if (hinfos.Count > 0)
                {
                    CalcInfo = hinfos[0].CalcInfo;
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
                List<PQUFunctionHarmonicInfo> hinfos = DeviceInfo.GetHarmonicInfos(input);
                if (hinfos.Count > 0)
                {
                    CalcInfo = hinfos[0].CalcInfo;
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
                DeviceInfo = null;
                GridInfo = null;
                CalcInfo = null;
            }

            return IsValid;
        }

        public void ResetInfo()
        {
            // Passing null takes the clearing branch, so IsValid becomes false.
            UpdateInfo(null, PQUInput.None);
        }

        /// <summary>
        /// Searches the harmonic infos of the originally given node and returns the first non-empty
        /// id whose relative flag matches; if the chain is invalid or nothing matches, it returns
        /// an empty string.
        /// </summary>
        public string GetId(PQUInput input, bool bInterharmonic, bool bPhase, int harmonic, bool bRelative)
        {
            if (!IsValid)
            {
                return string.Empty;
            }

            List<PQUFunctionHarmonicInfo> hinfos = IdInfo.GetHarmonicInfos(input);
            if (hinfos.Count == 0) { return string.Empty; }
            foreach (PQUFunctionHarmonicInfo hinfo in hinfos)
            {
                if (hinfo.IsRelative == bRelative)
                {
                    string s = hinfo.GetId(bInterharmonic, bPhase, harmonic);
                    if (!string.IsNullOrEmpty(s))
                    {
                        return s;
                    }
                }
            }
            return string.Empty;
        }

        public List<PQUFunctionHarmonicInfo> GetFunctionHarmonicInfos(PQUInput input)
        {
            // An invalid chain gives a new empty list rather than null.
            if (!IsValid) { return new List<PQUFunctionHarmonicInfo>(); }
            return IdInfo.GetHarmonicInfos(input);
        }
    }
}
