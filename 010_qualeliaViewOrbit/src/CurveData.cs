using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

using qualelia.View.Utility;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using DevExpress.XtraGrid.Views.Grid;
using System.Drawing.Drawing2D;


namespace qualelia.View.Orbit
{
    internal class CurveData
    {
        private InspectraRepetitiveResult repResult;
        private double minWithoutMargin = double.NaN;
        private double maxWithoutMargin = double.NaN;

        /// <summary>
        /// Creates an instance of <see cref="CurveData"/>.
        /// </summary>
        /// <param name="result">The result to use for the curve.</param>
        public CurveData(InspectraRepetitiveResult result)
        {
            repResult = result;
        }

        /// <summary>
        /// Gets the contained result.
        /// </summary>
        public InspectraRepetitiveResult Result
        {
            get { return repResult; }
        }

        /// <summary>
        /// Gets the contained result as orbit result; null if not of type orbit.
        /// </summary>
        public InspectraOrbitResult OrbitResult
        {
            get { return repResult as InspectraOrbitResult; }
        }

        /// <summary>
        /// Gets the contained result as cycle result; null if not of type cycle.
        /// </summary>
        public InspectraCycleResult CycleResult
        {
            get { return repResult as InspectraCycleResult; }
        }

        /// <summary>
        /// Gets the street/object minimum
        /// </summary>
        public double MinWithoutMargin
        {
            get
            {
                if (double.IsNaN(minWithoutMargin))
                {
                    if (OrbitResult != null)
                    {
                        minWithoutMargin = GetMinWithoutMargin(OrbitResult.ClearanceDiameter);
                    }
                    else if (CycleResult != null)
                    {
                        // The minimum starts from MaxValue so any sample replaces it. With no
                        // resampled values the cached result stays at MaxValue rather than NaN.
                        minWithoutMargin = double.MaxValue;
                        for (int i = 0; i < CycleResult.ResampledValues.Length; i++)
                        {
                            minWithoutMargin = Math.Min(CycleResult.ResampledValues[i], minWithoutMargin);
                        }
                    }
                }
                // NaN marks "not yet computed". If the result is neither orbit nor cycle, the
                // value stays NaN and is recomputed on every read.
                return minWithoutMargin;
            }
        }

        /// <summary>
        /// Gets the street/object maximum
        /// </summary>
        public double MaxWithoutMargin
        {
            get
            {
                if (double.IsNaN(maxWithoutMargin))
                {
                    if (OrbitResult != null)
                    {
                        // The orbit maximum is returned without being stored, so it follows the
                        // current ClearanceDiameter. For example, a diameter of 40 gives 20.
                        return GetMaxWithoutMargin(OrbitResult.ClearanceDiameter);
                    }
                    else if (CycleResult != null)
                    {
                        // The maximum starts from MinValue so any sample replaces it. With no
                        // values it stays at MinValue.
                        maxWithoutMargin = double.MinValue;
                        for (int i = 0; i < CycleResult.ResampledValues.Length; i++)
                        {
                            maxWithoutMargin = Math.Max(CycleResult.ResampledValues[i], maxWithoutMargin);
                        }
                    }
                }
                return maxWithoutMargin;
            }
        }

        /// <summary>
        /// Calculates the minimum without orbit margin
        /// </summary>
        /// <param name="clearanceDiameter">Clearance diameter of the carriage</param>
        public static double GetMinWithoutMargin(double clearanceDiameter)
        {
            // For orbit results the lower bound is always zero, whatever the diameter.
            return 0;
        }

        /// <summary>
        /// Calculates the maximum without orbit margin
        /// </summary>
        /// <param name="clearanceDiameter">Clearance diameter of the carriage</param>
        public static double GetMaxWithoutMargin(double clearanceDiameter)
        {
            return clearanceDiameter / 2;
        }
    }
}
