/*
 * Runs the capture properties panel over a capture module and checks what the panel writes back
 * into it. NoServer gives the panel a capture manager that reaches no server, and Field opens the
 * panel's private controls by name. The controls are filled after SetProperties and read back by
 * ReadProperties, both before the panel is disposed.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Capture;
using qualelia.Plugins;
using qualelia.Utility;
using Xunit;

public class CapturePropertiesTests
{
    /// <summary>
    /// Search returns an empty array, every Connect returns false or null and TryGetServer returns
    /// null, so any server lookup through this manager comes back empty.
    /// </summary>
    class NoServer : PluginCaptureManager
    {
        public iocach profile { get; set; }
        public ServiceLocator.HostResponse[] Search(int timeout) { return new ServiceLocator.HostResponse[0]; }
        public bool Connect(string host, int port) { return false; }
        public ICaptureServer Connect(iocach module, string host, int port) { return null; }
        public void Disconnect() { }
        public ICaptureServer TryGetServer() { return null; }
        public void SelectRegion() { }
    }

    /// <summary>
    /// A wrong field name makes GetField return null and GetValue throw, and a wrong T makes the
    /// cast throw.
    /// </summary>
    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    // The capture module's settings go through the properties panel: the quota is edited in GiB, the
    // monitor is shown 1-based, the region text becomes the module's screen region.
    [Fact]
    public void PanelWritesTheCaptureSettingsIntoTheModule()
    {
        var module = new iocach { HostToConnectto = "127.0.0.1", HostPort = 4711 };
        using (var panel = new qualeliaCaptureProperties(new NoServer { profile = module }))
        {
            panel.SetProperties(module, null);
            Assert.Equal("127.0.0.1", Field<TextBox>(panel, "tbAddress").Text);

            Field<NumericUpDown>(panel, "spQuota").Value = 2.5m;
            Field<NumericUpDown>(panel, "spMonIndex").Value = 3;
            Field<RadioButton>(panel, "rbDirectX").Checked = true;
            panel.ScreenRegion = new Rectangle(10, 20, 300, 200);
            // ReadProperties has to run inside the using block, while the controls still hold the
            // edited values.
            panel.ReadProperties(module);
        }

        // 2.5 GiB is 2.5 × 1073741824 = 2684354560 bytes, which is larger than int.MaxValue, hence
        // the long literal. Spinner value 3 comes back as index 2.
        Assert.Equal(2684354560L, module.CaptureParameters.Quota);
        Assert.Equal(2, module.CaptureParameters.MonitorIndex);
        Assert.Equal(CaptureMode.DirectX, module.CaptureParameters.Mode);
        Assert.Equal(new Rectangle(10, 20, 300, 200), module.CaptureParameters.ScreenRegion);
        // The port was only ever given as HostPort; it must come through the panel round-trip
        // unchanged.
        Assert.Equal(4711, module.iocnk);
    }
}
