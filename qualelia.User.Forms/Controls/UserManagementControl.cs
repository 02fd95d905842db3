/*
 * Shows a tree of user providers with their users and one domain node per provider, a panel on the
 * right for the selected node, and a row of action buttons. Initialize registers the providers and
 * subscribes to their tree-changed events. StartEditing asks each connected provider for the right
 * to edit and keeps the ones that agreed in a set; that set decides which panels are read-only and
 * which buttons are enabled. FillTree rebuilds the whole tree from the providers and restores the
 * selection by its path. Every button action runs through Run, which turns exceptions into a
 * warning box and refills the tree afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.User;

namespace qualelia.User.Forms.Controls
{
    /// <summary>What a node of the user management tree stands for.</summary>
    public enum UserContext { Provider, User, ADConnection, CurrentUser }

    /// <summary>
    /// The user management: a tree of the providers (servers) and their users, the panel of the
    /// selected node and the actions on users. Every change is a call to the provider, i.e. to its
    /// server, which checks the rights of the logged-in user; editing needs the server's consent
    /// (StartEditing).
    /// </summary>
    public class UserManagementControl : UserControl
    {
        /// <summary>
        /// Stored in each tree node's Tag. It ties the node to its provider, its user (null on
        /// provider and domain nodes), its kind, and the tag by which the provider supplies the
        /// panel; a null ControlTag shows no panel.
        /// </summary>
        class NodeInfo
        {
            public IUserProvider Provider;
            public IUser User;
            public UserContext Context;
            public string ControlTag;
        }

        /// <summary>
        /// FixedPanel.Panel1 keeps the tree's width when the control is resized; Panel2 holds the
        /// panel of the selected node.
        /// </summary>
        readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1, SplitterDistance = 220 };
        readonly UserTreeView tree = new UserTreeView { Dock = DockStyle.Fill };
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.LeftToRight, Padding = new Padding(2) };
        /// <summary>
        /// The buttons are created in the constructor in this order, which is also their
        /// left-to-right order in the flow panel.
        /// </summary>
        readonly Button btnAddUser, btnAddADUser, btnRemove, btnPassword, btnLogin, btnImport, btnExport;
        /// <summary>
        /// Kept in the order of Initialize; FillTree adds provider nodes in this order, after any
        /// nodes added from BeforeFillingTree.
        /// </summary>
        readonly List<IUserProvider> providers = new List<IUserProvider>();
        /// <summary>
        /// Providers whose StartEditing returned true and whose StopEditing has not been called
        /// since. A provider missing here gets a read-only rights panel and disabled edit buttons.
        /// </summary>
        readonly HashSet<IUserProvider> editing = new HashSet<IUserProvider>();
        /// <summary>
        /// The panel now in Panel2, or null; ShowControl compares against it so the same control is
        /// not removed and added again.
        /// </summary>
        Control shownControl;

        /// <summary>
        /// Raised in FillTree right after the nodes are cleared, so handlers can call AddNode to
        /// put their own nodes ahead of the provider nodes.
        /// </summary>
        public event EventHandler BeforeFillingTree;
        /// <summary>Asked whether the layout may be saved for the selected provider and user.</summary>
        public event Func<IUserProvider, IUser, bool> IsSaveLayoutAllowed;

        public UserManagementControl()
        {
            // Each action is wrapped by Run. Its exceptions become a warning box, and the tree is
            // refilled after every click, including when a dialog was cancelled.
            btnAddUser = AddButton("Add user...", OnAddUser);
            btnAddADUser = AddButton("Add domain user...", OnAddADUser);
            btnRemove = AddButton("Remove", OnRemove);
            btnPassword = AddButton("Password...", OnChangePassword);
            btnLogin = AddButton("Log in...", OnLogin);
            btnImport = AddButton("Import...", OnImport);
            btnExport = AddButton("Export...", OnExport);
            // Save layout and Close get no action here. The owner attaches Click handlers through
            // the properties, and the buttons stay hidden until the owner shows them.
            SaveLayoutButton = AddButton("Save layout", null);
            CloseButton = AddButton("Close", null);
            SaveLayoutButton.Visible = CloseButton.Visible = false;

            split.Panel1.Controls.Add(tree);
            Controls.Add(split);
            Controls.Add(buttons);
            tree.AfterSelect += (s, e) => ShowSelected();
        }

        public Button CloseButton { get; private set; }
        public Button SaveLayoutButton { get; private set; }

        public int SplitterDistance
        {
            get { return split.SplitterDistance; }
            // Values outside 1 to width−1 are ignored; e.g. with a width of 600, setting 700 or 0
            // leaves the splitter where it is.
            set { if (value > 0 && value < split.Width) split.SplitterDistance = value; }
        }

        Button AddButton(string text, Action action)
        {
            var button = new Button { Text = text, AutoSize = true };
            if (action != null)
                button.Click += (s, e) => Run(action);
            buttons.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Providers are appended to the list and the tree is not filled here; that happens on
        /// StartEditing or on a provider's first UserTreeChanged.
        /// </summary>
        public void Initialize(List<IUserProvider> userProviders)
        {
            foreach (var provider in userProviders)
            {
                providers.Add(provider);
                // The handler marshals FillTree through BeginInvokeIfNeeded and skips it once this
                // control is disposed.
                provider.UserTreeChanged += (s, e) => { if (!IsDisposed) BeginInvokeIfNeeded(FillTree); };
            }
        }

        void BeginInvokeIfNeeded(Action action)
        {
            // Without a window handle BeginInvoke cannot be used, so the action then runs on the
            // calling thread; it also runs directly when already on the UI thread.
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        /// <summary>Asks each connected server for the right to edit its users, then fills the tree.</summary>
        public void StartEditing()
        {
            // Providers already in the set are skipped, so a second StartEditing asks each server
            // once. A disconnected provider, or one that refuses, stays read-only.
            foreach (var provider in providers)
                if (!editing.Contains(provider) && provider.IsConnected() && provider.StartEditing(FindForm()))
                    editing.Add(provider);
            // The refill reselects a node, so panels and buttons pick up the new editing rights.
            FillTree();
        }

        /// <summary>
        /// Gives the editing right back to each provider that granted it and hides the panel; the
        /// tree itself is not rebuilt.
        /// </summary>
        public void StopEditing()
        {
            foreach (var provider in editing)
                provider.StopEditing();
            editing.Clear();
            ShowControl(null);
        }

        /// <summary>Adds a node of the caller's own (before the providers when called from BeforeFillingTree).</summary>
        public void AddNode(Image image, int imageIndex, IUserProvider provider, IUser user, UserContext context, string controlTag)
        {
            // The image is stored under the given index, so every node using that index shows the
            // new image.
            tree.Images.SetImage(imageIndex, image);
            // Current-user nodes are labelled "Current user"; other caller nodes show their
            // control tag as text.
            var node = new TreeNode(context == UserContext.CurrentUser ? "Current user" : controlTag, imageIndex, imageIndex)
            {
                Tag = new NodeInfo { Provider = provider, User = user, Context = context, ControlTag = controlTag }
            };
            tree.Nodes.Add(node);
        }

        void FillTree()
        {
            // All nodes are recreated, so the selection is remembered by its full path (node texts
            // joined by the tree's separator) rather than by the node itself.
            string selected = tree.SelectedNode?.FullPath;
            tree.BeginUpdate();
            try
            {
                // The panel is detached before the nodes go, so no panel of a discarded node stays
                // shown.
                ShowControl(null);
                tree.Nodes.Clear();
                BeforeFillingTree?.Invoke(this, EventArgs.Empty);
                foreach (var provider in providers)
                {
                    TreeNode node = tree.AddProvider(provider);
                    node.Tag = new NodeInfo { Provider = provider, Context = UserContext.Provider };
                    // A disconnected provider's node has no children, not even the domain node.
                    // Its text changes, so a selection under it is not found by path after the
                    // refill.
                    if (!provider.IsConnected())
                    {
                        node.Text += " - not connected";
                        continue;
                    }
                    // A null result means the users could not be read, which is distinct from an
                    // empty list; the node still gets its domain child.
                    List<IUser> users = provider.GetUsers();
                    if (users == null)
                        node.Text += " - users not available";
                    else
                    {
                        // The loop below reads the IUser that the tree view left in each child's
                        // Tag and wraps it in a NodeInfo. It has to run before the domain node is
                        // added, because that node's Tag is already a NodeInfo and would fail the
                        // cast.
                        tree.AddUsers(node, users, provider.GetLoggedInUser());
                        foreach (TreeNode child in node.Nodes)
                            child.Tag = new NodeInfo { Provider = provider, User = (IUser)child.Tag, Context = UserContext.User, ControlTag = "UserRights" };
                    }
                    // Every connected provider gets a domain node; its control tag picks either
                    // the configuration panel or the not-supported notice.
                    bool ad = provider.IsADSupported();
                    node.Nodes.Add(new TreeNode("Active Directory", UserImageList.Domain, UserImageList.Domain)
                    {
                        Tag = new NodeInfo { Provider = provider, Context = UserContext.ADConnection, ControlTag = ad ? "ADConnection" : "ADNotSupported" }
                    });
                    node.Expand();
                }
            }
            finally
            {
                tree.EndUpdate();
            }
            // Falls back to the first node, or to none for an empty tree. Selecting a node raises
            // AfterSelect, which shows its panel through ShowSelected.
            tree.SelectedNode = Find(tree.Nodes, selected) ?? (tree.Nodes.Count > 0 ? tree.Nodes[0] : null);
            // Also needed when no node is selected, because then no AfterSelect is raised.
            UpdateButtons();
        }

        /// <summary>
        /// Depth-first search that returns the first node whose path matches; with duplicate paths,
        /// the earlier one wins, and null if none matches.
        /// </summary>
        static TreeNode Find(TreeNodeCollection nodes, string path)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.FullPath == path)
                    return node;
                TreeNode found = Find(node.Nodes, path);
                if (found != null)
                    return found;
            }
            return null;
        }

        NodeInfo Selected
        {
            // Null when nothing is selected or the node's Tag is not a NodeInfo.
            get { return tree.SelectedNode?.Tag as NodeInfo; }
        }

        void ShowSelected()
        {
            NodeInfo info = Selected;
            Control ctl = null;
            // Nodes without a provider or a control tag leave Panel2 empty.
            if (info != null && info.Provider != null && info.ControlTag != null)
            {
                try
                {
                    // PdaUserManagementProvider caches one control per tag, so the same rights
                    // grid serves every user of that provider and is reconfigured here on each
                    // selection.
                    ctl = info.Provider.GetControl(info.ControlTag);
                    if (ctl is UserRightsControl rights)
                    {
                        // ReadOnly is set before SetUser, so the grid shows the new user in the
                        // right mode.
                        rights.ReadOnly = !editing.Contains(info.Provider);
                        rights.SetUser(info.User);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while getting or setting up the panel shows its message in place
                    // of the panel.
                    ctl = new ADNotSupportedControl(ex.Message);
                }
            }
            ShowControl(ctl);
            UpdateButtons();
        }

        /// <summary>The providers own their controls; this only shows and hides them.</summary>
        void ShowControl(Control ctl)
        {
            if (shownControl == ctl)
                return;
            if (shownControl != null)
                split.Panel2.Controls.Remove(shownControl);
            shownControl = ctl;
            if (ctl != null)
            {
                ctl.Dock = DockStyle.Fill;
                split.Panel2.Controls.Add(ctl);
                ctl.Visible = true;
            }
        }

        void UpdateButtons()
        {
            NodeInfo info = Selected;
            IUserProvider p = info?.Provider;
            // Only user nodes yield a user; provider, domain and caller nodes give null here.
            IUser u = info?.Context == UserContext.User ? info.User : null;
            bool edit = p != null && editing.Contains(p);
            IUser loggedIn = p != null && p.IsConnected() ? p.GetLoggedInUser() : null;
            // Marks the selected user as the one logged in, compared by name ignoring case; e.g.
            // "Admin" and "admin" match.
            bool self = u != null && loggedIn != null && string.Equals(u.Name, loggedIn.Name, StringComparison.OrdinalIgnoreCase);

            btnAddUser.Enabled = edit;
            btnAddADUser.Enabled = edit && p.IsADSupported();
            // An editor cannot remove the account they are logged in with.
            btnRemove.Enabled = edit && u != null && !self;
            // Domain accounts get no password button. Otherwise an editor may set any user's
            // password, and a non-editor only their own, and only with the change-password right.
            btnPassword.Enabled = u != null && !(u is IADUser) && (edit || self && loggedIn.HasChangePasswordRight);
            btnLogin.Enabled = p != null && p.IsConnected();
            // Import and export need the editing right and a file extension from the provider.
            btnImport.Enabled = btnExport.Enabled = edit && p.FileExtension != null;
            // Without a handler the button is disabled. On non-user nodes the node's own user is
            // passed, which is null for provider and domain nodes but may be set on caller nodes.
            SaveLayoutButton.Enabled = p != null && (IsSaveLayoutAllowed?.Invoke(p, u ?? info.User) ?? false);
        }

        void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                // The caption is the selected provider's name, or the control's text when there is
                // none.
                MessageBox.Show(this, ex.Message, Selected?.Provider?.Name ?? Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The refill runs after success, failure and cancel alike, so the tree always reflects
            // what the provider reports now.
            FillTree();
        }

        void OnAddUser()
        {
            // The returned user is not used; the refill in Run shows the new user.
            if (AskCredentials("Add user", true, out string name, out string password))
                Selected.Provider.AddUser(name, password);
        }

        void OnAddADUser()
        {
            IUserProvider p = Selected.Provider;
            // A null list means the domain users could not be read; the exception reaches Run,
            // which shows it as a warning.
            List<IADUser> all = p.GetADUsers();
            if (all == null)
                throw new InvalidOperationException("The domain users could not be read.");
            // Picked entries are added one at a time; if one fails, the rest are skipped and those
            // already added stay.
            foreach (IADUser u in PickADUsers(all))
                p.AddADUser(u.Domain, u.Name, u.Sid, u.IsGroup);
        }

        void OnRemove()
        {
            NodeInfo info = Selected;
            // Answering No changes nothing, but Run still refills the tree.
            if (MessageBox.Show(this, "Remove user " + info.User.Name + "?", info.Provider.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                info.Provider.RemoveUser(info.User);
        }

        void OnChangePassword()
        {
            NodeInfo info = Selected;
            // The name box is disabled here; only the password is used.
            if (AskCredentials("Password of " + info.User.Name, false, out _, out string password))
                info.Provider.ChangeUserPassword(info.User, password);
        }

        /// <summary>After a login the rights to edit are asked for again, as the new user's.</summary>
        void OnLogin()
        {
            NodeInfo info = Selected;
            IUserProvider p = info.Provider;
            // The selected user's name is offered as the login name. A failed or cancelled login
            // leaves the editing state as it was.
            if (!p.LoginUser(FindForm(), info.User?.Name ?? ""))
                return;
            // The old editing session is released before asking again as the new user; if the
            // server refuses, the provider becomes read-only.
            if (editing.Remove(p))
                p.StopEditing();
            if (p.StartEditing(FindForm()))
                editing.Add(p);
        }

        void OnImport()
        {
            IUserProvider p = Selected.Provider;
            // The filter shows only files with the provider's extension, e.g.
            // "pda_users|*.pda_users".
            using (var dlg = new OpenFileDialog { Filter = p.FileExtension + "|*." + p.FileExtension })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    p.LoadUsersFromFile(FindForm(), dlg.FileName);
        }

        void OnExport()
        {
            IUserProvider p = Selected.Provider;
            using (var dlg = new SaveFileDialog { Filter = p.FileExtension + "|*." + p.FileExtension, DefaultExt = p.FileExtension })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    p.SaveUsersToFile(FindForm(), dlg.FileName);
        }

        /// <summary>
        /// Returns false on cancel, with both outputs null. On OK it returns the trimmed name and
        /// the password exactly as typed.
        /// </summary>
        bool AskCredentials(string title, bool askName, out string name, out string password)
        {
            name = password = null;
            using (var form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(330, 130) })
            {
                var tbName = new TextBox { Left = 120, Top = 12, Width = 198, Enabled = askName };
                var tbPass = new TextBox { Left = 120, Top = 40, Width = 198, UseSystemPasswordChar = true };
                var tbRepeat = new TextBox { Left = 120, Top = 68, Width = 198, UseSystemPasswordChar = true };
                var ok = new Button { Text = "OK", Left = 162, Top = 98, DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Left = 243, Top = 98, DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] {
                    new Label { Text = "User", Left = 12, Top = 15, Width = 100 }, tbName,
                    new Label { Text = "Password", Left = 12, Top = 43, Width = 100 }, tbPass,
                    new Label { Text = "Repeat", Left = 12, Top = 71, Width = 100 }, tbRepeat, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // Validation runs in FormClosing: cancelling the close keeps the dialog open with
                // its entries. Closing with Cancel or the window button skips the checks.
                form.FormClosing += (s, e) =>
                {
                    if (form.DialogResult != DialogResult.OK)
                        return;
                    // The name is checked before the repeat. E.g. a name of only spaces gives the
                    // name error even when the passwords differ; passwords are compared exactly,
                    // so two empty boxes pass.
                    string error = askName && tbName.Text.Trim().Length == 0 ? "Enter a user name."
                        : tbPass.Text != tbRepeat.Text ? "The passwords differ." : null;
                    if (error != null)
                    {
                        MessageBox.Show(form, error, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.Cancel = true;
                    }
                };
                if (form.ShowDialog(this) != DialogResult.OK)
                    return false;
                name = tbName.Text.Trim();
                password = tbPass.Text;
                return true;
            }
        }

        /// <summary>
        /// Returns the checked entries in list order; the list is empty when nothing is checked or
        /// the dialog is closed without OK.
        /// </summary>
        List<IADUser> PickADUsers(List<IADUser> all)
        {
            var result = new List<IADUser>();
            using (var form = new Form { Text = "Add domain users", StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false, ClientSize = new Size(360, 340), MinimizeBox = false })
            {
                var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
                foreach (var u in all)
                    list.Items.Add(new ADItem(u));
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.Add(list);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog(this) == DialogResult.OK)
                    foreach (ADItem item in list.CheckedItems)
                        result.Add(item.User);
            }
            return result;
        }

        class ADItem
        {
            public readonly IADUser User;
            public ADItem(IADUser user) { User = user; }
            /// <summary>
            /// Shown as Domain\Name, with " (group)" added for groups.
            /// </summary>
            public override string ToString() { return User.Domain + "\\" + User.Name + (User.IsGroup ? " (group)" : ""); }
        }
    }
}
