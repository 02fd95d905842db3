using System.Linq;
using System.Reflection;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class HPCiRequestDialogTests
    {
        // The HPCi request dialog (iomvx) lists each processor with its request status and an icon for it:
        // a processor that reports Error gets the error icon of a global error, not the OK icon.
        [Fact]
        public void ErroredProcessorGetsTheErrorIcon()
        {
            var info = new CHPCiRequestInfo
            {
                CpuInfos = new[]
                {
                    new CHPCiCPURequestInfo { FullName = "CPU1", RequestStatus = HPCiRequestStatusEnum.Ok },
                    new CHPCiCPURequestInfo { FullName = "CPU2", RequestStatus = HPCiRequestStatusEnum.Error },
                    new CHPCiCPURequestInfo { FullName = "CPU3", RequestStatus = HPCiRequestStatusEnum.GlobalError },
                },
            };
            using (var dialog = new iomvx(null, null, PcInterfaceType.cytaRio))
            {
                typeof(iomvx).GetMethod("UpdateTree", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { info });
                var tree = (TreeControl)typeof(iomvx).GetField("tree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                Assert.Equal("CPU2 : Error", tree.Nodes[1].Text);
                Assert.Equal(new[] { 0, 5, 5 }, tree.Nodes.Cast<Node>().Select(n => n.ImageIndex));
            }
        }
    }
}
