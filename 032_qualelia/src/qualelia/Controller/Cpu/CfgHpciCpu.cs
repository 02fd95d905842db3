namespace qualelia.Controller.Cpu
{
    /// <summary>A CPU of an HPCi controller in the presenters' configuration tree (its page is the HPCi CPU page).</summary>
    public class CfgHpciCpu
    {
    }
}
