/*
 * Tests the camera player when its component is not installed, and the host-driven time
 * synchronization of players. The first test drives an EmbeddedPlayer to live. It checks the error
 * text, the command and status the player falls back to, its ToString, and the login dialog title.
 * The second test uses a small ISyncMonitor that pushes a time code to each registered player on
 * Synchronize notifications only.
 */
using System.Collections.Generic;
using System.Drawing;
using qualelia.CaptureCAM;
using qualelia.CaptureCAM.Synchronization;
using Xunit;

namespace qualelia.CaptureCAM.Tests
{
    public class PlayerTests
    {
        // The camera server's address, as the client reads it from its settings.
        const string ServerSetting = "127.0.0.1";

        [Fact]
        public void PlayerWithoutComponentShowsNotInstalled()
        {
            // Initialize is called at the start of each test. The version passed here reappears in
            // the not-installed text.
            CCPlayer.Initialize(false, null, false, "7.2");
            using (var player = new EmbeddedPlayer())
            {
                // As 032's mosaic drives it: address, camera, login, then live.
                player.ServerAddress = ServerSetting;
                player.SourceName = "cam1";
                player.SetLogin("admin", "");
                player.Command = CCPlayerCommand.Live;

                Image image = null;
                string text = null;
                // With no component, the Live command is expected to fall back to Stop and the
                // status to Stopped, and an error image and text are filled in.
                player.GetErrorImageAndText(ref image, ref text);
                Assert.False(CCPlayer.PlayerInstalled);
                Assert.Equal("The camera player (version 7.2) is not installed.", text);
                Assert.NotNull(image);
                Assert.Equal(CCPlayerCommand.Stop, player.Command);
                Assert.Equal(CCPlayerStatus.Stopped, player.Status);
                // ToString is expected to join the server address and the source name with a
                // backslash.
                Assert.Equal(ServerSetting + "\\cam1", player.ToString());
            }
            using (var dlg = new LoginControlDlg(ServerSetting, "cam1", true))
                Assert.EndsWith(ServerSetting + "\\cam1", dlg.Text);
        }

        // A host-side monitor that moves every player to the time it is told.
        class TimeMonitor : ISyncMonitor
        {
            public readonly List<CCPlayer> Players = new List<CCPlayer>();

            /// <summary>
            /// Only Synchronize moves the players. Extra is unboxed to long, so the sender must box
            /// a long, as the L suffix ensures.
            /// </summary>
            public void Notify(object sender, SyncMonitorNotifyArgs e)
            {
                if (e.Action == NotifyAction.Synchronize)
                    foreach (CCPlayer p in Players)
                        p.GotoTimeCode = (long)e.Extra;
            }
        }

        [Fact]
        public void PlayersFollowTheHostTime()
        {
            CCPlayer.Initialize(false, null, false, "7.2");
            var monitor = new TimeMonitor();
            using (var a = new CCPlayer())
            using (var b = new EmbeddedPlayer())
            {
                monitor.Players.Add(a);
                monitor.Players.Add(b);
                var none = new SyncMonitorNotifyArgs();
                Assert.Equal(NotifyAction.None, none.Action);
                Assert.Null(none.Extra);

                monitor.Notify(this, new SyncMonitorNotifyArgs(NotifyAction.Synchronize) { Extra = 636000000000000000L });
                // The Update notification carries 1 but is ignored, so both players keep the
                // synchronized time code.
                monitor.Notify(this, new SyncMonitorNotifyArgs(NotifyAction.Update) { Extra = 1L });
                Assert.Equal(636000000000000000L, a.CurrentTimeCode);
                Assert.Equal(a.CurrentTimeCode, b.CurrentTimeCode);
                // Neither player is expected to be the synchronization master.
                Assert.False(a.IsSynchronizationMaster);
            }
        }
    }
}
