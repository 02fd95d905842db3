/*
 * Answers user, server and connection questions for a parent that holds two kinds of client
 * control, named Pda and Hd. It lists users from both sides and builds UserInfo for each side's
 * logged-on user. That UserInfo is cached and reused while the user name stays the same.
 * OnUserInfoChanged clears both caches and raises OnUserChanged. Server and connection queries
 * treat a missing control as an empty string or false.
 */
using System;
using System.Collections.Generic;
using qualelia.Client.View;
using qualelia.HD.Common;

namespace qualelia.Client
{
    public class ibacr : IUserInfoProvider
    {
        ClientInstanceControl _parent;

        UserInfo _cachedUserPda;
        UserInfo _cachedUserHd;

        public event EventHandler OnUserChanged;

        public ibacr(ClientInstanceControl parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Pda users come first, then Hd users, and anonymous Hd users are skipped. Any exception
        /// is swallowed and the list built so far is returned, so a failure in the Hd part still
        /// yields the Pda users.
        /// </summary>
        public List<UserInfo> GetUsers()
        {
            var retList = new List<UserInfo>();
            try
            {
                if (_parent.PdafileClientControl != null)
                {
                    var users = _parent.PdafileClientControl.GetUsers();
                    foreach (var user in users)
                    {
                        retList.Add(new UserInfo(UserType.Pda, user.UserName, null));
                    }
                }

                if (_parent.HdControl != null)
                {
                    var hdUsers = _parent.HdControl.UserManager.GetAllUsers();
                    if (hdUsers != null)
                    {
                        foreach (var user in hdUsers)
                        {
                            PdaClientUser pdaUser = user as PdaClientUser;
                            if (pdaUser != null && pdaUser.IsAnonymous)
                                continue;

                            retList.Add(new UserInfo(UserType.Hd, user.UserName, null));
                        }
                    }
                }
            }
            catch { }
            return retList;
        }

        /// <summary>
        /// The cached entry is rebuilt only when the logged-on user name differs from it. Group
        /// membership is filled in only when the user is a CytaRioADFinalUser.
        /// </summary>
        public UserInfo CurrentUserPda
        {
            get
            {
                var user = _parent.PdafileClientControl.GetLoggedOnUser();
                if (_cachedUserPda != null && _cachedUserPda.Name == user.UserName)
                    return _cachedUserPda;

                var userInfo = user as CytaRioADFinalUser;
                if (userInfo != null)
                    _cachedUserPda = new UserInfo(UserType.Pda, user.UserName, userInfo.MemberOf);
                else
                    _cachedUserPda = new UserInfo(UserType.Pda, user.UserName, null);

                return _cachedUserPda;
            }
        }

        public UserInfo CurrentUserHd
        {
            get
            {
                PdaClientUser user = _parent?.HdControl?.UserManager?.GetCurrentUser() as PdaClientUser;
                if (_cachedUserHd != null && _cachedUserHd.Name == user.UserName)
                    return _cachedUserHd;

                // Group membership is taken only when the current user is a PdaClientADFinalUser;
                // otherwise it is null.
                var userInfo = user as PdaClientADFinalUser;
                if (userInfo != null)
                    _cachedUserHd = new UserInfo(UserType.Hd, user.UserName, userInfo.MemberOf);
                else
                    _cachedUserHd = new UserInfo(UserType.Hd, user.UserName, null);

                return _cachedUserHd;
            }
        }

        public string CurrentServerPda
        {
            get
            {
                return _parent?.PdafileClientControl?.ServerName ?? "";
            }
        }

        public string CurrentServerHd
        {
            get
            {
                return _parent?.HdControl?.ServerHost ?? "";
            }
        }

        public bool IsPdaConnected
        {
            get
            {
                // Comparing with true turns a null from a missing control into false.
                return _parent?.PdafileClientControl?.Connected == true;
            }
        }

        public bool IsHdConnected
        {
            get
            {
                return _parent?.HdControl?.IsConnected() == true;
            }
        }

        /// <summary>
        /// Rights are checked against the Pda side only; a missing Pda control means no right.
        /// </summary>
        public bool HasRight(UserRights userRight)
        {
            return _parent?.PdafileClientControl?.HasRight(userRight) == true;
        }

        /// <summary>
        /// Clearing both caches forces the next CurrentUserPda or CurrentUserHd read to rebuild,
        /// which matters when group membership changes but the user name does not.
        /// </summary>
        public void OnUserInfoChanged()
        {
            _cachedUserPda = null;
            _cachedUserHd = null;
            OnUserChanged?.Invoke(this, EventArgs.Empty);
        }    
    }

}
