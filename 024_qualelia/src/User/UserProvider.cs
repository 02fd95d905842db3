using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.User
{
    /// <summary>
    /// Kinds of user a permission applies to. AllowUncheck is no kind but marks that a permission
    /// may be switched off for the kinds it is combined with.
    /// </summary>
    [Flags]
    public enum UserType
    {
        None = 0,
        Administrator = 0x01,
        User = 0x02,
        ADUser = 0x04,
        ADGroup = 0x08,
        /// <summary>A user of the acquisition server (as opposed to one of the HD server).</summary>
        CytaRioUser = 0x10,
        Local = Administrator | User,
        All = Local | ADUser | ADGroup | CytaRioUser,
        AllowUncheck = 0x100
    }

    /// <summary>A user as one user provider (server) sees it.</summary>
    public interface IUser
    {
        string Name { get; }
        bool IsAdmin { get; }
        bool IsAnonymous { get; }
        bool HasUserAdministrationRight { get; }
        bool HasChangePasswordRight { get; }
        UserType GetUserType();
    }

    /// <summary>A domain user or group.</summary>
    public interface IADUser : IUser
    {
        string Domain { get; }
        string Sid { get; }
        bool IsGroup { get; }
    }

    /// <summary>How a server connects to the domain.</summary>
    public interface IADConnectionConfig
    {
        bool UseConnectedDomain { get; set; }
        bool UseGlobalCatalog { get; set; }
        string Domain { get; set; }
        string User { get; set; }
        string Password { get; set; }
    }

    /// <summary>What the login dialog shows and returns.</summary>
    public interface IUserLoginInfo
    {
        bool UseCurrentWindowsUser { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        bool SavePassword { get; set; }
        bool AllowSavePassword { get; set; }
        bool AllowCurrentWindowsUser { get; set; }
    }

    /// <summary>
    /// The user administration of one server as the user management dialog uses it. Every change
    /// goes to the server, which decides whether it is allowed.
    /// </summary>
    public interface IUserProvider
    {
        string Name { get; }
        int ImageIndex { get; }
        /// <summary>The extension of the files the users are exported to.</summary>
        string FileExtension { get; }

        event EventHandler UserTreeChanged;

        bool IsConnected();
        /// <summary>Asks the server for the right to edit users; false when refused.</summary>
        bool StartEditing(IWin32Window form);
        void StopEditing();

        /// <summary>The users; null when the server could not be asked.</summary>
        List<IUser> GetUsers();
        IUser GetLoggedInUser();
        IUser AddUser(string name, string password);
        void RemoveUser(IUser user);
        void ChangeUserPassword(IUser user, string password);
        /// <summary>Shows the login dialog proposing contextText as user; true after a login the server accepted.</summary>
        bool LoginUser(IWin32Window form, string contextText);

        bool IsADSupported();
        List<IADUser> GetADUsers();
        IADUser AddADUser(string domain, string name, string sid, bool isGroup);
        IADConnectionConfig GetADConnectionConfig();
        void SetADConnectionConfig(IADConnectionConfig config);
        bool TestADConnection(IADConnectionConfig config, out string report);

        void LoadUsersFromFile(IWin32Window form, string fileName);
        void SaveUsersToFile(IWin32Window form, string fileName);

        /// <summary>The panel for a tree node ("UserRights", "ADConnection", "ADNotSupported" or a caller's own tag).</summary>
        Control GetControl(string tag);
    }
}

namespace qualelia.User.Client { internal static class NamespaceMarker { } }
namespace qualelia.User.Interfaces { internal static class NamespaceMarker { } }
