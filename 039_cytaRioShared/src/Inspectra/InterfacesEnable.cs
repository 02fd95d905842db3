/*
 * Calculation control: CalculationsEnabled chooses ALWAYS (0) or SIGNAL (1), and
 * IResultEnableCalculations carries three settable flags on a result.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    [Obfuscation]
    public enum CalculationsEnabled
    {
        ALWAYS,
        SIGNAL
    }

    [Serializable]
    [Obfuscation]
    public enum ConfigureFromOutsideEnum
    {
        [Description("ConfigureFromOutside")]
        ConfigureFromOutside,
        /// <summary>
        /// Configure is another name for ConfigureFromOutside, the enum's only value, 0.
        /// </summary>
        [Description("ConfigureFromOutside")]
        Configure = ConfigureFromOutside
    }

    public interface IResultEnableCalculations
    {
        bool IsABringDownResult { get; set; }
        bool NoResultAndNotHoldingValues { get; set; }
        bool CalculationsDisabled { get; set; }
    }
}
