namespace qualelia.Client.IoManager
{
    /// <summary>A segment of the presenters' configuration tree (a part of a bus holding devices; no editor panel).</summary>
    public class CfgSegment
    {
    }
}
