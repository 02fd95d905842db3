namespace qualelia.Client.IoManager
{
    /// <summary>A DIG512 module of the presenters' configuration tree (512 digital signals; its nodes show the Dig512 page).</summary>
    public class CfgDig512 : CfgModule
    {
    }
}
