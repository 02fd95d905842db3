namespace qualelia
{
	/// <summary>Limits of the signal ids (SignalId): a sub-signal number takes the low 14 bits.</summary>
	internal static class Auxil
	{
		/// <summary>The number of sub-signals a signal id can address (sub-signal numbers 0 to 0x3FFF).</summary>
		public const ulong MAX_SUBSIGNALS = 0x4000;
	}
}
