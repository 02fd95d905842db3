/*
 * Holds the latest diagnostics record for one IEC 61850 connection and exposes its fields as
 * display-ready properties, turning times into text. UpdateInfo swaps in a fresh record and
 * returns true only when Source differs. A non-empty Report name marks the connection as
 * reporting, which shows the actual update time as "-" and never flags overload.
 */
using qualelia.IoConfiguration;
using System;
using System.Linq;

namespace qualelia.Client.IoManager.IEC61850
{
    class Iec61850ConnectionInfo
    {
        private qualelia.IoConfiguration.CIec61850ConnDiag diag;
        public Iec61850ConnectionInfo(qualelia.IoConfiguration.CIec61850ConnDiag diag)
        {
            this.diag = diag;
        }

        /// <summary>
        /// Update the info on the connection, retrieved from the server
        /// </summary>
        /// <param name="newDiag">new data</param>
        /// <returns>True if there are important changes</returns>
        public bool UpdateInfo(qualelia.IoConfiguration.CIec61850ConnDiag newDiag)
        {
            // Only a Source change counts as important; other fields still get replaced but the
            // method returns false.
            bool changed = diag.Source != newDiag.Source;
            diag = newDiag;
            return changed;
        }

        public bool Connected => diag.Connected;
        public string Name => diag.Name;
        public uint Errors => diag.ReadErrors;
        public uint MsgCounter => diag.MsgCounter;
        public int UpdateTime => diag.UpdateTime;
        public string ActUpdateTime => UsesReporting ? "-" : FormatTime(diag.ActUpdateTime);
        public string ActRespTime => FormatTime(diag.ActResp);
        public string AvgRespTime => FormatTime(diag.AvgResp);
        /// <summary>
        /// A MinResp not below float.MaxValue is shown as 0 instead of a huge number.
        /// </summary>
        public string MinRespTime => FormatTime(diag.MinResp < float.MaxValue ? diag.MinResp : 0f);
        public string MaxRespTime => FormatTime(diag.MaxResp);
        public int DataSize => diag.DataSize;
        /// <summary>
        /// For example, AvgResp 120 against UpdateTime 100 flags overload.
        /// </summary>
        public bool IsOverload => !UsesReporting && diag.AvgResp > diag.UpdateTime;
        public string Source => diag.Source;
        public string DataSet => diag.DataSet;

        public string ControlBlock => diag.Report;

        public bool UsesReporting => !String.IsNullOrEmpty(ControlBlock);

        public ModuleType ModType => diag.ModType;
        public bool IsGoose => diag.ModType == ModuleType.Goose;
        public bool IsSV => diag.ModType == ModuleType.SV;

        private string FormatTime(float valInMs)
        {
            if (IsSV)
            {
                // SV values are scaled by 1000, so 0.25 displays as "250.0 μs".
                return (valInMs*1000f).ToString("f1") + " μs";
            }
            else
            {
                return valInMs.ToString("f1") + " ms";
            }
        }
    }
}
