/*
 * Calls the PROFINET name form's private name check by reflection on sample names: a valid name
 * yields no message, and each name that breaks a rule yields that rule's own text.
 */
using System.Reflection;
using qualelia.Controls;
using Xunit;

public class DeviceNameTests
{
    // The PROFINET device name check the dialog's OK button runs (capitals allowed, no "--MAC" form):
    // each broken rule gives its own message, a plain name passes.
    [Fact]
    public void DeviceNameRules()
    {
        using (var form = new PNAssignNameForm())
        {
            // The check is private, so it is fetched by reflection with instance and non-public
            // binding flags.
            MethodInfo check = typeof(PNAssignNameForm).GetMethod("IsValidDNSName", BindingFlags.Instance | BindingFlags.NonPublic);
            string Check(string name)
            {
                // The last slot is the out message; Invoke writes out values back into this array,
                // which is why the message is read from args[3].
                object[] args = { name, true, false, null };
                bool ok = (bool)check.Invoke(form, args);
                return ok ? null : (string)args[3];
            }

            Assert.Null(Check("Press-Line2.plc"));
            Assert.Equal("The device name must not look like an IP address.", Check("192.168.0.1"));
            Assert.Equal("The name part \"port-123\" must not look like a port name (port-xxx or port-xxx-xxxxx).", Check("port-123.x"));
            Assert.Equal("The name part \"line-\" must not end with a hyphen.", Check("line-.plc"));
            Assert.Equal("A part of the device name must not start with '-'.", Check("-line"));
            Assert.Equal("The character '_' is not allowed in a device name.", Check("line_2"));
            Assert.Equal("Each part of the device name between dots must have 1 to 63 characters.", Check("a..b"));
        }
    }
}
