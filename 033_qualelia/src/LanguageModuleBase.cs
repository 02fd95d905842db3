/// <summary>
/// The texts of the image server page (ImageServerCtrl) by name, with their placeholders filled: the
/// client's texts as ibalm reads them.
/// </summary>
internal static class LanguageModuleBase
{
	public static string StrArr(string name, params object[] args)
	{
		return ibalm.ibaa(name, args);
	}
}
