/*
 * Tests the CAN device page's static cache of class codes per IP address and its diagnostics
 * polling, using a fake provider that counts queries. Some fields needed here are private to base
 * classes, so they are reached by reflection through their declaring type. The requests the page
 * sends carry the cached class code. Answers are accepted only for the request id that SetRequests
 * returned.
 */
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Controls;
using Xunit;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

public class CanDeviceTests
{
    class Device : IDiagnoseProvider3
    {
        public int Asked;
        public DiagnoseRequest[] Requests;
        public object DoCommandEx(DiagCommandType command, object args)
        {
            Asked++;
            return command == DiagCommandType.IOMGR_RETRIEVE_CAN_DEVICECODE_FOR_IP && (string)args == "10.1.2.3" ? (object)42 : null;
        }
        public bool DoCommand(DiagCommandType command, object args) { return false; }
        public byte[] ReadMemory(int id, int offset, int size) { return null; }
        public void WriteMemory(int id, int offset, byte[] data) { }
        public string GetLastDriverError() { return ""; }
        public void ResetProcessor(int id) { }
        public void ClearRequests() { }
        public int UpdateTime { get; set; }
        /// <summary>
        /// Returns 7, the request id that EndDiagnoseRequest must match later on.
        /// </summary>
        public int SetRequests(DiagnoseRequest[] requests, int updateTime) { Requests = requests; return 7; }
        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }
    }

    /// <summary>
    /// GetField on the declaring type is needed because private fields of a base class are not
    /// found through the derived type.
    /// </summary>
    static object Field(object o, System.Type type, string name)
    {
        return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    // The class code of a device is asked once per address (in any case); an address that gives none is
    // remembered as -1 until the window clears the mapping.
    [Fact]
    public void DeviceClassCodeIsAskedOncePerAddress()
    {
        // The mapping is static and shared between tests, so it is cleared first to make the Asked
        // counts predictable.
        CanDeviceControl.ClearDeviceClassCodeMapping();
        var device = new Device();
        Assert.Equal(42, CanDeviceControl.MapIpToSpecificDeviceClassCode("10.1.2.3", device));
        // Null from the provider is cached as -1, so the repeated lookup makes no new query and
        // Asked stays at 2.
        Assert.Equal(-1, CanDeviceControl.MapIpToSpecificDeviceClassCode("10.9.9.9", device));
        Assert.Equal(-1, CanDeviceControl.MapIpToSpecificDeviceClassCode("10.9.9.9", device));
        Assert.Equal(2, device.Asked);
        CanDeviceControl.ClearDeviceClassCodeMapping();
        CanDeviceControl.MapIpToSpecificDeviceClassCode("10.9.9.9", device);
        Assert.Equal(3, device.Asked);
    }

    // On the Diagnostics tab the page asks for the device's last CAN error under its class code every
    // 500 ms, and shows the answer of the cycle it asked in; an answer of an older cycle is dropped.
    [Fact]
    public void DiagnosticsTabAsksForTheLastCanError()
    {
        CanDeviceControl.ClearDeviceClassCodeMapping();
        var unit = new IOCanDeviceUnit { IpAddress = "10.1.2.3" };
        unit.Links[0].CanVariables.Add(new IOCanVariableInput { Name = "speed", BusNr = 0, CobNr = 0x181 });
        using (var control = new CanDeviceControl())
        {
            // The unit is put straight into the base class's field, with no call to a loading
            // method.
            typeof(CanUnitControl).GetField("m_unit", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, unit);
            Assert.True((bool)typeof(CanDeviceControl).GetMethod("UpdateValidation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, null));
            var tabs = (TabControl)Field(control, typeof(CanUnitControl), "m_tabControl");
            tabs.SelectedTab = (TabPage)Field(control, typeof(CanDeviceControl), "m_tabPageDiagnose");

            var device = new Device();
            // The 500 returned is the polling interval in milliseconds.
            Assert.Equal(500, control.RequestDiagnose(device));
            Assert.Single(device.Requests);
            Assert.Equal(DiagnoseRequestType.CANLastError, device.Requests[0].RequestType);
            Assert.Equal(42, device.Requests[0].Id);

            var diagnose = (CanDiagnoseControl)Field(control, typeof(CanDeviceControl), "m_canDiagnoseControl");
            var status = (TextBox)Field(diagnose, typeof(CanDiagnoseControl), "m_statusTB");
            // 8-byte header plus two buses of 432 bytes and 2048 eight-byte records each, that is
            // 33640 bytes.
            byte[] reply = new byte[8 + 2 * (432 + 2048 * 8)];
            reply[0] = 25;
            // Id 6 belongs to an older cycle, so the reply is dropped and the status stays dark
            // gray.
            control.EndDiagnoseRequest("CAN", 6, new object[] { reply });
            Assert.Equal(System.Drawing.Color.DarkGray, status.BackColor);
            // Id 7 matches, so the reply is shown and the status turns lime.
            control.EndDiagnoseRequest("CAN", 7, new object[] { reply });
            Assert.Equal(System.Drawing.Color.Lime, status.BackColor);
        }
    }
}
