/*
 * Gives the built-in Administrators group full control of a key under HKEY_LOCAL_MACHINE for as
 * long as the object lives. The constructor records the rights of the first access rule that names
 * the group, then sets a FullControl allow rule and writes the ACL back. Dispose reopens the key
 * and sets the recorded rights again, but only if that change succeeded. It is meant for a using
 * block, and the key has to be opened again in Dispose because the first handle is closed when the
 * constructor ends.
 */
using System;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;

namespace qualelia.Installer.FOBDNetwork
{
    class RegistryKeyWithOwnership: IDisposable
    {
        private static SecurityIdentifier adminGroup = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
        private bool bResetPermissions;
        private string regPath;
        /// <summary>
        /// If no rule names the group, Dispose writes ChangePermissions.
        /// </summary>
        RegistryRights oldRights = RegistryRights.ChangePermissions;
        public RegistryKeyWithOwnership(string regPath)
        {
            this.regPath = regPath;
            // Opening with ReadPermissions and ChangePermissions is enough to read and rewrite the key's ACL; the
            // caller must already hold those rights or the open fails.
            using (var subKey = Registry.LocalMachine.OpenSubKey(regPath, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ReadPermissions | RegistryRights.ChangePermissions))
            {
                var security = subKey.GetAccessControl();
                // Both explicit and inherited rules are searched; the first match wins, whatever
                // its allow or deny type.
                foreach (RegistryAccessRule rule in security.GetAccessRules(true, true, typeof(SecurityIdentifier)))
                {
                    if (rule.IdentityReference == adminGroup)
                    {
                        oldRights = rule.RegistryRights;
                        break;
                    }
                }
                var addRule = new RegistryAccessRule(adminGroup, RegistryRights.FullControl, AccessControlType.Allow);
                // Set replaces the group's existing allow rules with this single rule; the out
                // flag is true when the change succeeded.
                security.ModifyAccessRule(AccessControlModification.Set, addRule, out bResetPermissions);
                subKey.SetAccessControl(security);
            }
        }
        
        public void Dispose()
        {
            if (bResetPermissions)
            {
                using (var subKey = Registry.LocalMachine.OpenSubKey(regPath, RegistryKeyPermissionCheck.ReadWriteSubTree, RegistryRights.ReadPermissions | RegistryRights.ChangePermissions))
                {
                    var security = subKey.GetAccessControl();
                    var resetRule = new RegistryAccessRule(adminGroup, oldRights, AccessControlType.Allow);
                    // Reusing the flag means a second Dispose resets again only if this reset also
                    // succeeded.
                    security.ModifyAccessRule(AccessControlModification.Set, resetRule, out bResetPermissions);
                    subKey.SetAccessControl(security);
                }                    
            }
        }        
    }
}
