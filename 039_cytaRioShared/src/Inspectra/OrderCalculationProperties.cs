/*
 * Holds the settings for order calculation and keeps the resolution inside a fixed range, also
 * exposing it as its reciprocal, samples per revolution. EqualsNotOverride and CopyEverythingTo
 * both work on all five fields directly.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Object containing the properties for order calculations in Inspectra
    /// </summary>
    [Serializable]
    public class OrderCalculationProperties
    {
        protected bool orderEnable;
        protected double orderResolution;
        protected int orderPulsesPerRevolution;
        protected InspectraOrderMode orderMode;
        protected double startLength;

        public OrderCalculationProperties()
            : base()
        {   
            orderEnable = false;
            orderResolution = ResolutionDefault;
            orderPulsesPerRevolution = 1;
            orderMode = InspectraOrderMode.Speed;
            startLength = 0.0;
        }

        /// <summary>
        /// These limits are public and mutable, so changing them affects every later assignment to
        /// OrderResolution on any instance.
        /// </summary>
        public static double ResolutionMin = 0.000000001;
        public static double ResolutionMax = 1000000000;
        public static double ResolutionDefault = 1.0 / 100; // 100 Samples/Revolution. Option in dialog is labeled SpR.

        public double OrderResolution
        {
            get { return orderResolution; }
            // Clamps into [ResolutionMin, ResolutionMax]: for example, 0 is stored as 0.000000001
            // and 5e9 is stored as 1000000000.
            set 
            { 
                orderResolution = value;
                if (orderResolution < ResolutionMin)
                {
                    orderResolution = ResolutionMin;
                    return;
                }
                else if(orderResolution > ResolutionMax)
                {
                    orderResolution = ResolutionMax;
                    return;
                }
            }
        }

        public bool OrderEnable
        {
            get { return orderEnable; }
            set { orderEnable = value; }
        }

        public double OrderSamplesPerRevolution
        {
            get
            {
                // Reciprocal of the resolution, so the default of 0.01 reads back as 100; the zero
                // check keeps this from dividing by zero.
                return orderResolution == 0.0 ? 1.0 : 1.0 / orderResolution;
            }
            set
            {
                // A zero or negative count falls back to the default; otherwise the count goes
                // through the clamping setter, so setting 1e10 stores 1e-9 and reads back as 1e9.
                if (value <= 0.0) OrderResolution = ResolutionDefault;
                else OrderResolution = 1.0 / value;
            }
        }

        public int OrderPulsesPerRevolution
        {
            get { return orderPulsesPerRevolution; }
            set { orderPulsesPerRevolution = value; }
        }

        public InspectraOrderMode OrderMode
        {
            get { return orderMode; }
            set { orderMode = value; }
        }

        public double StartLength
        {
            get { return startLength; }
            set { startLength = value; }
        }

        /// <summary>
        /// Compares the doubles exactly, with no tolerance; scp must not be null.
        /// </summary>
        public bool EqualsNotOverride(OrderCalculationProperties scp)
        {
            return
                scp.orderEnable == orderEnable &&
                scp.orderResolution == orderResolution &&
                scp.orderPulsesPerRevolution == orderPulsesPerRevolution &&
                scp.orderMode == orderMode &&
                scp.startLength == startLength;
        }

        /// <summary>
        /// Writes the fields directly, so the value goes to scp as-is without passing through the
        /// clamping setter.
        /// </summary>
        public void CopyEverythingTo(OrderCalculationProperties scp)
        {
            scp.orderEnable = orderEnable;
            scp.orderResolution = orderResolution;
            scp.orderPulsesPerRevolution = orderPulsesPerRevolution;
            scp.orderMode = orderMode;
            scp.startLength = startLength;
        }
    }
}
