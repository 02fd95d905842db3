namespace cytaRio.Shared
{
	/// <summary>
	/// Kind of a profile's use. The I/O manager's Inspectra export leaves Limited profiles out.
	/// </summary>
	public enum ProfileType
	{
		Normal = 0,
		Limited = 1
	}
}
