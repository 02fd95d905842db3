/*
 * Checks the tree of ArchiverStatusControl against two archivers. One is a server process started
 * by StandInServer and reached through cytaRioServerManager. The other is an in-process IArchiver
 * made by a RealProxy, which answers status reads and records manual triggers. The tests change
 * the archiver's state and then assign a fresh connection, expecting the tree to follow.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Crownwood.DotNetMagic.Controls;
using qualelia;
using qualelia.Client;
using qualelia.Plugins;
using Xunit;

public class ArchiverStatusTests
{
    // The Archiver tab's tree polls the stand-in server's archiver through the monitor's connection:
    // the "no servers" node gives way to the server's node, whose image follows the acquisition state.
    [Fact]
    public void ArchiverTreeShowsStandInServer()
    {
        // The server runs with /exitafter:60 and is killed in finally if it is still running.
        using (Process server = StandInServer.Start(out int port))
        using (var control = new ArchiverStatusControl())
        {
            try
            {
                var monitor = new cytaRioServerManager(new ServerInfo("localhost", port));
                Assert.True(monitor.Connect(true));
                TreeControl tree = control.Controls.OfType<TreeControl>().Single();
                Assert.Equal("No servers", tree.Nodes[0].Text);

                // A local function builds a new connection each time, so every assignment hands
                // the control a new value wrapping the same archiver.
                ArchiverConnection Connection() => new ArchiverConnection
                {
                    Connected = true,
                    Archiver = new ServerArchiver(monitor.Archiver),
                    ServerName = monitor.ServerName,
                    Rights = new hdd(PdaClientRightsFlag.Admin)
                };
                control.Connection = Connection();
                Assert.Equal(monitor.ServerName, tree.Nodes[0].Text);
                // The image index of the stopped state is kept so it can be compared after Start.
                int stopped = tree.Nodes[0].ImageIndex;

                Assert.True(monitor.Start(null));
                control.Connection = Connection();
                Assert.NotEqual(stopped, tree.Nodes[0].ImageIndex);
                control.Connection = null;
                monitor.Disconnect();
            }
            finally
            {
                if (!server.HasExited)
                    server.Kill();
            }
        }
    }

    // The server's first data store level was a database level and is now a file level (its
    // configuration changed): the file level's "Send stop trigger" goes to file level 0.
    [Fact]
    public void FileLevelInTheSlotOfADatabaseLevelTriggersItself()
    {
        var archiver = new ArchiverCalls();
        using (var form = new System.Windows.Forms.Form())
        using (var control = new ArchiverStatusControl { Dock = System.Windows.Forms.DockStyle.Fill })
        {
            form.Controls.Add(control);
            // The form is shown so the tree gets laid out and the node has bounds to click in.
            form.Show();
            ArchiverConnection Connection() => new ArchiverConnection
            {
                Connected = true,
                Archiver = new ServerArchiver((qualelia.IArchiver)archiver.GetTransparentProxy()),
                ServerName = "server",
                Rights = new hdd(PdaClientRightsFlag.Admin)
            };
            var none = new qualelia.Server.Archiver.HDArchiverLevelStatus[0];
            archiver.Status = new qualelia.Server.Archiver.ArchStatus
            {
                Running = true, Levels = new qualelia.Server.Archiver.ArchiverLevelStatus[0], HDLevels = none,
                DBLevels = new[] { new qualelia.Server.Archiver.DBArchiverLevelStatus
                    { Active = true, Name = "Database", RecordingStatus = qualelia.Server.Archiver.ArchiverFileStatusEnum.Recording } }
            };
            control.Connection = Connection();
            // The second status has no DBLevels and one file level, so level 0 now sits where the
            // database level was.
            archiver.Status = new qualelia.Server.Archiver.ArchStatus
            {
                Running = true, HDLevels = none,
                Levels = new[] { new qualelia.Server.Archiver.ArchiverLevelStatus
                    { Active = true, Name = "Level0", Files = new qualelia.Server.Archiver.ArchiverFileStatus[0] } }
            };
            control.Connection = Connection();

            TreeControl tree = control.Controls.OfType<TreeControl>().Single();
            Node level = tree.Nodes[0].Nodes[0];
            Assert.Equal("Level0", level.Text);
            System.Drawing.Rectangle at = level.Bounds;
            // The handler is private, so it is invoked by reflection. The event is a right click
            // two pixels inside the node's left edge, at its vertical middle.
            typeof(ArchiverStatusControl).GetMethod("OnTreeMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { tree, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, at.X + 2, at.Y + at.Height / 2, 0) });
            // The menu field is also private and is read by reflection; its last item is the one
            // clicked.
            var menu = (System.Windows.Forms.ContextMenuStrip)typeof(ArchiverStatusControl)
                .GetField("contextMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
            menu.Items.OfType<System.Windows.Forms.ToolStripMenuItem>().Last().PerformClick();
            menu.Close();
            control.Connection = null;
            // Exactly one trigger must reach the archiver: level 0 with false, recorded as "0
            // stop".
            Assert.Equal(new[] { "0 stop" }, archiver.Triggers);
        }
    }

    // The server's archiver as the panel calls it: the status it is given, and the triggers it receives.
    class ArchiverCalls : System.Runtime.Remoting.Proxies.RealProxy
    {
        /// <summary>
        /// This is read on every status call, so replacing it changes what the next connection
        /// sees.
        /// </summary>
        public qualelia.Server.Archiver.ArchStatus Status;
        public readonly System.Collections.Generic.List<string> Triggers = new System.Collections.Generic.List<string>();

        /// <summary>
        /// The proxy is built over IArchiver, so GetTransparentProxy yields an object the panel can
        /// call through that interface.
        /// </summary>
        public ArchiverCalls() : base(typeof(qualelia.IArchiver)) { }

        public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
        {
            var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
            object result = null;
            // The ArchiverStatus property arrives as its getter. ManualTrigger's first argument is
            // the level and its second chooses start or stop. Every other call returns null.
            if (call.MethodName == "get_ArchiverStatus")
                result = Status;
            else if (call.MethodName == "ManualTrigger")
                Triggers.Add(call.Args[0] + ((bool)call.Args[1] ? " start" : " stop"));
            // The reply carries no out arguments and reuses the call's logical context.
            return new System.Runtime.Remoting.Messaging.ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
