using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class PlusControlSymbolsTests
    {
        // The PlusControl symbol browser lists the address book of its device (the client's PlusControl folder,
        // "<interface>.adr"): asked for analog symbols, a picked INT goes to the owner with its unit and comment
        // shown, while a BOOL is not offered and a type the book can't read (WSTRING) is hidden.
        [Fact]
        public void AnalogSymbolIsHandedToTheOwnerAndDigitalIsNotOffered()
        {
            const int device = 4711;
            string folder = ClientPath.GetAbsolutePath("PlusControl");
            string book = Path.Combine(folder, device + ".adr");
            Directory.CreateDirectory(folder);
            File.WriteAllLines(book, new[] { "# PlusControl address book", "Main.Level\tINT\t\t%\tTank level", "Main.Alarm\tBOOL\t\t\tAlarm", "Main.Note\tWSTRING" });
            var owner = new Owner();
            try
            {
                using (var browser = new PlusControlSymbolBrowser(owner) { DialogMode = true, DataType = DataTypeMode.Analog })
                {
                    browser.SetDevice(device);
                    browser.Show();
                    Button ok = (Button)browser.Controls.Find("btOK", true).Single();

                    browser.Filter = "Main.Alarm";
                    Assert.Null(browser.SelectedSymbol);
                    browser.Filter = "Main.Note";
                    Assert.Null(browser.SelectedSymbol);

                    browser.Filter = "Main.Level";
                    Assert.Equal("%", browser.Controls.Find("tbUnit", true).Single().Text);
                    Assert.Equal("Tank level", browser.Controls.Find("tbComment", true).Single().Text);
                    Assert.True(ok.Enabled);
                    ok.PerformClick();
                    Assert.Equal(new[] { "Main.Level" }, owner.Picked.Select(s => s.GetFullSymbolName()));
                }
            }
            finally
            {
                File.Delete(book);
            }
        }

        class Owner : iomzy
        {
            public List<ioczm> Picked = new List<ioczm>();
            public bool ioql(ioczm symbol, bool useComment) { Picked.Add(symbol); return true; }
            public ioczc ioma => null;
        }
    }
}
