using System.Drawing;
using qualelia.Utility;

/// <summary>The client's texts and images: strings from the "qualelia.Client.ClientResources"
/// resource of this assembly, images from its "qualelia.Client.Res." manifest resources.</summary>
internal static class ibalm
{
    static readonly GenericLocalizer textProvider = new GenericLocalizer(typeof(ibalm).Assembly, "qualelia.Client.ClientResources");

    /// <summary>The text named name, formatted with args when there are any; a missing text is its name.</summary>
    public static string ibaa(string name, params object[] args)
    {
        return args == null || args.Length == 0 ? textProvider.GetString(name) : textProvider.Format(name, args);
    }

    public static string ibabg(string name, params object[] args)
    {
        return textProvider.Format(name, args);
    }

    public static Bitmap bej(string name)
    {
        return new Bitmap(textProvider.GetResourceStream("qualelia.Client.Res." + name));
    }

    public static Bitmap ibabe(string name)
    {
        return bej(name);
    }
}
