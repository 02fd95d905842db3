/*
 * Puts a user-management tree in a form and connects it to two user providers, a PDA one and an HD
 * one, passing the tree only those whose HasProvider is true. The IPC client's connection and
 * token events all lead to RefreshState, which moves to the UI thread, restarts editing on the
 * tree and calls UpdateInfo to reset the two status icons and labels. OnLoad restores the window
 * and splitter layout and starts editing; OnClosing stores that layout and stops editing. Dispose
 * removes the event subscriptions and disposes both providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;

using qualelia.Client;
using qualelia.Utility;
using qualelia.Data;
using qualelia.User;
using qualelia.User.Forms;
using qualelia.User.Forms.Controls;
using qualelia.Processing;
using System.Drawing;
using openLAComponents;
using qualelia.Properties;

using hd = qualelia.HD.Common;

namespace qualelia.Client
{
    public partial class UserManagementForm : Form
    {
        /// <summary>
        /// Context key for the extra current-user node added in OnBeforeFillingTree; CreateControl
        /// matches this key to build that node's editor.
        /// </summary>
        const string CURRENT_USER = "CurrentUser";
        ClientInstanceControl m_icc;
        UserManagementControl m_tree;
        PdaUserProvider pdaUserProvider;
        HdUserProvider hdUserProvider;
        public UserManagementForm(ClientInstanceControl icc)
        {
            InitializeComponent();
            m_icc = icc;
            // Dispose removes each of these three subscriptions with a new delegate; a delegate
            // over the same instance method compares equal, so -= removes the one added here.
            icc.m_ipcClient.ConnectionChanged += new ibaan(OnConnectionChanged);
            icc.m_ipcClient.TokenRenewed += new TokenEventHandler(ipcClient_TokenChanged);
            icc.m_ipcClient.TokenRenewFailed += new TokenEventHandler(ipcClient_TokenChanged);
            
            m_tree = new UserManagementControl();
            m_tree.Dock = DockStyle.Fill;
            pnlUsers.Controls.Add(m_tree);

            List<IUserProvider> providers = new List<IUserProvider>();

            pdaUserProvider = new PdaUserProvider(icc);
            pdaUserProvider.ProvidersChanged += OnProvidersChanged;
            // The tree raises this with a node's context string; CreateControl returns a control
            // only for CURRENT_USER and null for any other context.
            pdaUserProvider.ControlRequested += new Func<string, Control>(CreateControl);

            // A provider without a backing provider stays out of the list given to the tree, and
            // its info icon and label are hidden.
            if (pdaUserProvider.HasProvider)
            {
                providers.Add(pdaUserProvider);
            }
            else
            {
                picInfoPda.Visible = false;
                lblInfoPda.Visible = false;
            }

            hdUserProvider = new HdUserProvider(icc);

            hdUserProvider.ProvidersChanged += OnProvidersChanged;
            if (hdUserProvider.HasProvider)
            {
                providers.Add(hdUserProvider);
                // When the PDA row is hidden, the HD icon and label move into its position so no
                // empty row shows above them.
                if (!pdaUserProvider.HasProvider)
                {
                    picInfoHd.Location = picInfoPda.Location;
                    lblInfoHd.Location = lblInfoPda.Location;
                }
            }
            else
            {
                picInfoHd.Visible = false;
                lblInfoHd.Visible = false;
            }

            // Gets only the providers that passed the HasProvider checks above, so the list may be
            // empty.
            m_tree.Initialize(providers);

            m_tree.BeforeFillingTree += new EventHandler(OnBeforeFillingTree);
            m_tree.CloseButton.Visible = true;
            m_tree.CloseButton.Click += new EventHandler(btnClose_Click);

            m_tree.SaveLayoutButton.Visible = true;
            m_tree.SaveLayoutButton.Click += new EventHandler(btnSaveLayout_Click);

            // The tree calls this to ask whether saving the layout is permitted for a given
            // provider and user.
            m_tree.IsSaveLayoutAllowed += new Func<IUserProvider, IUser, bool>(umTree_IsSaveLayoutAllowed);

            // Escape triggers the close button, and its handler sets DialogResult to Cancel.
            this.CancelButton = m_tree.CloseButton;
            // With exactly one provider only one info row is visible, so the panel grows upward by
            // one row; e.g. an icon 16 high and a label 20 high move Top up by 20 and add 20 to
            // Height. With no provider both rows are hidden and the panel keeps its size.
            if (providers.Count == 1)
            {
                int height = Math.Max(picInfoPda.Height, lblInfoPda.Height);
                pnlUsers.Top -= height;
                pnlUsers.Height += height;
            }
        }

        /// <summary>
        /// Only managed disposal does work here: it releases designer components, detaches from the
        /// IPC client so its events stop reaching this form, and disposes both providers, including
        /// one that was not passed to the tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                m_icc.m_ipcClient.ConnectionChanged -= new ibaan(OnConnectionChanged);
                m_icc.m_ipcClient.TokenRenewed -= new TokenEventHandler(ipcClient_TokenChanged);
                m_icc.m_ipcClient.TokenRenewFailed -= new TokenEventHandler(ipcClient_TokenChanged);
                pdaUserProvider.Dispose();
                hdUserProvider.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            // Holding Shift while the form opens skips restoring the saved window state and tree
            // width, so designer defaults apply.
            if ((ModifierKeys & Keys.Shift) != Keys.Shift)
            {
                FormStateSerializer.LoadSettings(this, "UserManagement");
                // The current splitter distance is the fallback when no TreeWidth value is stored.
                m_tree.SplitterDistance = Profiler.ReadProfileInt("UserManagement", "TreeWidth", m_tree.SplitterDistance);
            }

            // Editing starts after the layout is restored; UpdateInfo then fills both status rows.
            m_tree.StartEditing();
            UpdateInfo();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Settings are saved and editing stops after base.OnClosing, whatever e.Cancel holds
            // afterwards.
            base.OnClosing(e);

            FormStateSerializer.SaveSettings(this, "UserManagement");
            Profiler.WriteProfileInt("UserManagement", "TreeWidth", m_tree.SplitterDistance);
            m_tree.StopEditing();
        }

        void OnBeforeFillingTree(object sender, EventArgs e)
        {
            // The current-user node is bound to pdaUserProvider under CURRENT_USER, which
            // CreateControl turns into a CurrentUserControl.
            m_tree.AddNode(qualelia.Client.Properties.Resources.client16, 17, pdaUserProvider, null, UserContext.CurrentUser, CURRENT_USER);
        }

        Control CreateControl(string context)
        {
            if (context == CURRENT_USER)
            {
                // The current-user editor receives both providers.
                return new CurrentUserControl(pdaUserProvider, hdUserProvider);
            }
            return null;
        }

        /// <summary>
        /// Returns false for a null provider, for a provider with no logged-in user, or for any
        /// provider other than the two fields. It returns true for a user with user administration
        /// rights; otherwise the provider-specific save-layout right decides.
        /// </summary>
        bool umTree_IsSaveLayoutAllowed(IUserProvider provider, IUser user)
        {
            var prov_user = provider?.GetLoggedInUser();
            if (prov_user == null)
                return false;

            if (prov_user.HasUserAdministrationRight)
                return true;

            if (provider == pdaUserProvider)
                return pdaUserProvider.HasRight(prov_user, PdaClientRightsFlag.SaveLayoutOnServer);
            if (provider == hdUserProvider)
                return hdUserProvider.HasRight(prov_user, hd.PdaClientUser.ClientFlags.UserManagement_SaveLayout);

            return false;
        }

        void btnSaveLayout_Click(object sender, EventArgs e)
        {
            m_icc.ForceSaveLayoutOnExit(this, e);
        }

        void btnClose_Click(object sender, EventArgs e)
        {
            // For a form shown with ShowDialog, setting DialogResult closes it, and OnClosing then
            // runs.
            this.DialogResult = DialogResult.Cancel;
        }

        void OnProvidersChanged(object sender, EventArgs e)
        {
            UpdateInfo();
        }

        /// <summary>
        /// Each status row has three states: not connected; administrator, with the lock icon when
        /// protection is active and the not-active text otherwise; or ordinary user, where the text
        /// names the user and uses a separate resource for domain users.
        /// </summary>
        void UpdateInfo()
        {
            if (!m_icc.m_ipcClient.Connected)
            {
                picInfoPda.Image = qualelia.Client.Properties.Resources.UMConnectIcon;
                lblInfoPda.Text = ClientResources.GetResString("UMPdaNotConnected");
            }
            else if (m_icc.m_ipcClient.m_user.HasRight(PdaServerRightsFlag.UserAdministration))
            {
                if (m_icc.m_ipcClient.IsPasswordProtected())
                {
                    picInfoPda.Image = qualelia.Client.Properties.Resources.UMLock;
                    lblInfoPda.Text = ClientResources.getFormat("UMActiveAdmin", "cytaRio");
                }
                else
                {
                    picInfoPda.Image = qualelia.Client.Properties.Resources.UMConnectIcon;
                    lblInfoPda.Text = ClientResources.getFormat("UMNotActive", "cytaRio");
                }
            }
            else
            {
                picInfoPda.Image = qualelia.Client.Properties.Resources.UMConnectIcon;
                if (m_icc.m_ipcClient.m_user is CytaRioADFinalUser)
                    lblInfoPda.Text = ClientResources.getFormat("UMActiveDomainUser", "cytaRio", m_icc.m_ipcClient.m_user.UserName, qualelia.Client.Properties.Resources.UMActiveDomainUsersName);
                else
                    lblInfoPda.Text = ClientResources.getFormat("UMActiveNormalUser", "cytaRio", m_icc.m_ipcClient.m_user.UserName, qualelia.Client.Properties.Resources.UMActiveDomainUsersName);
            }

            // A missing HdReader counts as not connected.
            if (m_icc.HdReader == null || !m_icc.HdReader.IsConnected())
            {
                picInfoHd.Image = qualelia.Client.Properties.Resources.UMConnectIcon;
                lblInfoHd.Text = ClientResources.GetResString("UMHdNotConnected");
            }
            else if (m_hdUser.HasRight(hd.PdaClientUser.ServerFlags.UserManagement_Administration))
            {
                // Any exception from IsActive is ignored, and the HD row then shows as not locked.
                bool locked = false;
                try
                {
                    locked = m_icc.HdReader.UserManager.IsActive();
                }
                catch { }

                if (locked)
                {
                    picInfoHd.Image = qualelia.Client.Properties.Resources.UMLock;
                    lblInfoHd.Text = ClientResources.getFormat("UMActiveAdmin", "qualeliaHD");
                }
                else
                {
                    picInfoHd.Image = qualelia.Client.Properties.Resources.UMConnectIcon;
                    lblInfoHd.Text = ClientResources.getFormat("UMNotActive", "qualeliaHD");
                }
            }
            else
            {
                picInfoHd.Image = qualelia.Client.Properties.Resources.UMConnectIcon;
                if (m_hdUser is hd.PdaClientADFinalUser)
                    lblInfoHd.Text = ClientResources.getFormat("UMActiveDomainUser", "qualeliaHD", ((hd.HdUser)m_hdUser).UserName, qualelia.Client.Properties.Resources.UMActiveDomainUsersName);
                else
                    lblInfoHd.Text = ClientResources.getFormat("UMActiveNormalUser", "qualeliaHD", ((hd.HdUser)m_hdUser).UserName, qualelia.Client.Properties.Resources.UMActiveDomainUsersName);
            }
        }

        /// <summary>
        /// A successful and a failed token renewal both refresh the form.
        /// </summary>
        void ipcClient_TokenChanged(object sender, TokenEventArgs e)
        {
            RefreshState();
        }

        void OnConnectionChanged(object sender, ibaam e)
        {
            RefreshState();
        }

        /// <summary>
        /// IPC events may arrive on another thread. After disposal this does nothing; off the UI
        /// thread it queues itself with BeginInvoke, so controls are only touched on their own
        /// thread.
        /// </summary>
        void RefreshState()
        {
            if (IsDisposed)
                return;

            if (InvokeRequired)
            {
                BeginInvoke(new Action(RefreshState));
                return;
            }

            // Editing stops and starts again so it restarts under the changed connection or token.
            m_tree.StopEditing();
            m_tree.StartEditing();
            UpdateInfo();
        }
    }
}
