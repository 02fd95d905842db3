namespace qualelia
{
    /// <summary>A link of a FOB that can be fused with a visualisation link (VisiFusion).</summary>
    public interface IVisiFusionPartner
    {
        bool IsValid(IVisiLink link, ref string message);
        global::qualelia.IoConfiguration.ModuleType[] GetRecommendedDevices();
        bool IsContainedByFob(IVisiLink link);
    }
}
