/*
 * Runs the web browser and camera view plug-ins through test hosts that load them by assembly
 * name. The browser loads asynchronously, so the tests pump messages with WaitFor until the
 * browser's state settles. Find picks controls out of the view's control tree, and Xml turns
 * layout text into the node LoadFromXml takes. The trigger test drives data through
 * IMultiSourceView. The settings test writes preferences and restores them in a finally block.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CefSharp.WinForms;
using qualelia.CaptureCAM;
using qualelia.Client.View;
using Xunit;

namespace View.Plugins.Tests
{
    /// <summary>The host with the client's channel trees, which the browser's property page drops down.</summary>
    class ChannelTreeTestHost : TestHost, IViewHost3
    {
        /// <summary>
        /// ChannelTreeTestHost lists IViewHost3 again, which makes this explicit member take over
        /// CreateChannelTree for calls through the interface. Those calls then get an empty tree.
        /// </summary>
        IChannelTree IViewHost2.CreateChannelTree() => new EmptyChannelTree();
    }

    public class JobTests
    {
        /// <summary>
        /// Polls every 10 ms while pumping messages, stopping once done is true or ms milliseconds
        /// have passed. The final done() call lets a state reached on the last pump count. On
        /// timeout it returns false instead of throwing.
        /// </summary>
        static bool WaitFor(Func<bool> done, int ms = 5000)
        {
            var sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            return done();
        }

        /// <summary>
        /// Depth-first and pre-order: returns c itself when it matches, else the first match among
        /// its children in order, or null.
        /// </summary>
        static T Find<T>(Control c) where T : Control
            => c as T ?? c.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(x => x != null);

        static XmlNode Xml(string xml) { var d = new XmlDocument(); d.LoadXml(xml); return d.DocumentElement; }

        [Fact]
        public void BrowserViewNavigatesToTheAddressOfItsSettings()
        {
            var host = new TestHost();
            IViewPlugin2 plugin = host.LoadPlugin("View.WebBrowser.dll");
            Assert.Equal("WebBrowser", plugin.GetViews().Single().Type);
            const string address = "http://127.0.0.1/dashboard.html";
            using (var form = new Form())
            using (IView view = plugin.CreateView("WebBrowser", host))
            {
                view.MainControl.Dock = DockStyle.Fill;
                form.Controls.Add(view.MainControl);
                form.Show();
                view.LoadFromXml(Xml("<View><BrowserSettings><ShowAddressBar>1</ShowAddressBar><MonitorSettings>" +
                    "<MonitoringType>0</MonitoringType><AddressBase>" + address + "</AddressBase></MonitorSettings></BrowserSettings></View>"));
                var browser = Find<ChromiumWebBrowser>(view.MainControl);
                var addressBar = Find<TextBox>(view.MainControl);
                // The first TextBox in the tree is taken to be the address bar.
                Assert.True(WaitFor(() => addressBar.Text == address), "address bar shows: " + addressBar.Text);
                Assert.Equal(address, browser.Address);
                form.Close();
            }
        }

        /// <summary>The Refresh button loads a shown file again once the file has changed.</summary>
        [Fact]
        public void BrowserViewRefreshLoadsAChangedFileAgain()
        {
            var host = new TestHost();
            IViewPlugin2 plugin = host.LoadPlugin("View.WebBrowser.dll");
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".html");
            System.IO.File.WriteAllText(file, "<html>1</html>");
            string address = new Uri(file).AbsoluteUri;
            try
            {
                using (var form = new Form())
                using (IView view = plugin.CreateView("WebBrowser", host))
                {
                    view.MainControl.Dock = DockStyle.Fill;
                    form.Controls.Add(view.MainControl);
                    form.Show();
                    view.LoadFromXml(Xml("<View><BrowserSettings><ShowToolbar>1</ShowToolbar><MonitorSettings>" +
                        "<MonitoringType>0</MonitoringType><AddressBase>" + address + "</AddressBase></MonitorSettings></BrowserSettings></View>"));
                    var browser = Find<ChromiumWebBrowser>(view.MainControl);
                    // The test waits until the first load has finished. After that, a load that
                    // starts can only come from the Refresh click.
                    Assert.True(WaitFor(() => browser.Address == address && !browser.IsLoading), "browser shows: " + browser.Address);
                    int loads = 0;
                    // Only transitions into loading are counted.
                    browser.LoadingStateChanged += (s, e) => { if (e.IsLoading) loads++; };
                    System.IO.File.WriteAllText(file, "<html>the changed page</html>");
                    // Items[2] is the third toolbar item, so this test depends on the toolbar's
                    // item order.
                    Find<ToolStrip>(view.MainControl).Items[2].PerformClick();
                    // WaitFor's result is ignored here. The assertion then needs exactly one load,
                    // so a second one within the 2 s also fails the test.
                    WaitFor(() => loads > 0, 2000);
                    Assert.Equal(1, loads);
                    form.Close();
                }
            }
            finally { System.IO.File.Delete(file); }
        }

        /// <summary>The view's Properties dialog lists the address placeholders of its settings.</summary>
        [Fact]
        public void BrowserPropertiesListTheSavedPlaceholders()
        {
            var host = new ChannelTreeTestHost();
            IViewPlugin2 plugin = host.LoadPlugin("View.WebBrowser.dll");
            using (IView view = plugin.CreateView("WebBrowser", host))
            {
                // "&amp;" is the XML escape for the address's "&", and each Placeholder links a
                // number in the address to a signal.
                view.LoadFromXml(Xml("<View><BrowserSettings><MonitorSettings><MonitoringType>0</MonitoringType>" +
                    "<AddressBase>http://127.0.0.1/?a={0}&amp;b={1}</AddressBase><Placeholders>" +
                    "<Placeholder><Nr>0</Nr><SignalId>[0:0]</SignalId></Placeholder>" +
                    "<Placeholder><Nr>1</Nr><SignalId>[0:1]</SignalId></Placeholder>" +
                    "</Placeholders></MonitorSettings></BrowserSettings></View>"));
                // rows stays -1 if the Idle handler never runs, which makes the assertion fail.
                int rows = -1;
                EventHandler idle = null;
                // The check assumes ShowProperties runs its own message loop until its form
                // closes. The handler runs on that loop's first idle, unsubscribes so it runs
                // once, reads the grid's row count and closes the dialog so the call returns.
                idle = (s, e) =>
                {
                    Application.Idle -= idle;
                    Form form = Application.OpenForms.OfType<qualelia.View.Utility.ViewPropertiesForm>().Single();
                    rows = ((DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(form).MainView).RowCount;
                    form.Close();
                };
                Application.Idle += idle;
                ((IViewWithProperties)view).ShowProperties(null);
                Assert.Equal(2, rows);
            }
        }

        /// <summary>
        /// A trigger that rises twice within one advance (at 1200 and 1600 ms) refreshes the address with the
        /// placeholder's value one sample before the last rising edge, 1599, not at an earlier time.
        /// </summary>
        [Fact]
        public void BrowserTriggerFillsThePlaceholderWithItsValueAtTheLastEdge()
        {
            var host = new DataTestHost();
            // The trigger is high from 1200 to 1299 ms and from 1600 to 1699 ms, so rising edges
            // fall at 1200 and 1600.
            host.Signals["trig"] = ms => (ms >= 1200 && ms < 1300) || (ms >= 1600 && ms < 1700) ? 1 : 0;
            // val equals the time in ms, so the address shows which sample was used.
            host.Signals["val"] = ms => ms;
            IViewPlugin2 plugin = host.LoadPlugin("View.WebBrowser.dll");
            using (var form = new Form())
            using (IView view = plugin.CreateView("WebBrowser", host))
            {
                view.MainControl.Dock = DockStyle.Fill;
                form.Controls.Add(view.MainControl);
                form.Show();
                // A zero minimum time between loads keeps the second edge from being suppressed.
                view.LoadFromXml(Xml("<View><BrowserSettings><RefreshSettings><RefreshType>2</RefreshType><TriggerSignalId>trig</TriggerSignalId>" +
                    "<MinimumSecondsBetweenLoads>0</MinimumSecondsBetweenLoads></RefreshSettings><MonitorSettings><MonitoringType>0</MonitoringType>" +
                    "<AddressBase>http://127.0.0.1/?v={0}</AddressBase><Placeholders><Placeholder><Nr>0</Nr><SignalId>val</SignalId></Placeholder>" +
                    "</Placeholders></MonitorSettings></BrowserSettings></View>"));
                var browser = Find<ChromiumWebBrowser>(view.MainControl);
                // Milliseconds are turned into ticks by multiplying by 10,000. The second advance,
                // from 1000 to 2000 ms, covers both edges at once.
                foreach (long ms in new long[] { 1000, 2000 })
                    ((IMultiSourceView)view).AdvanceTime(new[] { new AdvanceInfo(ms * 10000, false) });
                Assert.Equal("http://127.0.0.1/?v=1599", browser.Address);
                form.Close();
            }
        }

        /// <summary>
        /// Records the user name of each Continue call and ignores the password.
        /// </summary>
        class AuthCallback : CefSharp.IAuthCallback
        {
            public readonly System.Collections.Generic.List<string> Users = new System.Collections.Generic.List<string>();
            public void Continue(string username, string password) => Users.Add(username);
            public void Dispose() { }
        }

        /// <summary>The monitor's user name is given to the host of the settings' address, not to another host asking for a login.</summary>
        [Fact]
        public void BrowserGivesItsCredentialsOnlyToTheHostOfItsAddress()
        {
            var host = new TestHost();
            IViewPlugin2 plugin = host.LoadPlugin("View.WebBrowser.dll");
            using (var form = new Form())
            using (IView view = plugin.CreateView("WebBrowser", host))
            {
                form.Controls.Add(view.MainControl);
                form.Show();
                view.LoadFromXml(Xml("<View><BrowserSettings><MonitorSettings><MonitoringType>0</MonitoringType>" +
                    "<AddressBase>http://127.0.0.1/dashboard.html</AddressBase><UserName>operator</UserName></MonitorSettings></BrowserSettings></View>"));
                CefSharp.IRequestHandler handler = Find<ChromiumWebBrowser>(view.MainControl).RequestHandler;
                var callback = new AuthCallback();
                // The foreign host is refused and Continue is not called. The single entry in
                // Users after the second call confirms that.
                Assert.False(handler.GetAuthCredentials(null, null, "http://images.example/", false, "images.example", 80, "Images", "basic", callback));
                Assert.True(handler.GetAuthCredentials(null, null, "http://127.0.0.1/", false, "127.0.0.1", 80, "Dashboard", "basic", callback));
                Assert.Equal(new[] { "operator" }, callback.Users);
                form.Close();
            }
        }

        /// <summary>New browser settings start with the monitoring type and minimum time between loads saved as preferences.</summary>
        [Fact]
        public void BrowserSettingsStartWithTheSavedPreferences()
        {
            // These values are saved as preferences, which new settings objects then start from.
            var saved = new qualelia.Views.WebBrowser.BrowserSettings();
            saved.MonitorSettings.MonitoringType = qualelia.Views.WebBrowser.MonitoringType.MonitoredFolder;
            saved.RefreshSettings.MinimumSecondsBetweenLoads = 7;
            saved.SaveToRegistry();
            try
            {
                Assert.Equal(qualelia.Views.WebBrowser.MonitoringType.MonitoredFolder, new qualelia.Views.WebBrowser.BrowserMonitorSettings().MonitoringType);
                Assert.Equal(7, new qualelia.Views.WebBrowser.BrowserRefreshSettings().MinimumSecondsBetweenLoads);
            }
            finally
            {
                // The finally block writes back DynamicAddress and the default minimum, so later
                // tests start from them.
                saved.MonitorSettings.MonitoringType = qualelia.Views.WebBrowser.MonitoringType.DynamicAddress;
                saved.RefreshSettings.MinimumSecondsBetweenLoads = qualelia.Views.WebBrowser.BrowserRefreshSettings.MinimumSecondsBetweenLoadsDefault;
                saved.SaveToRegistry();
            }
        }

        [Fact]
        public void CamViewShowsItsCameraWithThePlayerNotInstalledNotice()
        {
            var host = new TestHost();
            // The host answers "cam1" with this camera channel, and its name and video server are
            // what the view is expected to show.
            host.Channels["cam1"] = new CameraChannel { IdString = "cam1", Name = "Gate camera", Camera = "cam1", VideoServer = "127.0.0.1" };
            // The version string passed here is the one quoted in the expected notice.
            CCPlayer.Initialize(false, null, false, "7.2");
            IViewPlugin2 plugin = host.LoadPlugin("View.qualeliaLiveCam.dll");
            Assert.Equal("CamView", plugin.GetViews().Single().Type);
            var prefs = (qualelia.View.Utility.GenericViewProperties)plugin.GetPreferences(host);
            Assert.IsType<qualelia.View.qualeliaLiveCam.ControlGeneral>(((qualelia.View.Utility.DynamicViewPropertiesNode)prefs.Nodes[0]).PreferencesControl);
            using (IView view = plugin.CreateView("CamView", host))
            {
                view.LoadFromXml(Xml("<View><CamView><channelId>cam1</channelId><ShowCameraName>1</ShowCameraName></CamView></View>"));
                var cc = Find<qualelia.View.qualeliaLiveCam.CamControl>(view.MainControl);
                Assert.Equal("Gate camera", cc.CameraName);
                Assert.Equal("127.0.0.1", cc.Server);
                Image image = null;
                string text = null;
                // The player fills the image and text through the ref arguments.
                cc.Player.GetErrorImageAndText(ref image, ref text);
                Assert.Equal("The camera player (version 7.2) is not installed.", text);
                var channels = new System.Collections.Generic.List<string>();
                view.GetChannels(channels);
                Assert.Equal(new[] { "cam1" }, channels);
            }
        }
    }
}
