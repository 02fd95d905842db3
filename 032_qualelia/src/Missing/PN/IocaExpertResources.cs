using System.Globalization;
using System.Resources;

/// <summary>
/// Texts of the PROFINET bus page, read from the I/O manager's string resources: GetString gives an unknown key as
/// itself, TryGetString tells whether there is a text for the key.
/// </summary>
internal static class IocaExpertResources
{
    public static string GetString(string key) => global::iomf.ioma(key);

    public static string GetString(string key, params object[] args) => global::iomf.ioma(key, args);

    public static bool TryGetString(string key, out string text)
    {
        text = null;
        try { text = qualelia.Client.IOManagerResources.ResourceManager.GetString(key, CultureInfo.CurrentUICulture); }
        catch (MissingManifestResourceException) { }
        catch (System.InvalidOperationException) { } // the key names an image, not a text
        return text != null;
    }
}
