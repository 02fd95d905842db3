namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// A loaded spectrum (trend) profile; when merged into an existing spectrum profile of the same
	/// name its bands are appended to that profile (AppendTrendItemsToTrendProfile).
	/// </summary>
	public class CLoadedInspectraTrendItemProfile : CLoadedInspectraProfile
	{
		/// <summary>The profile was read from a protected (dat) export file.</summary>
		public bool IsFromDatFile;

		/// <summary>
		/// Appends copies of the loaded profile's bands to the target profile; with a configuration
		/// the target's expressions are compiled again against it.
		/// </summary>
		public void AppendTrendItemsToTrendProfile(IConfig config, InspectraSpectrumProfile target)
		{
			InspectraSpectrumProfile loaded = Profile as InspectraSpectrumProfile;
			if (loaded == null || target == null || loaded == target)
				return;
			foreach (CInspectraBand band in loaded.ProfileBandsList)
				target.ProfileBands.Add(band.Clone());
			if (config != null)
				target.Compile(config.CreateCompiler(true));
		}
	}
}
