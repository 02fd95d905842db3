/*
 * Supports domain logins: AdErrorCode names why one failed, and AdException carries that code
 * together with the domain this computer is joined in. ADHelper converts SIDs to their binary
 * form, reads the current Windows login and checks a user's membership in the groups mapped on the
 * camera server. TryGetGroupMembership checks its inputs, opens a domain context, validates the
 * password if one is given, finds the user and matches its authorization group SIDs against the
 * mapped groups by index. Each failure inside it reaches the caller as an AdException, with
 * unexpected exceptions wrapped as UnknownError.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Net.NetworkInformation;
using System.Security.Principal;

namespace qualelia.CaptureCAM.Utility.AD
{
    /// <summary>Why a domain login failed; the names match the DomainLogin_* texts of the resources.</summary>
    public enum AdErrorCode
    {
        /// <summary>
        /// Catch-all code for unexpected exceptions in TryGetGroupMembership.
        /// </summary>
        UnknownError = 0,
        BadLogin,
        ComputerNotJoinedInADomain,
        DomainNotFoundFromCurr,
        NoData,
        SecurityError,
        UnknownUser,
        WindowsPrincipalError,
        WinUserNotOnDomain
    }

    public class AdException : Exception
    {
        /// <summary>
        /// The exception message is the code's name, e.g. "BadLogin".
        /// </summary>
        public AdException(AdErrorCode code, string joinedDomain, Exception inner = null)
            : base(code.ToString(), inner)
        {
            ErrorCode = code;
            JoinedDomain = joinedDomain;
        }

        public AdErrorCode ErrorCode { get; private set; }

        /// <summary>The domain this computer is joined in (empty when none).</summary>
        public string JoinedDomain { get; private set; }
    }

    /// <summary>Domain account helpers: SIDs as bytes, the current Windows login, mapped group membership.</summary>
    public static class ADHelper
    {
        /// <summary>A domain group mapped on the camera server.</summary>
        public class ADGroup
        {
            public ADGroup(string name, string domain, string sid)
            {
                Name = name;
                Domain = domain;
                SID = sid;
            }

            public string Name { get; private set; }
            public string Domain { get; private set; }
            public string SID { get; private set; }
        }

        /// <summary>
        /// bytes keeps its value when false is returned for an empty or malformed SID string.
        /// </summary>
        public static bool TryGetSidBytes(string sid, ref byte[] bytes)
        {
            if (string.IsNullOrEmpty(sid))
                return false;
            try
            {
                // The SecurityIdentifier constructor throws ArgumentException for a malformed SID
                // string, which becomes false below.
                return TryGetSidBytes(new SecurityIdentifier(sid), out bytes);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public static bool TryGetSidBytes(SecurityIdentifier sid, out byte[] bytes)
        {
            bytes = null;
            if (sid == null)
                return false;
            // The array is sized to the SID's binary length and filled from offset 0.
            bytes = new byte[sid.BinaryLength];
            sid.GetBinaryForm(bytes, 0);
            return true;
        }

        /// <summary>The logged-in Windows account as "DOMAIN\user" (the plain user name off a domain).</summary>
        public static bool TryGetCurrentWindowsLogin(out string login, out Exception error)
        {
            login = null;
            error = null;
            try
            {
                using (WindowsIdentity id = WindowsIdentity.GetCurrent())
                    login = id.Name;
                // An empty name gives false with error still null.
                return !string.IsNullOrEmpty(login);
            }
            catch (Exception e)
            {
                // Any exception is handed to the caller instead of thrown.
                error = e;
                return false;
            }
        }

        static string JoinedDomain()
        {
            try
            {
                // The machine's domain name, coalesced to empty when null; any failure also gives
                // empty.
                return IPGlobalProperties.GetIPGlobalProperties().DomainName ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Logs the user in at the domain and finds which of the given groups it belongs to: sids maps
        /// the index in groups to the group's SID. False when it belongs to none of them; failures of
        /// the domain login throw an AdException.
        /// </summary>
        public static bool TryGetGroupMembership(string domain, string userName, string password, List<ADGroup> groups,
            Action<string> log, out Dictionary<int, SecurityIdentifier> sids, out SecurityIdentifier userSid)
        {
            // Outputs are set before the checks so they are defined on every path that returns.
            sids = new Dictionary<int, SecurityIdentifier>();
            userSid = null;
            // Looked up once and attached to every AdException thrown below.
            string joined = JoinedDomain();
            if (string.IsNullOrEmpty(domain))
                throw new AdException(AdErrorCode.ComputerNotJoinedInADomain, joined);
            if (string.IsNullOrEmpty(userName))
                throw new AdException(AdErrorCode.NoData, joined);
            try
            {
                // Without a password the context uses the credentials of the running process, as
                // in single sign-on.
                using (var context = string.IsNullOrEmpty(password)
                    ? new PrincipalContext(ContextType.Domain, domain)
                    : new PrincipalContext(ContextType.Domain, domain, userName, password))
                {
                    // Validated only when a password is given; a wrong one gives BadLogin.
                    if (!string.IsNullOrEmpty(password) && !context.ValidateCredentials(userName, password))
                        throw new AdException(AdErrorCode.BadLogin, joined);
                    using (UserPrincipal user = UserPrincipal.FindByIdentity(context, userName))
                    {
                        if (user == null)
                            throw new AdException(AdErrorCode.UnknownUser, joined);
                        userSid = user.Sid;
                        var memberOf = new HashSet<SecurityIdentifier>();
                        // GetAuthorizationGroups also yields groups the user belongs to through
                        // other groups; entries without a SID are skipped.
                        foreach (Principal g in user.GetAuthorizationGroups())
                            if (g.Sid != null)
                                memberOf.Add(g.Sid);
                        log?.Invoke(string.Format("User {0}\\{1} is in {2} groups", domain, userName, memberOf.Count));
                        // Keys are indices into groups: with groups A, B, C and the user in A and
                        // C, sids gets 0 and 2 and the method returns true.
                        for (int i = 0; i < groups.Count; i++)
                        {
                            SecurityIdentifier sid;
                            // A mapped group with a malformed SID is logged and skipped instead of
                            // failing the login.
                            try { sid = new SecurityIdentifier(groups[i].SID); }
                            catch (ArgumentException) { log?.Invoke(string.Format("Invalid SID <<{0}>> of group {1}", groups[i].SID, groups[i].Name)); continue; }
                            if (memberOf.Contains(sid))
                                sids.Add(i, sid);
                        }
                    }
                }
            }
            catch (AdException)
            {
                // Rethrown as is, since the general catch below would otherwise turn BadLogin or
                // UnknownUser into UnknownError.
                throw;
            }
            catch (PrincipalServerDownException e)
            {
                // Domain controller not reachable.
                throw new AdException(AdErrorCode.DomainNotFoundFromCurr, joined, e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new AdException(AdErrorCode.SecurityError, joined, e);
            }
            catch (Exception e)
            {
                // Every other exception is wrapped with the original as inner exception.
                throw new AdException(AdErrorCode.UnknownError, joined, e);
            }
            // userSid can be set even when false is returned because no mapped group matched.
            return sids.Count > 0;
        }
    }
}
