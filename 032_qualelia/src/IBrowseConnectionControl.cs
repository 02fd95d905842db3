/// <summary>
/// A module page whose signals can be filled from a browser of its connection (the MQTT module page adds the
/// browsed topics to its signal grids). No caller in the tree asks a page for it beyond its type.
/// </summary>
public interface IBrowseConnectionControl
{
}
