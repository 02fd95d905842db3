/*
 * Holds a PDA user (cytaRioUser) and an HD user (hd.PdaClientUser), both starting as Admin, and
 * merges them into effective rights and settings. Each Set method replaces one side: directly,
 * where null means Admin, or from ServerInfo by building a user from the current Windows account
 * or the configured name and then giving it Admin's client and server rights. HasRight,
 * InactivityTimeout and DisplayStyle combine the two sides.
 */
using System;

using qualelia.Data;

using hd = qualelia.HD.Common;

namespace qualelia.Client
{
    public class UserRight
    {
        cytaRioUser m_rights;
        hd.PdaClientUser m_rightsHd;

        public UserRight()
        {
            m_rights = cytaRioUser.Admin;
            m_rightsHd = hd.PdaClientUser.Admin;
        }

        public cytaRioUser PdaUserRights
        {
            get
            {
                return m_rights;
            }
        }

        public void SetPdaRights(cytaRioUser rights)
        {
            // Null resets this side to Admin.
            m_rights = rights == null ? cytaRioUser.Admin : rights;
        }

        public void SetPdaRights(ServerInfo info)
        {
            if (info.UseCurrentWindowsUser)
            {
                string domain, user, sid;
                // When the current Windows user cannot be determined, this side becomes the Admin
                // object itself.
                if (qualelia.User.ADHelper.GetCurrentWindowsUser(out domain, out user, out sid))
                     m_rights = new CytaRioADUser(domain,user,sid,false);
                else
                     m_rights = cytaRioUser.Admin;
                
            }
            else
            {
                string domain, user;
                // A name that splits into domain and user becomes an AD user with an empty sid;
                // any other name becomes a plain user with the name as given.
                if (qualelia.User.ADHelper.SplitADName(info.UserName, out domain, out user))
                    m_rights = new CytaRioADUser(domain, user,"", false);
                else
                    m_rights =  new cytaRioUser(info.UserName);
            }

            // Whatever user was built, it then gets Admin's client and server rights, so the
            // identity changes but the rights stay Admin's.
            m_rights.ClientRights = cytaRioUser.Admin.ClientRights;
            m_rights.ServerRights = cytaRioUser.Admin.ServerRights;                        
        }

        public hd.PdaClientUser HdUserRights
        {
            get
            {
                return m_rightsHd;
            }
        }

        public void SetHdRights(hd.PdaClientUser rights)
        {
            // As in the PDA setter, null resets this side to Admin.
            m_rightsHd = rights == null ? hd.PdaClientUser.Admin : rights;            
        }

        public void SetHdRights(ServerInfo info)
        {
            if (info.UseCurrentWindowsUser)
            {
                string domain, user, sid;
                if (qualelia.User.ADHelper.GetCurrentWindowsUser(out domain, out user, out sid))
                    m_rightsHd = new hd.PdaClientADUser(domain, user, sid, false);
                else
                    m_rightsHd = hd.PdaClientUser.Admin;

            }
            else
            {
                string domain, user;
                if (qualelia.User.ADHelper.SplitADName(info.UserName, out domain, out user))
                    m_rightsHd = new hd.PdaClientADUser(domain, user, "", false);
                else
                    m_rightsHd = new hd.PdaClientUser(info.UserName);
            }
            
            // As on the PDA side, the built HD user gets Admin's client and server rights.
            m_rightsHd.ClientRights = hd.PdaClientUser.Admin.ClientRights;
            m_rightsHd.ServerRights = hd.PdaClientUser.Admin.ServerRights;
        }

        /// <summary>
        /// A flag counts only if all its bits are set in both sides' client rights; e.g. PDA
        /// 0b0110, HD 0b0011 and flag 0b0010 give 0b0010, so true, while flag 0b0100 gives 0, so
        /// false.
        /// </summary>
        public bool HasRight(PdaClientRightsFlag flag)
        {
            return (((int)m_rights.ClientRights) & ((int)m_rightsHd.ClientRights) & ((int)flag)) == ((int)flag);
        }

        /// <summary>
        /// Zero on one side lets the other side's value stand; otherwise the smaller value wins,
        /// e.g. 0 and 300 give 300, and 600 and 300 give 300.
        /// </summary>
        public int InactivityTimeout
        {
            get
            {
                if (m_rights.InactivityTimeout == 0)
                    return m_rightsHd.InactivityTimeout;
                if (m_rightsHd.InactivityTimeout == 0)
                    return m_rights.InactivityTimeout;

                return Math.Min(m_rights.InactivityTimeout, m_rightsHd.InactivityTimeout);
            }
        }

        public int InactivityTimeoutPda
        {
            get
            {
                return m_rights.DisconnectInactivityTimeout;
            }
        }

        public int InactivityTimeoutHd
        {
            get
            {
                return m_rightsHd.DisconnectInactivityTimeout;
            }
        }

        /// <summary>
        /// -1 marks an unset side, so the other side's value is used; e.g. PDA -1 and HD 2 give 2.
        /// When both are set and differ, the result is Full.
        /// </summary>
        public DisplayStyleFlags DisplayStyle
        {
            get
            {
                if (m_rights.DisplayStyle == -1)
                {
                    return (DisplayStyleFlags)m_rightsHd.DisplayStyle;
                }
                if (m_rightsHd.DisplayStyle == -1)
                {
                    return (DisplayStyleFlags)m_rights.DisplayStyle;
                }
                if (m_rights.DisplayStyle != m_rightsHd.DisplayStyle)
                {
                    return DisplayStyleFlags.Full;
                }
                return (DisplayStyleFlags)m_rights.DisplayStyle;
            }
        }
        
    }
}
