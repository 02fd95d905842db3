/*
 * Profile kinds with explicit numbers, so serialized values stay fixed if the members are
 * reordered. Numbers run from INVALID = -1 to Controller = 30, a default field holds None, and
 * several kinds share a description.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace cytaRio.Shared
{
	[Serializable]
	public enum ProfileBaseType
	{
		[Description("None")]
		None = 0,
		[Description("Spectrum")]
		Spectrum = 1,
		[Description("Orbit")]
		Orbit = 2,
		/// <summary>
		/// SpectrumTeach, CycleTeach, TEACH, OrbitPcTeach, TimeprofileTeach and FilterprofileTeach
		/// all show "Teach", so the description alone cannot identify the kind.
		/// </summary>
		[Description("Teach")]
		SpectrumTeach = 3,
		[Description("ProcessCondition")]
		ProcessCondition = 4,
		[Description("Cycle")]
		Cycle = 5,
		[Description("Teach")]
		CycleTeach = 6,
		[Description("ParameterSet")]
		ParameterSet = 7,
        [Description("Maps")]
        Maps = 8,
        [Description("LookupTable")]
        LookupTable = 9,
		[Description("Computation")]
        Computation = 10,
        [Description("CycleAI")]
        CycleAI = 11,
        [Description("AnalogInput")]
        AnalogInput = 12,
        // named by View.Orbit (010)
        [Description("Invalid")]
        INVALID = -1,
        /// <summary>
        /// TEACH is 13, a value of its own, not another name for SpectrumTeach (3) or CycleTeach
        /// (6).
        /// </summary>
        [Description("Teach")]
        TEACH = 13,
        [Description("OrbitPC")]
        OrbitPC = 14,
        [Description("Teach")]
        OrbitPcTeach = 15,
        /// <summary>
        /// OrbitOperatingChannels (16) shows "Orbit" like Orbit (2), and CycleOperatingChannels
        /// (17) shows "Cycle" like Cycle (5).
        /// </summary>
        [Description("Orbit")]
        OrbitOperatingChannels = 16,
        [Description("Cycle")]
        CycleOperatingChannels = 17,
        [Description("IBD")]
        IBD = 18,
        [Description("Analyzed")]
        Analyzed = 19,
        // named by View.FFT (019)
        [Description("Teach")]
        TimeprofileTeach = 20,
        [Description("Teach")]
        FilterprofileTeach = 21,
        // named by 032's profile import (Any: a profile of any type; InspectraSpectrumProfile: the
        // type of InspectraSpectrumProfile)
        [Description("Any")]
        Any = 22,
        /// <summary>
        /// InspectraSpectrumProfile is another name for Spectrum, so both are 1 and share a
        /// description; a value of 1 may print as either name.
        /// </summary>
        [Description("Spectrum")]
        InspectraSpectrumProfile = Spectrum,
        [Description("SpectrumCalc")]
        InspectraSpectrumCalc = 23,
        [Description("AnalogInputSignal")]
        InspectraAnalogInputSignal = 24,
        [Description("AnalogInputModule")]
        InspectraAnalogInputModule = 25,
        [Description("FtOutput")]
        FtOutput = 26,
        [Description("FtOutputSelectionSettings")]
        FtOutputSelectionSettings = 27,
        [Description("FtsPointer")]
        FtsPointer = 28,
        [Description("FtoPointer")]
        FtoPointer = 29,
        [Description("Controller")]
        Controller = 30,
	}
}
