/*
 * Shows user providers as root nodes with their users below them, and takes its icons from a
 * UserImageList whose ImageList it uses directly. AddProvider returns the node that AddUsers then
 * fills, and each node's Tag holds its provider or user object.
 */
using System.Windows.Forms;
using qualelia.User;

namespace qualelia.User.Forms
{
    /// <summary>A tree of user providers and their users, with the user images.</summary>
    public class UserTreeView : TreeView
    {
        readonly UserImageList images = new UserImageList();

        public UserTreeView()
        {
            // Shares the owned list, so images changed later through Images.SetImage appear in the
            // tree.
            ImageList = images.ImageList;
            HideSelection = false;
            ShowRootLines = true;
        }

        public UserImageList Images
        {
            get { return images; }
        }

        public TreeNode AddProvider(IUserProvider provider)
        {
            // The provider chooses its own image index. The same index is used for the selected
            // state, so the icon does not change on selection.
            var node = new TreeNode(provider.Name, provider.ImageIndex, provider.ImageIndex) { Tag = provider };
            Nodes.Add(node);
            return node;
        }

        /// <summary>Adds the users sorted by name; the logged-in one is shown bold.</summary>
        public void AddUsers(TreeNode providerNode, System.Collections.Generic.IEnumerable<IUser> users, IUser loggedIn)
        {
            // Sorts a copy, leaving the caller's sequence untouched; the order ignores case, so
            // "bob" comes before "Carl".
            var list = new System.Collections.Generic.List<IUser>(users);
            list.Sort((a, b) => string.Compare(a.Name, b.Name, System.StringComparison.OrdinalIgnoreCase));
            foreach (var user in list)
            {
                int image = UserImageList.IndexOf(user.GetUserType());
                var node = new TreeNode(user.Name, image, image) { Tag = user };
                // The logged-in user is matched by name with case ignored, not by reference, so
                // each user with that name is shown bold, using a font derived from the tree's
                // font.
                if (loggedIn != null && string.Equals(loggedIn.Name, user.Name, System.StringComparison.OrdinalIgnoreCase))
                    node.NodeFont = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
                providerNode.Nodes.Add(node);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                images.Dispose();
            base.Dispose(disposing);
        }
    }
}
