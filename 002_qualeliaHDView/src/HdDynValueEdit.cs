/*
 * Builds the dynamic-value editor's repository item and, when a host is supplied, attaches a
 * signal tree and channel id parser taken from the host's services. Without a host, the repository
 * item is returned with neither a tree nor a parser set.
 */
using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.View;
using qualelia.Client.Interfaces;
using qualelia.View.Utility;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace qualelia.HD.View
{
    public static class HdDynValueEdit
    {
        public static RepositoryItemDynValueEdit CreateRepository(IViewHost3 host, HdSignalTree.Properties prop)
        {
            RepositoryItemDynValueEdit repo = new RepositoryItemDynValueEdit();
            if (host != null)
            {
                // Both services are resolved with "as", so a service the host does not provide
                // comes back as null rather than throwing here.
                HD.Client.Interfaces.IHdReader reader = host.GetService(typeof(HD.Client.Interfaces.IHdReader)) as HD.Client.Interfaces.IHdReader;
                IChannelIdParser parser = host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
                // The tree is created non-searchable, and the caller's properties are applied
                // before it is handed to the repository.
                HdSignalTree tree = new HdSignalTree(reader, false);
                tree.Apply(prop);
                repo.ChannelTree = tree;
                repo.IdParser = parser;
            }
            return repo;
        }

        public static DynValueEdit CreateEditor(IViewHost3 host, HdSignalTree.Properties prop)
        {
            RepositoryItemDynValueEdit repo = CreateRepository(host, prop);
            // Assign copies the repository settings, including the tree and parser, onto the new
            // editor's own Properties.
            DynValueEdit edit = repo.CreateEditor();
            edit.Properties.Assign(repo);
            return edit;
        }
    }
}
