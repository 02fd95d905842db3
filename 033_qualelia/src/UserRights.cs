using qualelia;
using qualelia.Client;
using qualelia.HD.Common;
using qualelia.User;

/// <summary>
/// Methods of the client's user context (ibagg). They sit in this base because ibagg also has a
/// property ibaa (the server user); C# allows a method and a property of one name only across a
/// base and a derived class.
/// </summary>
public class ClientUserContextBase
{
    protected cytaRioUser serverUser = cytaRioUser.Admin;
    protected PdaClientUser clientUser = PdaClientUser.Admin;

    /// <summary>
    /// Takes the login of the server the client connects to. Until the server names the logged-on
    /// user, the user has the administrator's rights (the server enforces its own).
    /// </summary>
    public void ibaa(ServerInfo info)
    {
        cytaRioUser user;
        if (info.UseCurrentWindowsUser)
        {
            if (ADHelper.GetCurrentWindowsUser(out var name, out var domain, out var fullName))
                user = new CytaRioADUser(name, domain, fullName);
            else
                user = cytaRioUser.Admin;
        }
        else if (ADHelper.SplitADName(info.UserName, out var domain, out var name))
            user = new CytaRioADUser(domain, name);
        else
            user = new cytaRioUser(info.UserName);
        user.ClientRights = cytaRioUser.Admin.ClientRights;
        user.ServerRights = cytaRioUser.Admin.ServerRights;
        serverUser = user;
        pdaLoggedIn = false;
    }

    /// <summary>The user the server reports as logged on.</summary>
    public void ibaa(cytaRioUser user)
    {
        serverUser = user ?? cytaRioUser.Admin;
        pdaLoggedIn = user != null;
    }

    /// <summary>True once the server has named the logged-on user (ibaa(cytaRioUser)); a new login (ibaa(ServerInfo)) clears it.</summary>
    protected bool pdaLoggedIn;
    /// <summary>True while an HD user from a login is set (HdUser); a name taken from the settings (UpdateCurrentUserName) is no login.</summary>
    protected bool hdLoggedIn;

    /// <summary>A client right is granted only if the server user and the client user both have it.</summary>
    public bool ibaa(PdaClientRightsFlag flags)
    {
        return (serverUser.ClientRights & clientUser.ClientRights & flags) == flags;
    }
}

/// <summary>The users the client works as: the server user (rights on the server) and the HD client user.</summary>
public class ibagg : ClientUserContextBase
{
    /// <summary>The server user.</summary>
    public cytaRioUser ibaa
    {
        get { return serverUser; }
    }

    public cytaRioUser PdaUser
    {
        get { return serverUser; }
    }

    public PdaClientUser HdUser
    {
        get { return clientUser; }
        set { clientUser = value ?? PdaClientUser.Admin; hdLoggedIn = value != null; }
    }

    public bool PdaLoggedIn
    {
        get { return pdaLoggedIn; }
    }

    public bool HdLoggedIn
    {
        get { return hdLoggedIn; }
    }

    /// <summary>
    /// Names the HD user after the login settings of the HD server while it is not connected; like the
    /// server user, it has the administrator's rights until the HD server reports the real ones.
    /// </summary>
    public void UpdateCurrentUserName(ServerInfo info)
    {
        PdaClientUser user = new PdaClientUser(info.UseCurrentWindowsUser ? System.Environment.UserName : info.UserName);
        user.ClientRights = PdaClientUser.Admin.ClientRights;
        user.ServerRights = PdaClientUser.Admin.ServerRights;
        clientUser = user;
        hdLoggedIn = false;
    }

    public bool HasRight(PdaClientRightsFlag flags)
    {
        return ((ClientUserContextBase)this).ibaa(flags);
    }

    /// <summary>The HD user the HD server reports as logged on (null: the administrator until it does).</summary>
    public void UpdateCurrentUser(PdaClientUser user)
    {
        HdUser = user;
    }
}
