/*
 * Tracks the server-side and client-side users of a session and combines their settings into
 * effective values. Both users start as the admin user and fall back to admin when set to null.
 * The ServerInfo setters build a current-Windows, AD or plain user from the login settings, then
 * copy the admin rights onto it. Rights, inactivity timeout and display style are each derived
 * from both users together.
 */
using qualelia.User;
using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.HD.Common;
using qualelia.User.Forms.Controls;

namespace qualelia.Client
{
    public class UserContext
    {
        #region constructor

        public UserContext()
        {
            serverUser = cytaRioUser.Admin;
            clientUser = PdaClientUser.Admin;
        }

        #endregion

        #region server user

        /// <summary>
        ///     Gets the current server user.
        /// </summary>
        public cytaRioUser ServerUser
        {
            get => serverUser;
        }

        /// <summary>
        ///     Sets the current server user
        /// </summary>
        /// <param name="user"></param>
        public void SetServerUser(cytaRioUser user)
        {
            // Null resets to admin rather than clearing, so the combining members below never read
            // a null user.
            serverUser = user ?? cytaRioUser.Admin;
        }

        /// <summary>
        ///     Sets the current server user
        /// </summary>
        /// <param name="info"></param>
        public void SetServerUser(ServerInfo info)
        {
            // The current Windows user takes precedence over the typed name; if it cannot be
            // resolved, admin is used instead.
            if (info.UseCurrentWindowsUser)
            {
                if (ADHelper.GetCurrentWindowsUser(out var user, out var domain, out var fullName))
                    serverUser = new CytaRioADUser(user, domain, fullName);
                else
                    serverUser = cytaRioUser.Admin;
            }
            else if (ADHelper.SplitADName(info.UserName, out var domain, out var user))
                serverUser = new CytaRioADUser(domain, user);
            else
                serverUser = new cytaRioUser(info.UserName);
            // Rights come from admin in every branch, so the rights of the newly built user are
            // replaced.
            serverUser.ClientRights = cytaRioUser.Admin.ClientRights;
            serverUser.ServerRights = cytaRioUser.Admin.ServerRights;
        }

        #endregion

        #region client user

        /// <summary>
        ///     Gets the current client user.
        /// </summary>
        public PdaClientUser ClientUser => clientUser;

        /// <summary>
        ///     Sets the current client user
        /// </summary>
        /// <param name="user"></param>
        public void SetClientUser(PdaClientUser user)
        {
            // Null resets to admin, as on the server side.
            clientUser = user ?? PdaClientUser.Admin;
        }

        /// <summary>
        ///     Sets the current client user
        /// </summary>
        /// <param name="info"></param>
        public void SetClientUser(ServerInfo info)
        {
            if (info.UseCurrentWindowsUser)
            {
                if (ADHelper.GetCurrentWindowsUser(out var user, out var domain, out var fullName))
                    clientUser = new PdaClientADUser(user, domain, fullName);
                else
                    clientUser = PdaClientUser.Admin;
            }
            else if (ADHelper.SplitADName(info.UserName, out var domain, out var user))
                clientUser = new PdaClientADUser(domain, user);
            else
                clientUser = new PdaClientUser(info.UserName);
            // As on the server side, every branch ends with the admin rights.
            clientUser.ClientRights = PdaClientUser.Admin.ClientRights;
            clientUser.ServerRights = PdaClientUser.Admin.ServerRights;
        }

        #endregion

        #region effective rights

        /// <summary>
        ///     Effective client permission
        /// </summary>
        /// <param name="flags">permission flags</param>
        public bool HasClientRight(PdaClientRightsFlag flags)
        {
            // A right counts only when both users hold every requested bit. For example, with
            // flags A|B, server A|B|C and client A, the AND gives A, not A|B, so the result is
            // false. Flags of 0 always return true.
            return (
                (serverUser.ClientRights & clientUser.ClientRights & flags)
                == flags);
        }

        /// <summary>
        ///     Effective inactivity timeout
        /// </summary>
        public int InactivityTimeout
        {
            get
            {
                // A value of 0 means no timeout on that side. For example, server 0 and client 15
                // give 15, server 10 and client 15 give 10, and both 0 give 0.
                if (serverUser.InactivityTimeout == 0)
                    return clientUser.InactivityTimeout;

                if (clientUser.InactivityTimeout == 0)
                    return serverUser.InactivityTimeout;

                return Math.Min(serverUser.InactivityTimeout, clientUser.InactivityTimeout);
            }
        }

        /// <summary>
        ///     Disconnect inactivity timeout of the server user
        /// </summary>
        public int ServerDisconnectInactivityTimeout => serverUser.DisconnectInactivityTimeout;

        /// <summary>
        /// The disconnect timeouts are not combined; each comes from its own user.
        /// </summary>
        public int ClientDisconnectInactivityTimeout => clientUser.DisconnectInactivityTimeout;

        /// <summary>
        ///     Effective client display style
        /// </summary>
        public stav DisplayStyle
        {
            get
            {
                // A value of -1 means no preference, so the other side wins. Different values give
                // stav.staa and equal values pass through; if both are -1, the result is
                // (stav)(-1).
                if (serverUser.DisplayStyle == -1)
                    return (stav)clientUser.DisplayStyle;

                if (clientUser.DisplayStyle == -1)
                    return (stav)serverUser.DisplayStyle;

                if (serverUser.DisplayStyle != clientUser.DisplayStyle)
                    return stav.staa;

                return (stav)serverUser.DisplayStyle;
            }
        }

        #endregion

        /// <summary>
        /// Never null after construction, because every setter either builds a new user or falls
        /// back to admin.
        /// </summary>
        private cytaRioUser serverUser;
        private PdaClientUser clientUser;
    }
}
