using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using qualelia.Utility;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class SimotionSymbolBrowserTests
    {
        // A Simotion address book of the client's Simotion folder: one data point a line, its dotted name, its
        // data type and its access.
        const string Book =
            "; press line\n" +
            "Press.Axis1.position\tREAL\tRead\n" +
            "Press.Axis1.enabled\tBOOL\tReadWrite\n" +
            "Press.Axis1.setpoint\tLREAL\tWrite\n" +
            "Press.Axis1.table\tARRAY [1..3] OF INT\tRead\n" +
            "Press.speed\tDINT\n";

        class Owner : iomadd
        {
            public readonly List<iocbdc> Added = new List<iocbdc>();
            public void iorg(List<iocbdc> datapoints) { Added.AddRange(datapoints); }
            public void iook() { }
        }

        // Nothing in the I/O manager opens the Simotion symbol browser; it is made as its owner would make it, on a
        // module reading the book: a symbol typed in is found in the tree and Add hands its data point to the owner.
        [Fact]
        public void BrowserHandsTheTypedSymbolsDataPointToItsOwner()
        {
            WithBook(browser =>
            {
                Owner owner = (Owner)typeof(iomadg).GetField("protocol", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser);
                browser.Symbol = "Press.Axis1.position";
                Assert.Equal("REAL", Find<TextBox>(browser, "tbDatatype").Text);
                Find<Button>(browser, "btOK").PerformClick();

                IoDimVariable point = Assert.IsType<IoDimVariable>(Assert.Single(owner.Added));
                Assert.Equal("Press.Axis1.position", point.GetFullSymbolName());
                Assert.Equal(iocbcw.Read, point.ioceq);
            });
        }

        // The analog signals' browser takes readable analog data points only: with the unsupported ones shown too, a
        // BOOL or a write-only data point is listed but can't be added; an array element is handed on as that element.
        [Fact]
        public void AnalogBrowserTakesReadableAnalogPointsAndArrayElements()
        {
            WithBook(browser =>
            {
                Button ok = Find<Button>(browser, "btOK");
                Find<CheckBox>(browser, "ckHideUnsupported").Checked = false;
                browser.Symbol = "Press.Axis1.enabled";
                Assert.Equal("BOOL", Find<TextBox>(browser, "tbDatatype").Text);
                Assert.False(ok.Enabled);
                browser.Symbol = "Press.Axis1.setpoint";
                Assert.False(ok.Enabled);

                browser.Symbol = "Press.Axis1.table[2]";
                Assert.Equal("INT", Find<TextBox>(browser, "tbDatatype").Text);
                Assert.True(ok.Enabled);
                ok.PerformClick();
                Owner owner = (Owner)typeof(iomadg).GetField("protocol", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(browser);
                Assert.Equal("Press.Axis1.table[2]", Assert.IsType<IoArrayVariable>(Assert.Single(owner.Added)).GetFullSymbolName());
            });
        }

        static void WithBook(Action<iomadg> test)
        {
            string root = Path.Combine(Path.GetTempPath(), "f5-simotion-" + Guid.NewGuid().ToString("N"));
            string oldRoot = ClientPath.GetAbsolutePath("");
            FieldInfo manager = typeof(SimotionAddressBookManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
            Directory.CreateDirectory(Path.Combine(root, "Simotion"));
            File.WriteAllText(Path.Combine(root, "Simotion", "Press.adr"), Book);
            try
            {
                ClientPath.SetRootPath(root);
                manager.SetValue(null, null);
                using (iomadg browser = new iomadg(new Owner()))
                {
                    browser.AddMode = true;
                    browser.DataTypeMode = DataTypeMode.Analog;
                    browser.SetProject(new iocbdp { AdbName = "Press" });
                    browser.Show();
                    Application.DoEvents();
                    test(browser);
                }
            }
            finally
            {
                ClientPath.SetRootPath(oldRoot);
                manager.SetValue(null, null);
                Directory.Delete(root, true);
            }
        }

        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
    }
}
