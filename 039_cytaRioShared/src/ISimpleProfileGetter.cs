namespace cytaRio.Shared
{
	/// <summary>
	/// Interface to getter for profiles.
	/// </summary>
	public interface ISimpleProfileGetter
	{
		/// <summary>
		/// Returns the profile without any lookup arguments.
		/// </summary>
		ProfileBase GetProfile();
	}
}
