using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Host;

namespace qualelia.Client.IoManager.Tests
{
    // What the window tests share: the I/O manager window opened on the server stand-in's configuration, the
    // page of a tree node edited and applied, and the controls of a window or page found by type and name.
    internal static class WindowPages
    {
        // Adds an interface of the type to the stand-in's configuration and edits and applies the page of its node.
        public static iocagx ApplyOnPage<TPage>(PcInterfaceType added, Action<TPage> edit) where TPage : Control
            => ApplyOnPage(added.ToString(), edit, added);

        // Opens the window on the stand-in's configuration (with an interface of the type `added` added, when
        // given), selects the node named `node` (a top node, else one just below a top node), lets `edit` change the node's page, applies, and
        // gives the configuration the server's file then holds; the server's file is put back.
        public static iocagx ApplyOnPage<TPage>(string node, Action<TPage> edit, PcInterfaceType? added = null) where TPage : Control
            => ApplyOnPage(config => { if (added != null) config.iocad(new PhysId(added.Value, 0)); },
                window => Find<TreeControl>(window).Nodes.Cast<Node>().SingleOrDefault(n => n.Text.Split(' ')[0] == node)
                    ?? Find<TreeControl>(window).Nodes.Cast<Node>().SelectMany(n => n.Nodes.Cast<Node>()).First(n => n.Text.Split(' ')[0] == node), edit);

        // Adds a module of the type, named `name`, on an interface of the kind `on` (the stand-in's, else a new one) to the
        // stand-in's configuration (`setup` fills the interface and the module first, when given), and edits and
        // applies the page of its node (or of the node whose text starts with `node`, when given).
        public static iocagx ApplyOnPage<TPage>(PcInterfaceType on, ModuleType type, string name, Action<TPage> edit, Action<iocarg, iocalv> setup = null, string node = null) where TPage : Control
            => ApplyOnPage(config =>
            {
                iocarg itf = config.iocd.FirstOrDefault(i => i.iokf == on) ?? config.iocad(new PhysId(on, 0));
                iocalv module = config.iocab(type);
                module.Name = name;
                setup?.Invoke(itf, module);
                itf.iocac(module.Links[0]);
                config.iocz(module);
            }, window => Nodes(Find<TreeControl>(window).Nodes).First(n => node == null ? n.Text.EndsWith(name) : n.Text.StartsWith(node)), edit);

        // The skeleton of the above: `add` changes the stand-in's configuration, `node` gives the node to select in the
        // open window (it may add it there first).
        public static iocagx ApplyOnPage<TPage>(Action<iocagx> add, Func<iomjp, Node> node, Action<TPage> edit) where TPage : Control
        {
            string serverFile = ServerState.IoConfigPath;
            byte[] serverFileBefore = File.Exists(serverFile) ? File.ReadAllBytes(serverFile) : null;
            try
            {
                iocagx config = iocagx.iocbu(Path.Combine(Path.GetDirectoryName(typeof(ServerState).Assembly.Location), "qualelia.Server.IoConfig.xml"));
                add(config);
                var state = new ServerState();
                state.ApplyIoConfig(config, "test");
                using (var window = new iomjp(new ServerManager(state, null, null), "127.0.0.1", null, null))
                {
                    window.Show();
                    Application.DoEvents();
                    Find<TreeControl>(window).SelectedNode = node(window);
                    Application.DoEvents();
                    edit(Find<TPage>(window));
                    // the window's Apply in its bottom panel (a page may have its own btApply)
                    All(window).OfType<Button>().First(b => b.Name == "btApply" && b.Parent.Parent == window).PerformClick();
                }
                return iocagx.iocbu(serverFile);
            }
            finally
            {
                if (serverFileBefore != null)
                    File.WriteAllBytes(serverFile, serverFileBefore);
                else
                    File.Delete(serverFile);
            }
        }

        public static T Find<T>(Control parent, string name = null) where T : Control =>
            All(parent).OfType<T>().FirstOrDefault(c => name == null || c.Name == name);

        public static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        public static IEnumerable<Node> Nodes(NodeCollection nodes) =>
            nodes.Cast<Node>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
    }
}
