/*
 * Serializable sensor kinds with descriptions matching their names, counted from NotSpecified = 0.
 * A default-initialised field reads as NotSpecified.
 */
using System;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public enum InspectraSensorType
    {
        [Description("NotSpecified")]
        NotSpecified,
        [Description("Displacement")]
        Displacement,
        [Description("Velocity")]
        Velocity,
        [Description("Acceleration")]
        Acceleration,
        [Description("Other")]
        Other,
        /// <summary>
        /// NotSet is another name for 0 and carries no Description, so a description lookup that
        /// resolves through this name finds no attribute.
        /// </summary>
        NotSet = NotSpecified,
        [Description("Generic")]
        Generic,
        [Description("Microphone")]
        Microphone,
        [Description("Vibration")]
        Vibration,
        [Description("AngularAcceleration")]
        AngularAcceleration,
        [Description("Force")]
        Force,
        [Description("Position")]
        Position
    }
}
