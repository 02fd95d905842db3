using System;
using System.Collections.Generic;
using System.Linq;

namespace cytaRio.Shared.PQU
{
    /// <summary>
    /// PQUFunctionInfo stores the information of a function of a calculation module
    /// </summary>
    [Serializable]
    public class PQUFunctionInfo
    {
        #region variables

        /// <summary>
        /// The calc info this function belongs to.
        /// </summary>
        public PQUCalcInfo CalcInfo;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PQUFunctionInfo"/> class.
        /// </summary>
        /// <param name="calcInfo">The calc info.</param>
        public PQUFunctionInfo(PQUCalcInfo calcInfo)
        {
            // A null calc info leaves the function detached; otherwise it adds itself to the
            // module's list, so creating one twice adds two entries.
            this.CalcInfo = calcInfo;
            if (this.CalcInfo != null)
            {
                this.CalcInfo.FunctionInfos.Add(this);
            }
        }

        /// <summary>
        /// Removes from calc info.
        /// </summary>
        public void RemoveFromCalcInfo()
        {
            // Contains guards against removing when the function is already detached; Remove drops
            // only the first matching reference.
            if (CalcInfo != null && this.CalcInfo.FunctionInfos.Contains(this))
            {
                this.CalcInfo.FunctionInfos.Remove(this);
            }
        }
    }
}
