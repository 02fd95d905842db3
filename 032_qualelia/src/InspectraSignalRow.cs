/*
 * Wraps one signal info object as a grid row and exposes its name, unit, number and value for data
 * binding.
 */
using qualelia.IoConfiguration;

public class InspectraSignalRow
{
	private SimpleInspectraRequestSignalInfo info;

	public InspectraSignalRow(SimpleInspectraRequestSignalInfo signal)
	{
		info = signal;
	}

	public SimpleInspectraRequestSignalInfo Info
	{
		get
		{
			return info;
		}
		set
		{
			info = value;
		}
	}

	public double Value
	{
		get
		{
			// Any value that is not a double, null included, reads as NaN.
			if (!(info.Value is double))
			{
				return double.NaN;
			}
			return (double)info.Value;
		}
	}

	public string Name => info.Name;

	public string Unit => info.Unit;

	public int Nr => info.Nr;
}
