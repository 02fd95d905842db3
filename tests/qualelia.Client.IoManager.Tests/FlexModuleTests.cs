using System.Linq;
using System.Xml;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

namespace qualelia.Client.IoManager.Tests
{
    public class FlexModuleTests
    {
        // An X82 device with a client module in its slot 2 and a FLEX input device, read from the server's file: the
        // device's node lists its slots (free ones "X2", "X4", "X5", the client module in X3), the FLEX input's node its
        // four free slots; a signal renamed on the client module's page is saved back, the module still in its slot.
        [Fact]
        public void FlexDevicesShowTheirSlotsAndTheirClientModulesAreSavedBack()
        {
            iocagx config = ApplyOnPage<iomjl>(c =>
            {
                var doc = new XmlDocument();
                doc.LoadXml("<IoConfiguration><Module Nr='0' Type='" + (int)ModuleType.X82_ADC + "' Name='X82' Modules='1'><Link Nr='0' Dir='1' Type='" + (int)ModuleType.X82_ADC + "' /></Module>"
                    + "<Module Nr='1' Type='" + (int)ModuleType.Analog + "' Name='Card' ClientSlot='2'><Link Nr='0' Dir='1'><Signal Nr='0' Digital='0' Active='1' Name='In 1' /></Link><Link Nr='1' Dir='2' /></Module>"
                    + "<Module Nr='2' Type='" + (int)ModuleType.SIX_FC_INPUT + "' Name='FC'><Link Nr='0' Dir='1' Type='" + (int)ModuleType.SIX_FC_INPUT + "' /></Module></IoConfiguration>");
                foreach (iocalv module in iocagx.iocbv(doc).ioccm)
                {
                    module.ModuleNr = c.CreateModule(module.iojn).ModuleNr;
                    if (module.Links[0].iocj.Value == 0 && !(module is iocaos))
                        c.iocd.First().iocac(module.Links[0]);
                    c.iocz(module);
                }
            }, window =>
            {
                Node[] nodes = Nodes(Find<TreeControl>(window).Nodes).ToArray();
                Assert.Equal(new[] { "X2", nodes.Single(n => n.Text.EndsWith(": Card")).Text, "X4", "X5" }, nodes.Single(n => n.Text.EndsWith(": X82")).Nodes.Cast<Node>().Select(n => n.Text));
                Assert.Equal(new[] { "X2", "X3", "X4", "X5" }, nodes.Single(n => n.Text.EndsWith(": FC")).Nodes.Cast<Node>().Select(n => n.Text));
                return nodes.Single(n => n.Text.EndsWith(": Card"));
            }, page => ((iocbao)page.iomdd.iomb.GetRow(0)).Name = "Speed");
            var device = Assert.IsType<iocaoz>(config.ioccm.Single(m => m.Name == "X82"));
            var card = Assert.IsType<iocaos>(Assert.Single(device.iodr));
            Assert.Equal(2, card.ioee);
            Assert.Equal("Speed", card.Links[0].iocag.Single().Name);
            Assert.IsType<iocaoz>(config.ioccm.Single(m => m.Name == "FC"));
        }
    }
}
