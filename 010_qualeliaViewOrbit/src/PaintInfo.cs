using System;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.Orbit
{
    /// <summary>
    /// Represents the data to be painted in the orbit view for a plane (= 1 curve movement).
    /// There are 2 implementations, one for orbit information and one for circle information.
    /// </summary>
    abstract class PaintInfo
    {
        /// <summary>
        /// Shared source for all derived getters; subclasses cast its Result to the result type
        /// they expect.
        /// </summary>
        protected CurveData cd;

        /// <summary>
        /// Returns the rotation direction of the orbit
        /// </summary>
        public abstract OrbitDirection Direction { get; }

        internal PaintInfo(CurveData cd)
        {
            this.cd = cd;
        }
    }

       /// <summary>
    /// Represents the data to be painted in the orbit view for a plane (= 1 curve movement) containing orbit info
    /// </summary>
    class OrbitPaintInfo : PaintInfo
    {
        public OrbitPaintInfo(CurveData cd)
            :
            base(cd)
        { }

        /// <summary>
        /// Factory kept alongside the constructor so painters create infos the same way for orbits
        /// and circles.
        /// </summary>
        public static OrbitPaintInfo Create(CurveData cd)
        {
            return new OrbitPaintInfo(cd);
        }

        /// <summary>
        /// Gets the diameter of the orbit circle (twice the length of the largest radius vector)
        /// </summary>
        public double Diameter
        {
            get
            {
                // The cast yields null for a non-orbit result, so this getter then throws a
                // NullReferenceException; callers rely on orbit curves only.
                var result = cd.Result as InspectraOrbitResult;
                return result.ClearanceDiameter;
            }
        }

        /// <summary>
        /// Gets the list of resampled X-values used to draw the orbit.
        /// </summary>
        public double[] XValues
        {
            get
            {
                var result = cd.Result as InspectraOrbitResult;
                return result.XResampledValues;
            }
        }

        /// <summary>
        /// Gets the list of resampled Y-values used to draw the orbit.
        /// </summary>
        public double[] YValues
        {
            get
            {
                var result = cd.Result as InspectraOrbitResult;
                return result.YResampledValues;
            }
        }

        public override OrbitDirection Direction
        {
            get 
            {
                var result = cd.Result as InspectraOrbitResult;
                // Zero counts as counter-clockwise; only a negative direction value maps to
                // clockwise.
                return result.Direction >= 0 ? OrbitDirection.CounterClockwise : OrbitDirection.Clockwise;
            }
        }

        /// <summary>
        /// Gets the angle of the sensor X towards the horizontal (right pointing) axis
        /// </summary>
        public double AngleX
        {
            get
            {
                var result = cd.Result as InspectraOrbitResult;
                // Value is in degrees; PaintSensor converts it to radians.
                return result.AngleX;
            }
        }

        /// <summary>
        /// Gets the angle of the sensor Y towards the horizontal (right pointing) axis
        /// </summary>
        public double AngleY
        {
            get
            {
                var result = cd.Result as InspectraOrbitResult;
                return result.AngleY;
            }
        }

        /// <summary>
        /// Gets the angle of the keyphasor sensor
        /// </summary>
        public double AngleKeyPhasor
        {
            get
            {
                var result = cd.Result as InspectraOrbitResult;
                return result.AngleKeyphasor;
            }
        }
    }

    /// <summary>
    /// Represents the data to be painted in the orbit view for a plane (= 1 curve movement) containing cycle info
    /// </summary>
    class CirclePaintInfo : PaintInfo
    {
        private double[] resampledValues;

        public CirclePaintInfo(CurveData cd)
            : base(cd)
        {
            // A non-cycle result is rejected here rather than failing later during painting.
            var result = cd.Result as InspectraCycleResult;
            if (result == null)
                throw new Exception("Cycle result is null in constructor of CirclePaintInfo");
           
            // The array is captured once, so later changes to the result object's reference are
            // not seen by this info.
            resampledValues = result.ResampledValues;
        }

        public static CirclePaintInfo Create(CurveData cd)
        {
            return new CirclePaintInfo(cd);
        }

        /// <summary>
        /// Null-safe: a result without resampled values reports a count of zero.
        /// </summary>
        public int Count => resampledValues?.Length ?? 0;

        public double[] ResampledValues => resampledValues;

        /// <summary>
        /// Always returns CounterClockwise.
        /// </summary>
        public override OrbitDirection Direction => OrbitDirection.CounterClockwise;
    }
}
