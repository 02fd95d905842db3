/// <summary>What the user's session allows, as the module tree's menus ask for it.</summary>
public class UserActionData
{
    public static UserActionData Instance { get; } = new UserActionData();

    /// <summary>The program runs in service mode: the menus offer the service entries (e.g. unmapping an interface).</summary>
    public bool ServiceMode { get; set; }
}
