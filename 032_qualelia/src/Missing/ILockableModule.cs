namespace qualelia.IoConfiguration
{
    /// <summary>A module whose settings can be locked (they come from its unit and are not edited).</summary>
    public interface ILockableModule
    {
        bool IsLocked { get; }
    }
}
