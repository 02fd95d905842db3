using System;

namespace cytaRio.Shared.PQU
{
    /// <summary>
    /// EnumPQUUtility
    /// </summary>
    public sealed class EnumPQUUtility
    {
        /// <summary>
        /// Gets the correct PQUHarmonicTypeAndFunction from PQUHarmonicType and bHarmonic = bHarmonic value
        /// </summary>
        /// <param name="harmonicType">The harmonic type.</param>
        /// <param name="bHarmonic">true = harmonic, false = interharmonic.</param>
        /// <returns>Returns the PQUHarmonicTypeAndFunction</returns>
        public static PQUHarmonicTypeAndFunction GetHarmonicTypeAndFunction(PQUHarmonicType harmonicType, bool bHarmonic)
        {
            // Only Relative maps to the relative variants; every other harmonic type value falls
            // through to the absolute ones.
            return GetHarmonicTypeAndFunction(harmonicType == PQUHarmonicType.Relative, bHarmonic);
        }

        /// <summary>
        /// Gets the correct PQUHarmonicTypeAndFunction from isRelative and bHarmonic = bHarmonic value
        /// </summary>
        /// <param name="bRelative">if set to <c>true</c> Relative.</param>
        /// <param name="bHarmonic">true = harmonic, false = interharmonic.</param>
        /// <returns>The correct PQUHarmonicTypeAndFunction</returns>
        public static PQUHarmonicTypeAndFunction GetHarmonicTypeAndFunction(bool bRelative, bool bHarmonic)
        {
            // Relative and harmonic pick one of four combined values, so each input pair maps to
            // exactly one result.
            if (bRelative)
            {
                return bHarmonic ? PQUHarmonicTypeAndFunction.RelativeHarmonic : PQUHarmonicTypeAndFunction.RelativeInterharmonic;
            }
            return bHarmonic ? PQUHarmonicTypeAndFunction.AbsoluteHarmonic : PQUHarmonicTypeAndFunction.AbsoluteInterharmonic;
        }

        /// <summary>
        ///  Gets the correct PQUHarmonicType from PQUHarmonicTypeAndFunction
        /// </summary>
        /// <param name="harmonicType">The harmonic type.</param>
        /// <returns>The correct PQUHarmonicType</returns>
        public static PQUHarmonicType GetHarmonicType(PQUHarmonicTypeAndFunction harmonicType)
        {
            // Anything that is not one of the two absolute values, including values outside the
            // four known ones, is treated as relative.
            if (harmonicType == PQUHarmonicTypeAndFunction.AbsoluteHarmonic || harmonicType == PQUHarmonicTypeAndFunction.AbsoluteInterharmonic)
            {
                return PQUHarmonicType.Absolute;
            }
            return PQUHarmonicType.Relative;
        }

        /// <summary>
        /// Determines whether the specified harmonic type is interharmonic, otherwise the function is harmonic
        /// </summary>
        /// <param name="harmonicType">The harmonic type.</param>
        /// <returns>
        /// 	<c>true</c> if the specified the function is interharmonic; otherwise, <c>false</c>. 
        /// </returns>
        public static bool IsInterharmonic(PQUHarmonicTypeAndFunction harmonicType)
        {
            // Only the two harmonic values return false, so any other value, including an unlisted
            // one, counts as interharmonic.
            if (harmonicType == PQUHarmonicTypeAndFunction.AbsoluteHarmonic ||
                harmonicType == PQUHarmonicTypeAndFunction.RelativeHarmonic)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether the specified harmonic type is Harmonic, otherwise the function is Interharmonic
        /// </summary>
        /// <param name="harmonicType">The harmonic type.</param>
        /// <returns>
        /// 	<c>true</c> if the specified the function is Harmonic; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsHarmonic(PQUHarmonicTypeAndFunction harmonicType)
        {
            return !IsInterharmonic(harmonicType);
        }

        /// <summary>
        /// Gets the FFT window GUI string.
        /// </summary>
        /// <param name="gridFrequency">The grid frequency.</param>
        /// <param name="gridFreqCustomValue">The grid frequency custom value.</param>
        /// <returns>Return the Fast Fourier Transformation window string for the GUI.</returns>
        public static string GetFFTWindowGUIString(PQUGridFrequency gridFrequency, float gridFreqCustomValue)
        {
            // Fixed 50 or 60 Hz grids both show 200 ms, the default kept here.
            double frequency = 200.0D;

            // A custom frequency scales the 200 ms window from the nearest nominal grid: below 51
            // Hz from 50 Hz, otherwise from 60 Hz. For 48 Hz this gives 50 / 48 * 200 = 208.3 ms,
            // for 62 Hz 60 / 62 * 200 = 193.5 ms.
            if (gridFrequency == PQUGridFrequency.Custom)
            {
                // A custom value of zero divides by zero and yields infinity; the result is not
                // guarded here.
                frequency = (gridFreqCustomValue < 51) ? 50.0D / gridFreqCustomValue * 200.0D : 60.0D / gridFreqCustomValue * 200.0D;
            }

            // Rounding to one decimal keeps the window text short, e.g. "208.3" followed by the
            // localized milliseconds abbreviation.
            return Math.Round(frequency, 1) + " " + cytaRio.Shared.Properties.Resources.MillisecondsAbbreviation;
        }
    }

    /// <summary>
    /// XML name attribute class
    /// </summary>
    public class XMLNameAttribute : System.Attribute
    {
        /// <summary>
        /// XMLName
        /// </summary>
        public string XMLName;

        /// <summary>
        /// Initializes a new XMLNameAttribute.
        /// </summary>
        /// <param name="xmlName">The XML name.</param>
        public XMLNameAttribute(string xmlName)
        {
            this.XMLName = xmlName;
        }
    }

    /// <summary>
    /// Level attribute class
    /// </summary>
    [Serializable]
    public class LevelAttribute: System.Attribute
    {
        /// <summary>
        /// Level
        /// </summary>
        public int Level;

        /// <summary>
        /// Initializes a new LevelAttribute.
        /// </summary>
        /// <param name="level">The level.</param>
        public LevelAttribute(int level)
        {
            this.Level = level;
        }
    }

    /// <summary>
    /// PQU inputs
    /// </summary>
    public class PQUInputs
    {
        /// <summary>
        /// Only the three line voltages and the four phase voltages count; every other input,
        /// currents included, returns false.
        /// </summary>
        public static bool IsVoltage(PQUInput pquInput)
        {
            return (pquInput == PQUInput.LineVoltage12 ||
                pquInput == PQUInput.LineVoltage23 ||
                pquInput == PQUInput.LineVoltage31 ||
                pquInput == PQUInput.PhaseVoltage1 ||
                pquInput == PQUInput.PhaseVoltage2 ||
                pquInput == PQUInput.PhaseVoltage3 ||
                pquInput == PQUInput.PhaseVoltageN); 
        }
    }
}
