/*
 * Tests the hex viewer and its write dialog. The dialog is shown beside a viewer holding a zeroed
 * buffer, and its fields are filled in. The viewer's WriteData event then captures the offset and
 * bytes that Apply passes on. Non-public members, such as the address radix property, OnWrite,
 * writeForm and the info-area layout fields, are reached by reflection. Message boxes raised
 * during Apply are closed, and counted, by a timer-driven helper, so a rejected value can be
 * asserted. The last tests cover a file round trip and a mouse click in the info area, made
 * through a subclass that exposes OnMouseDown.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class HexViewerTests
    {
        /// <summary>
        /// Searches the whole control tree; Single fails the test when no control, or more than
        /// one, has that name.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        // the viewer's address radix (set from the profile and its context menu)
        static void ShowHexAddress(HexViewer viewer, bool hex)
        {
            // The property is non-public, so it is set by reflection. The two halves of the first
            // test show the dialog reading its offset as hex when this is true and as decimal when
            // it is false.
            typeof(HexViewer).GetProperty("ShowHexAddress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(viewer, hex);
        }

        [Fact]
        public void WriteFormWritesTheShownValueBackAtItsOffset()
        {
            using (HexViewer viewer = new HexViewer())
            using (HexWriteForm form = new HexWriteForm(viewer))
            {
                viewer.SetData(new byte[32]);
                int address = -1;
                byte[] written = null;
                // Each write overwrites the captured pair, so the assertions always see the latest
                // Apply.
                viewer.WriteData += (a, b) => { address = a; written = b; };
                form.Show();

                // the viewer's selection as a signed double word, shown in hex
                ShowHexAddress(viewer, true);
                // As a 32-bit int, -2 is stored as the bytes FE FF FF FF in little-endian order,
                // which the box shows as the value FFFFFFFE.
                form.SetData(0x10, BitConverter.GetBytes(-2));
                Assert.Equal("FFFFFFFE", Find<TextBox>(form, "tbData").Text);
                Find<Button>(form, "btApply").PerformClick();
                Assert.Equal(0x10, address);
                Assert.Equal(BitConverter.GetBytes(-2), written);

                // a decimal float entered by the user at a decimal offset
                ShowHexAddress(viewer, false);
                Find<RadioButton>(form, "rbFloat").Checked = true;
                Find<RadioButton>(form, "rbDec").Checked = true;
                // With the decimal radix, offset text 20 becomes address 20; read as hex it would
                // have been 0x20, that is 32.
                Find<TextBox>(form, "tbOffset").Text = "20";
                Find<TextBox>(form, "tbData").Text = "1.5";
                Find<Button>(form, "btApply").PerformClick();
                Assert.Equal(20, address);
                // With Float chosen, 1.5 is written as the four bytes of 1.5f, not the eight bytes
                // of a double.
                Assert.Equal(BitConverter.GetBytes(1.5f), written);
            }
        }

        // a hex value entered with a minus sign is written as its two's complement, e.g. -1 as all ones
        [Fact]
        public void WriteFormWritesANegativeHexValueAsAllOnes()
        {
            using (HexViewer viewer = new HexViewer())
            using (HexWriteForm form = new HexWriteForm(viewer))
            {
                viewer.SetData(new byte[32]);
                byte[] written = null;
                viewer.WriteData += (a, b) => written = b;
                form.Show();
                ShowHexAddress(viewer, true);
                form.SetData(0x10, BitConverter.GetBytes(0));
                Find<TextBox>(form, "tbData").Text = "-1";
                // Apply runs through the helper in case it raises a message box; how many boxes it
                // showed is not asserted here.
                ClosingMessageBoxes(() => Find<Button>(form, "btApply").PerformClick());
                Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, written);
            }
        }

        // a value that does not parse is refused and nothing is written
        [Fact]
        public void WriteFormWritesNothingForAValueThatDoesNotParse()
        {
            using (HexViewer viewer = new HexViewer())
            using (HexWriteForm form = new HexWriteForm(viewer))
            {
                viewer.SetData(new byte[32]);
                byte[] written = null;
                viewer.WriteData += (a, b) => written = b;
                form.Show();
                ShowHexAddress(viewer, false);
                Find<RadioButton>(form, "rbDec").Checked = true;
                Find<TextBox>(form, "tbOffset").Text = "4";
                Find<TextBox>(form, "tbData").Text = "12a";
                // 12a does not parse as a decimal number, so exactly one message box is expected
                // and WriteData never fires.
                Assert.Equal(1, ClosingMessageBoxes(() => Find<Button>(form, "btApply").PerformClick()));
                Assert.Null(written);
            }
        }

        // the write dialog opened after scrolling down shows the cursor's address, the scrolled lines included
        [Fact]
        public void WriteFormOpensAtTheCursorAddressAfterScrolling()
        {
            using (HexViewer viewer = new HexViewer())
            {
                viewer.SetData(new byte[4096]);
                ShowHexAddress(viewer, false);
                // Setting the scroll bar to 10 scrolls lines off the top, so the first visible
                // address is no longer 0 and the cursor address has to include those lines.
                viewer.Controls.OfType<VScrollBar>().Single().Value = 10;
                // OnWrite is the non-public handler that opens the write dialog. It is invoked
                // with a null sender, and the dialog is then read from the private writeForm field
                // and disposed by the using block.
                typeof(HexViewer).GetMethod("OnWrite", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(viewer, new object[] { null, EventArgs.Empty });
                using (Form form = (Form)typeof(HexViewer).GetField("writeForm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(viewer))
                {
                    Assert.NotEqual(0, viewer.FirstVisibleAddress);
                    // With the decimal radix set above, the offset box holds the cursor address in
                    // decimal, as ToString gives it.
                    Assert.Equal(viewer.GetCursorAddress().ToString(), Find<TextBox>(form, "tbOffset").Text);
                }
            }
        }

        // a file loaded into the viewer and saved again keeps its length and bytes
        [Fact]
        public void FileLoadedAndSavedAgainIsUnchanged()
        {
            // GetTempFileName creates an empty file; the test overwrites it and deletes it in
            // finally.
            string file = System.IO.Path.GetTempFileName();
            try
            {
                byte[] content = { 1, 2, 3, 4, 5 };
                System.IO.File.WriteAllBytes(file, content);
                using (HexViewer viewer = new HexViewer())
                {
                    viewer.LoadFromFile(file);
                    // The save goes over the same file it was loaded from, so the read below sees
                    // only what the viewer wrote.
                    viewer.SaveToFile(file);
                }
                Assert.Equal(content, System.IO.File.ReadAllBytes(file));
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        // a click on the gap right after the first bit group of the info area selects its last bit, bit 0
        [Fact]
        public void ClickAfterTheFirstBitGroupSelectsBitZero()
        {
            using (ClickableViewer viewer = new ClickableViewer())
            {
                viewer.SetData(new byte[32]);
                viewer.FieldSelection = true;
                // Left is infoLeft plus 8 character widths and half a width, and the click adds
                // the same again. For example, with a width of 8, left is infoLeft + 68 and the
                // click lands at infoLeft + 136. The y coordinate is the middle of the first info
                // line.
                int width = viewer.Info("infoCharWidth"), left = viewer.Info("infoLeft") + 8 * width + width / 2;
                viewer.Click(left + 8 * width + width / 2, viewer.Info("infoTop") + viewer.Info("infoLineHeight") / 2);
                Assert.Equal(0, viewer.SelectedFieldBit);
            }
        }

        class ClickableViewer : HexViewer
        {
            /// <summary>
            /// Reads a private int field of the base class by name; the cast fails if the field is
            /// not an int.
            /// </summary>
            public int Info(string field) => (int)typeof(HexViewer).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this);
            /// <summary>
            /// Calls the protected OnMouseDown directly as a single left click, without a real
            /// mouse message.
            /// </summary>
            public void Click(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        // runs the action, closing each message box it shows; returns how many it showed
        static int ClosingMessageBoxes(Action action)
        {
            int shown = 0;
            // A Windows Forms timer ticks on the UI thread, so its ticks run inside the message
            // loop of any modal box the action shows.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Any visible open form whose type name contains MessageBox counts; when none
                    // is open, the tick does nothing.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name.Contains("MessageBox"));
                    if (box == null)
                        return;
                    shown++;
                    box.Close();
                };
                timer.Start();
                // The action blocks while a box is open; the using block disposes the timer once
                // the action returns.
                action();
            }
            return shown;
        }
    }
}
