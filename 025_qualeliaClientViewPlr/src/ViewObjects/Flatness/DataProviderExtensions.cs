using qualelia.Client.Data;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>Releases the reference of a single channel id on a data provider.</summary>
    static class DataProviderExtensions
    {
        public static void RemoveReferences(this IDataProvider provider, string id)
        {
            provider.RemoveReferences(new[] { id });
        }
    }
}
