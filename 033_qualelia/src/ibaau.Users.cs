using System;
using qualelia;
using qualelia.Client;
using openLAComponents;

// The members of the client's server connection (ibaau.cs) that the user dialogs call
// (ADHelperImplementation, UserManagementForm): the login, the stored login data and the events
// that tell the user management of a new login.
public partial class ibaau
{
    bool m_serverInfoModified;

    /// <summary>A login at the server succeeded (the server now acts for the new user).</summary>
    public event TokenEventHandler TokenRenewed;

    /// <summary>A login at the server failed; the previous user stays logged on.</summary>
    public event TokenEventHandler TokenRenewFailed;

    /// <summary>The server and login this connection uses (the client configuration's ServerInfo).</summary>
    public ServerInfo ServerInfo
    {
        get { return m_server; }
    }

    /// <summary>The current login: the user the server acts for.</summary>
    internal Login m_login
    {
        get { return new Login(GetLoggedOnUser()); }
    }

    /// <summary>The password kept for the next connect.</summary>
    internal string m_password
    {
        get { return Password; }
        set { Password = value; }
    }

    /// <summary>
    /// Logs the user on at the server; a refused login throws and raises TokenRenewFailed.
    /// The password is kept for the next connect only when savePassword is set.
    /// </summary>
    public void LoginUser(string user, string password, bool savePassword)
    {
        IPdaServerManager4 manager = m_proxy as IPdaServerManager4;
        if (manager == null)
            throw new InvalidOperationException("No connection to " + Host);
        try
        {
            manager.LoginAsUser(user, password);
        }
        catch (Exception)
        {
            TokenRenewFailed?.Invoke(this, new TokenEventArgs());
            throw;
        }
        PropertyStore?.ibaa(manager.GetLoggedOnUser());
        Password = savePassword ? password : "";
        TokenRenewed?.Invoke(this, new TokenEventArgs());
    }

    /// <summary>The login data in ServerInfo changed and is to be saved (SaveServerInfo).</summary>
    public void SetModifiedFlag()
    {
        m_serverInfoModified = true;
    }

    /// <summary>
    /// Writes a changed login (user, Windows login, password) into the client's configuration file,
    /// leaving its other settings as they are in the file.
    /// </summary>
    public void SaveServerInfo()
    {
        if (!m_serverInfoModified || m_server == null)
            return;
        // ReadCfg takes the save-password choices from the profile: the ones made now are kept.
        bool savePda = ClientConfiguration.SavePasswordPda, saveHd = ClientConfiguration.SavePasswordHd;
        ClientConfiguration config = ClientConfiguration.ReadCfg();
        ClientConfiguration.SavePasswordPda = savePda;
        ClientConfiguration.SavePasswordHd = saveHd;
        config.ServerInfo.UseCurrentWindowsUser = m_server.UseCurrentWindowsUser;
        config.ServerInfo.UserName = m_server.UserName;
        config.ServerInfo.Password = m_server.Password;
        if (config.WriteCfg())
            m_serverInfoModified = false;
    }

    /// <summary>A login at the server: the user it acts for.</summary>
    internal class Login
    {
        public readonly cytaRioUser User;

        public Login(cytaRioUser user)
        {
            User = user ?? cytaRioUser.Admin;
        }
    }
}
