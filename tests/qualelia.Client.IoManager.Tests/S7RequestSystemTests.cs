/*
 * Checks the S7 request system diagnostics page against a stub provider that records the one
 * command it is sent and returns a prepared answer. The page's text boxes are private fields, so
 * they are read through reflection. A second update with no module shows that the page empties
 * what the first update filled in.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;
using Xunit;

public class S7RequestSystemTests
{
    // The S7 request system page asks the server for the module's request system (a request-module
    // number is moved into its own range) and shows the versions, counts and operands it gets.
    [Fact]
    public void PageShowsTheRequestSystemOfTheModule()
    {
        // The answer lists one operand but reports UsedOperands as 2, so the used-operands box
        // shows the reported count, not the length of the list.
        var provider = new Provider
        {
            Answer = new CS7UdpRequestSystemDiag
            {
                DBVersion = "2.1",
                FBVersion = "3.0",
                MaxOperands = 64,
                UsedOperands = 2,
                Operands = new List<CS7UdpRequestOperand> { new CS7UdpRequestOperand { Operand = "DB10.DBW0", Size = 16 } }
            }
        };
        using (var page = new iomaka())
        {
            page.Update(provider, new iocsn { ModuleNr = 5 });
            Assert.Equal(DiagCommandType.GetS7RequestSystemDiag, provider.Command);
            // Module 5 is sent as 1000005, meaning the request-module number is offset by
            // 1,000,000.
            Assert.Equal(1000005, provider.Args);
            Assert.Equal("2.1", Field(page, "tbDBVer").Text);
            Assert.Equal("2", Field(page, "tbUsedOp").Text);

            // With a null module the page clears the fields instead of asking the provider again.
            page.Update(provider, null);
            Assert.Equal("", Field(page, "tbDBVer").Text);
        }
    }

    static TextBox Field(iomaka page, string name)
    {
        // If the name matches no private field, GetField returns null and the call fails with a
        // NullReferenceException.
        return (TextBox)typeof(iomaka).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
    }

    class Provider : IDiagnoseProvider3
    {
        public object Answer;
        public DiagCommandType Command;
        public object Args;
        /// <summary>
        /// Only this member matters to the test: it keeps the last command and arguments for the
        /// assertions and returns Answer unchanged, while the other members are inert stubs.
        /// </summary>
        public object DoCommandEx(DiagCommandType command, object commandArgs) { Command = command; Args = commandArgs; return Answer; }
        public bool DoCommand(DiagCommandType command, object commandArgs) { return false; }
        public byte[] ReadMemory(int id, int offset, int size) { return null; }
        public void WriteMemory(int id, int offset, byte[] data) { }
        public string GetLastDriverError() { return ""; }
        public void ResetProcessor(int id) { }
        public int UpdateTime { get; set; }
        public void ClearRequests() { }
        public int SetRequests(DiagnoseRequest[] requests, int updateTime) { return 0; }
        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }
    }
}
