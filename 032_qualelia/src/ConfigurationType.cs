/// <summary>Which configuration a page shows: the one being edited, or the one running on the server (diagnostics).</summary>
public enum ConfigurationType
{
    Working,
    Diagnostics,
}
