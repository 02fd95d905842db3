namespace qualelia.Controller.Cpu
{
    /// <summary>An HPCi controller of the presenters' configuration tree (its page is the HPCi controller page).</summary>
    public class CfgHpciController
    {
    }
}
