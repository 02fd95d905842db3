/*
 * Reports whether a unit is one of the ten units derived from the input signal, in its plain,
 * squared, per-second and second variants.
 */
namespace cytaRio.Shared.Inspectra
{
	public class CInspectraUnit
	{
		public static bool UnitDependsOnInputSignal( InspectraUnit unit)
		{
			// Any other enum value falls through and returns false.
			if( unit == InspectraUnit.UnitOfInputSignal ||
				unit == InspectraUnit.UnitOfInputSignalPerSec ||
				unit == InspectraUnit.UnitOfInputSignalPerSec2Squared ||
				unit == InspectraUnit.UnitOfInputSignalPerSec2 ||
				unit == InspectraUnit.UnitOfInputSignalPerSecSquared ||
				unit == InspectraUnit.UnitOfInputSignalSec ||
				unit == InspectraUnit.UnitOfInputSignalSec2 ||
				unit == InspectraUnit.UnitOfInputSignalSec2Squared ||
				unit == InspectraUnit.UnitOfInputSignalSecSquared ||
				unit == InspectraUnit.UnitOfInputSignalSquared)
			{
				return true;
			}
			return false;
		}
	}
}
