/// <summary>
/// The rack of an X-Pact advanced CPU (the CPU page's Rack tab): the HPCi rack drawing (iomvo) under the
/// name the CPU page uses; UpdateSlots shows the slots the server reports.
/// </summary>
internal class XPAdvRackControl : qualelia.HD.PlugIn.iomvo
{
    public void UpdateSlots(qualelia.CHPCiSlotInfo[] slots) => ioma(slots);
}
