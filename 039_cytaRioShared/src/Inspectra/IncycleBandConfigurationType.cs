/*
 * Selects how in-cycle bands are laid out: None 0, Fixed 1, TeachBands 2, Event 3. FixedNumber is
 * another name for Fixed, so it shares both value 1 and its description.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace cytaRio.Shared.Inspectra
{
	public enum IncycleBandConfigurationType
	{
		[Description("None")]
		None,
		[Description("Equidistant")]
		Fixed,
		[Description("Equidistant")]
		FixedNumber = Fixed,
		[Description("TeachBands")]
		TeachBands,
		[Description("Event")]
		Event
	}
}
