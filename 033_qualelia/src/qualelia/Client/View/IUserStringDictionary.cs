namespace qualelia.Client.View
{
	/// <summary>The user strings of the layouts (texts per language), offered to views as a service.</summary>
	public interface IUserStringDictionary
	{
		string GetString(string key);
		string GetString(string culture, string key);
		/// <summary>The languages the dictionary holds texts in.</summary>
		System.Collections.Generic.List<string> GetCultureCodes();
	}
}
