/*
 * Tags a protectable element's kind with explicit values. Profile kinds, configuration modules and
 * the I/O manager elements interleave by number from 0 to 27 rather than following declaration
 * order, and a default field holds _None_.
 */
using System.ComponentModel;

namespace cytaRio.Shared
{
	public enum ProtectionElementType
	{
		[Description("None")]
		_None_ = 0,

		// Profiles of type IInspectra*Profile
		[Description("InSpectraProfile")]
		_InspectraSpectrumProfile_ = 1,

		[Description("InSpectraOrbitProfile")]
		_InspectraOrbitProfile_ = 2,

		[Description("InSpectraTeachProfile")]
		_InspectraTeachProfile_ = 3,

		/// <summary>
		/// The value jumps from 3 to 8 because 4 to 7 belong to configuration modules declared
		/// further down; 10 and 12 are used there as well.
		/// </summary>
		[Description("InSpectraProcessConditionProfile")]
		_InspectraProcessCondProfile_ = 8,

		[Description("InCycleProfile")]
		_InspectraCycleProfile_ = 9,

		[Description("InCycleTeachProfile")]
		_InspectraCycleTeachProfile_ = 11,

		[Description("ParameterSetProfile")]
		_ParameterSetProfile_ = 13,

        [Description("LookupTableProfile")]
        _LookupTableProfile_ = 14,

		[Description("ComputationProfile")]
		_ComputationProfile = 15,

        /// <summary>
        /// The profile kinds end at 16; 17 belongs to the last configuration module below.
        /// </summary>
        [Description("InCycleAIProfile")]
        _InspectraCycleAIProfile_ = 16,


		//------------------------------------------------

		// Configuration of type IInspectra*ConfigurationModule
		[Description("None")]
		_InspectraPreprocessingConfiguration_ = 4,

		/// <summary>
		/// Every configuration module member shows "None", the same text as _None_, so display text
		/// cannot tell them from each other or from 0.
		/// </summary>
		[Description("None")]
		_InspectraCalculationConfiguration_ = 5,

		[Description("None")]
		_InspectraFrequencyConfiguration_ = 6,

		[Description("None")]
		_InspectraGlobalConfiguration_ = 7,

		[Description("None")]
		_InspectraCycleCalculationConfiguration_ = 10,

		[Description("None")]
		_InspectraCycleTeachCalculationConfiguration_ = 12,

        [Description("None")]
		_InspectraCycleAICalculationConfiguration_ = 17,

		// elements of a protected configuration the I/O manager lists under their type (ProtectableElement)
		[Description("DigitalInput")]
		DigitalInput = 18,
		/// <summary>
		/// The I/O manager elements run from DigitalInput = 18 to GlobalSettings = 27, above the
		/// highest configuration value, 17.
		/// </summary>
		[Description("InputChannel")]
		InputChannel = 19,
		[Description("DisplayGroup")]
		DisplayGroup = 20,
		[Description("Measures")]
		Measures = 21,
		[Description("Dashboard")]
		Dashboard = 22,
		[Description("ScriptFiles")]
		ScriptFiles = 23,
		[Description("GeneralSettings")]
		GeneralSettings = 24,
		[Description("Reports")]
		Reports = 25,
		[Description("EventLogging")]
		EventLogging = 26,
		[Description("GlobalSettings")]
		GlobalSettings = 27
    }
}
