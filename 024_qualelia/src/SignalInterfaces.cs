/*
 * Describes a signal read-only. ISignal2 redeclares Name with new to make it settable and adds an
 * Active switch.
 */
namespace qualelia
{
	public interface ISignal
	{
		SignalId Id { get; }
		string Name { get; }
		bool Valid { get; }
		bool IsText { get; }
		string Unit { get; }
		int Timebase { get; }
		bool Digital { get; }
	}

	public interface ISignal2 : ISignal
	{
		new string Name { get; set; }
		bool Active { get; set; }
	}
}
