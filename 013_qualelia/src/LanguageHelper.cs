using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>Finds the interface languages installed as satellite folders of a directory.</summary>
internal static partial class LanguageHelper
{
	/// <summary>Cultures with a sub folder of that name holding resource assemblies, by name.</summary>
	public static List<CultureInfo> GetAvailableCultures(string directory)
	{
		List<CultureInfo> result = new List<CultureInfo>();
		if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
			return result;
		foreach (string sub in Directory.GetDirectories(directory))
		{
			CultureInfo ci;
			try
			{
				ci = CultureInfo.GetCultureInfo(Path.GetFileName(sub));
			}
			catch (CultureNotFoundException)
			{
				continue;
			}
			if (ci.Name.Length > 0 && Directory.GetFiles(sub, "*.resources.dll").Length > 0)
				result.Add(ci);
		}
		result.Sort((a, b) => string.Compare(a.Name, b.Name, System.StringComparison.OrdinalIgnoreCase));
		return result;
	}
}
