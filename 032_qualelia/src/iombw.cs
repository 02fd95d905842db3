/// <summary>
/// The data transfer grid of a PcLink module page (qualelia.Manager.iomve puts it on the digital page in
/// place of the binary signal grid): the signal grid (z) of the signals the module transfers, with its
/// edits (iomh) and status columns (iomf) as the page handles them.
/// </summary>
public class iombw : z
{
}
