/*
 * Edits the PDA server and PDA client rights of a cytaRio user as rows of a rights grid. Each row
 * covers a bit mask inside one of two integer bitfields. LoadPermissions spreads a user's
 * ServerRights and ClientRights over the rows, and getLinqPdaRights gathers the rows back into two
 * integers for saving, for AD users and for XML serialization. DeserializeRights writes imported
 * values straight into the user and sets readonlyMode. That flag makes the next SavePermissions
 * send an update even when the grid matches the user.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.Properties;
using qualelia.HD.Client.User;
using qualelia.HD.Common;
using qualelia.User;
using qualelia.User.Forms;
using qualelia.User.Forms.Controls;
using qualelia.Controls;
using qualelia.Classes;
using DevExpress.XtraGrid.Views.Base;
using qualelia.Utility;
using System.Linq;
using System.Xml.Linq;

namespace qualelia.Client
{
    /// <summary>
    /// Controller between qualelia.User.Forms.Controls.UserRightsControl and the competent servers
    /// </summary>
    class PdaUserRightsControl : UserRightsControl
    {
        #region Private data
        /// <summary>
        /// Set by DeserializeRights and cleared by SavePermissions, so exactly the first save after
        /// an import is forced to write.
        /// </summary>
        bool readonlyMode = false;
        #endregion

        #region Initialization / Closing
        public PdaUserRightsControl() 
        { }

        public PdaUserRightsControl(PdaUserManagementProvider provider) : base(provider)
        {
        }

        /// <summary>
        /// Null when the base provider is not a PdaUserManagementProvider.
        /// </summary>
        protected PdaUserManagementProvider PdaProvider
        {
            get
            {
                return provider as PdaUserManagementProvider;
            }
        }

        /// <summary>
        /// PDA rows use single bits 1 to 64 of ServerRights; client rows use bits of ClientRights,
        /// and the masks within each scope do not overlap. The three list rows take multi-bit
        /// fields: 7168 is 1024+2048+4096, so post-trigger choices step by 1024 from 0 to 7168.
        /// 917504 is 131072*7, stepping by 131072. The monitoring field 114688 is
        /// 16384+32768+65536, whose values combine those bits, e.g. 49152 = 16384+32768.
        /// </summary>
        protected override void CreatePermissions()
        {
            permissions = new List<Permission>() {
            // ---------------- PDA rights -----------------
            new Permission(PermissionScope.PermissionScopePda, 1, 0,
                Resources.perm_Login, Resources.perm_LoginDetail),
            new Permission(PermissionScope.PermissionScopePda, 2, 0,
                Resources.perm_SignalManagement),
            new Permission(PermissionScope.PermissionScopePda, 4, 0,
                Resources.perm_LayoutDirectoryManagement),
            new Permission(PermissionScope.PermissionScopePda, 8, 0,
                Resources.perm_AssignClientToCpu),
            new Permission(PermissionScope.PermissionScopePda, 16, 0,
                Resources.perm_AssignClientToCpuAll),
            new Permission(PermissionScope.PermissionScopePda, 32, 0,
                Resources.perm_StreamAcquisition),
            new Permission(PermissionScope.PermissionScopePda, 64, 0,
                Resources.perm_ClientIndependent, Resources.perm_ClientIndependentDetail),

            // ---------------- PDA client rights -----------------
            new Permission(PermissionScope.PermissionScopePdaClient, 32, 0,
                Resources.perm_LostHdSignals, null, UserType.AllowUncheck, UserType.CytaRioUser),
            new Permission(PermissionScope.PermissionScopePdaClient, 8, 0,
                Resources.perm_HdConfig, Resources.perm_HdConfigDetail),
            new Permission(PermissionScope.PermissionScopePdaClient, 1, 0,
                Resources.perm_AdminHdRights, Resources.perm_AdminHdRightsDetails),
            new Permission(PermissionScope.PermissionScopePdaClient, 8192, 0,
                Resources.perm_AssignmentExpert, Resources.perm_AssignmentExpertDetail),
            new Permission(PermissionScope.PermissionScopePdaClient, 64, 0,
                Resources.perm_RecordScreenshot),
            new Permission(PermissionScope.PermissionScopePdaClient, 256, 0,
                Resources.perm_PdaMenus),
            new Permission(PermissionScope.PermissionScopePdaClient, 4, 0,
                Resources.perm_PdaTools),
            new Permission(PermissionScope.PermissionScopePdaClient, 2, 0,
                Resources.perm_EditCurrentControllers),
            new Permission(PermissionScope.PermissionScopePdaClient, 128, 0,
                Resources.perm_Layouts),
            new Permission(PermissionScope.PermissionScopePdaClient, 16, 0,
                Resources.perm_ViewBatchInfo),
            new PermissionWithList(PermissionScope.PermissionScopePdaClient, 7168, 0,
                new List<PermissionValue>() { 
                    new PermissionValue(0, Resources.perm_disabled),
                    new PermissionValue(1024, string.Format(Resources.perm_m, 5)),
                    new PermissionValue(2048, string.Format(Resources.perm_m, 10)),
                    new PermissionValue(3072, string.Format(Resources.perm_m, 30)),
                    new PermissionValue(4096, string.Format(Resources.perm_h, 1)),
                    new PermissionValue(5120, string.Format(Resources.perm_h, 4)),
                    new PermissionValue(6144, string.Format(Resources.perm_h, 8)),
                    new PermissionValue(7168, string.Format(Resources.perm_h, 24))
                }, Resources.perm_PostTrigger, Resources.perm_PostTriggerDetail,
                UserType.AllowUncheck | UserType.Local, UserType.All,
                PermissionCombineMode.UsersMaximum),
            new PermissionWithList(PermissionScope.PermissionScopePdaClient, 917504, 0,
                  new List<PermissionValue>()
                {
                    new PermissionValue(0, Resources.perm_disabled),
                    new PermissionValue(131072, string.Format(Resources.perm_m, 5)),
                    new PermissionValue(262144, string.Format(Resources.perm_m, 10)),
                    new PermissionValue(393216, string.Format(Resources.perm_m, 30)),
                    new PermissionValue(524288, string.Format(Resources.perm_h, 1)),
                    new PermissionValue(655360, string.Format(Resources.perm_h, 4)),
                    new PermissionValue(786432, string.Format(Resources.perm_h, 8)),
                    new PermissionValue(917504, string.Format(Resources.perm_h, 24))
                }, Resources.perm_Trigger, Resources.perm_TriggerDetail, 
                UserType.AllowUncheck | UserType.Local, UserType.All,
                PermissionCombineMode.UsersMaximum),
            new PermissionWithList(PermissionScope.PermissionScopePdaClient, 114688, 0,
            new List<PermissionValue>() {
                    new PermissionValue(0, Resources.perm_disabled),
                    new PermissionValue(16384, Resources.perm_On),
                    new PermissionValue(32768, Resources.perm_Off),
                    new PermissionValue(65536, Resources.perm_CanToggle),
                    new PermissionValue(49152, Resources.perm_OnOff),
                    new PermissionValue(81920, Resources.perm_OnCanToggle),
                    new PermissionValue(98304, Resources.perm_OffCanToggle)
                }, Resources.perm_MonitoringAlways, Resources.perm_MonitoringAlwaysDetails,
                UserType.AllowUncheck, UserType.All, PermissionCombineMode.UsersAlsoHigher),

            new Permission(PermissionScope.PermissionScopePdaClient, 512, 0,
                Resources.perm_ManualIECAssignment),
            new Permission(PermissionScope.PermissionScopePdaClient, 1048576, 0,
                Resources.perm_ClientRight20),
            new Permission(PermissionScope.PermissionScopePdaClient, 2097152, 0,
                Resources.perm_ClientRight21)
            };
        }
        #endregion

        #region Loading / saving
        /// <summary>
        /// A null or non-cytaRio user leaves pdauser null, so the loop throws on first access.
        /// </summary>
        protected override void LoadPermissions(IUser factory)
        {
            cytaRioUser pdauser = (factory as PdaUserManagementProvider.PdaUser)?.User;
            foreach (Permission i in permissions)
            {
                // The scope decides which bitfield a row reads; every row not in PDA scope reads
                // ClientRights.
                if (i.Scope == PermissionScope.PermissionScopePda)
                    i.SetPermission((int) pdauser.ServerRights);
                else
                    i.SetPermission((int) pdauser.ClientRights);
            }
        }

        protected override void SavePermissions(IUser user)
        {
            cytaRioUser pdauser = (user as PdaUserManagementProvider.PdaUser)?.User;
            int srvRights, clientRights;
            // Both integers are built from the current grid state and compared with the stored
            // user, so an unchanged grid causes no update unless readonlyMode is set.
            getLinqPdaRights(out srvRights, out clientRights);
            //check whether pda user permissions have been modified
            if (readonlyMode || srvRights != (int)pdauser.ServerRights || clientRights != (int)pdauser.ClientRights)
            {
                // Cleared here so later saves write only on a real change.
                readonlyMode = false;
                //set modified rights
                pdauser.ServerRights = (PdaServerRightsFlag)srvRights;
                pdauser.ClientRights = (PdaClientRightsFlag)clientRights;
                try
                {
                    // The new rights are already set on the user object before this call; a
                    // failure is only written to the debug log and not shown.
                    PdaProvider.UpdateUser(pdauser);
                }
                catch (Exception exp)
                {
                    qualelia.Logging.qualeliaLogger.DebugFormat("Error modifying cytaRio user {0}: {1}", (object)pdauser.UserName, (object)exp);
                }
            }
        }

        /// <summary>
        /// Both accumulators start at zero and each row adds its bits through GetPermission into
        /// the integer of its scope, so ServerRights and ClientRights are rebuilt from the grid
        /// alone.
        /// </summary>
        private void getLinqPdaRights(out int sr, out int cr)
        {
            sr = 0;
            cr = 0;
            foreach (Permission i in permissions)
            {
                if (i.Scope == PermissionScope.PermissionScopePda)
                    i.GetPermission(ref sr);
                else
                    i.GetPermission(ref cr);
            }
        }

        /// <summary>
        /// Looks up each SID in the provider's full AD user list. SIDs not found are skipped, and
        /// an empty list is returned when the provider has no list. The entry for the user being
        /// edited is replaced by a new object carrying the rights now in the grid, so unsaved edits
        /// show up. The result is sorted before it is returned.
        /// </summary>
        protected virtual List<CytaRioADUser> GetADUsers(List<String> sids)
        {
            // Null when the edited user is not an AD user.
            string userSid = (user as qualelia.User.IADUser)?.Sid;

            List<CytaRioADUser> nl = new List<CytaRioADUser>(sids.Count);
            List<CytaRioADUser> tmp = PdaProvider.GetAllADUsers();
            if (tmp != null)
            {
                foreach (String sid in sids)
                {
                    CytaRioADUser u = tmp.Find(delegate (CytaRioADUser ibaadu)
                    {
                        return ibaadu.Sid == sid;
                    });
                    if (u != null)
                    {
                        if (sid == userSid)
                        {
                            CytaRioADUser fu = (user as PdaUserManagementProvider.PdaADUser)?.ADUser;
                            if (fu != null)
                            {
                                // A new object is built instead of changing the entry found in the
                                // provider's list.
                                u = new CytaRioADUser(fu.Domain, fu.Name, fu.Sid, fu.IsGroup);
                                int tmpR, tmpCr;
                                this.getLinqPdaRights(out tmpR, out tmpCr);
                                u.ServerRights = (PdaServerRightsFlag)tmpR;
                                u.ClientRights = (PdaClientRightsFlag)tmpCr;
                            }
                        }
                        nl.Add(u);
                    }
                }
            }
            nl.Sort();
            return nl;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serializes the grid state, not the stored user; for sr = 3 and cr = 128 the result is a
        /// Rights root holding PdaServerRights 3 and PdaClientRights 128.
        /// </summary>
        protected override string SerializeRights()
        {
            int sr, cr;
            this.getLinqPdaRights(out sr, out cr);
            XDocument rightsDoc = new XDocument(

                new XElement("Rights",
                    new XElement("PdaServerRights", sr),
                    new XElement("PdaClientRights", cr)
                )
            );
            return rightsDoc.ToString();
        }

        /// <summary>
        /// Returns false when the edited user is not a PDA user or the root is not Rights;
        /// malformed XML makes XDocument.Parse throw. A missing, empty or non-numeric element
        /// leaves that bitfield unchanged. The values go into the user object, not into the grid
        /// rows.
        /// </summary>
        protected override bool DeserializeRights(string data)
        {
            cytaRioUser pda_user = (user as PdaUserManagementProvider.PdaUser)?.User;
            if (pda_user == null)
                return false;

            XDocument doc = XDocument.Parse(data);
            if (doc.Root.Name != "Rights")
                return false;

            string sr_text = doc.Root.Element("PdaServerRights")?.Value;
            if (!String.IsNullOrEmpty(sr_text))
            {
                if (int.TryParse(sr_text, out int sr))
                    pda_user.ServerRights = (PdaServerRightsFlag)sr;
            }

            string cr_text = doc.Root.Element("PdaClientRights")?.Value;
            if (!String.IsNullOrEmpty(cr_text))
            {
                if (int.TryParse(cr_text, out int cr))
                    pda_user.ClientRights = (PdaClientRightsFlag)cr;
            }

            // Forces the next SavePermissions to push these rights to the server.
            readonlyMode = true;
            return true;
        }



        #endregion
    }
}
