namespace qualelia.DiagnosticPages
{
    /// <summary>A diagnose page of an interface card: it is handed the card it shows (module) and the configuration's global settings (gs).</summary>
    public interface IInterfaceDiagnosePage
    {
        void DoSetModule(object module, object gs);
    }
}
