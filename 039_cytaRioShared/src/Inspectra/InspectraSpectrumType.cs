/*
 * Spectrum kinds numbered in declaration order from Displacement = 0. The integration and
 * differentiation choices run from NoIntegration = 3 to DoubleIntegration = 7, and the later kinds
 * run from Lin = 9 to Angle = 13.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraSpectrumType
    {
        [Description("Displacement")]
        Displacement,
        [Description("Velocity")]
        Velocity,
        [Description("Acceleration")]
        Acceleration,
        [Description("NoIntegration")]
        NoIntegration,
        [Description("SingleDifferentiation")]
        SingleDifferentiation,
        [Description("DoubleDifferentiation")]
        DoubleDifferentiation,
        [Description("SingleIntegration")]
        SingleIntegration,
        [Description("DoubleIntegration")]
        DoubleIntegration,
        /// <summary>
        /// NotSet is its own value, 8, with no Description. Because it is not 0, a
        /// default-initialised field of this type reads as Displacement, not NotSet.
        /// </summary>
        NotSet,
        [Description("Lin")]
        Lin,
        [Description("A")]
        A,
        [Description("AngularAcceleration")]
        AngularAcceleration,
        [Description("Force")]
        Force,
        [Description("Angle")]
        Angle
    }
}
