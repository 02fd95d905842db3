using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.FFT;
using Xunit;

namespace View.FFT.Tests
{
    public class FFTLayoutComponentTests
    {
        static IView CreateView(TestHost host, out Form form)
        {
            IView view = host.LoadPlugin("View.FFT.dll").CreateView("FFTView");
            form = new Form { ClientSize = new Size(600, 400) };
            view.MainControl.Dock = DockStyle.Fill;
            form.Controls.Add(view.MainControl);
            Assert.NotEqual(IntPtr.Zero, ((Control)view).Handle);
            return view;
        }

        /// <summary>The highest line of the view's latest spectrum, advancing the view over the data until it has one.</summary>
        static double Peak(IView view)
        {
            var results = new System.Collections.Generic.List<ObserverData>();
            ((IObservedFFT)view).NewResult += results.Add;
            for (long t = 0; t <= (long)TestHost.N * TestHost.Timebase && results.Count == 0; t += TimeSpan.TicksPerMillisecond * 100)
            {
                view.AdvanceTime(t, false);
                for (int i = 0; i < 5; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            }
            for (int i = 0; i < 100 && results.Count == 0; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Assert.NotEmpty(results);
            return results[results.Count - 1].binValues.Max();
        }

        /// <summary>
        /// A signal dropped on the view (its curve takes the settings the view's first start stored), then
        /// the view saved into a layout and loaded from it as the client's layout does (a View element, its
        /// inner XML loaded into a new view): the reopened view's spectrum has the values it had, the
        /// sine's amplitude, not their squares.
        /// </summary>
        [Fact]
        public void DroppedCurveKeepsItsValuesThroughSaveAndOpenLayout()
        {
            var host = new TestHost();
            IView view = CreateView(host, out Form form);
            var data = new DataObject(new ChannelDragObject(new[] { "S" }));
            foreach (string handler in new[] { "OnDragEnter", "OnDragDrop" })
                typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(view, new object[] { new DragEventArgs(data, 0, 100, 100, DragDropEffects.Copy, DragDropEffects.None) });
            double before = Peak(view);
            Assert.InRange(before, 2.0, 3.5);

            var text = new StringWriter();
            using (var writer = new XmlTextWriter(text))
            {
                writer.WriteStartElement("View");
                writer.WriteAttributeString("Type", view.ViewType);
                view.SaveToXml(writer);
                writer.WriteEndElement();
            }
            view.Dispose();
            form.Dispose();
            var layout = new XmlDocument();
            layout.LoadXml(text.ToString());
            var page = new XmlDocument();
            page.LoadXml(layout.DocumentElement.InnerXml);

            IView reopened = CreateView(host, out form);
            reopened.LoadFromXml(page);
            Assert.Equal(before, Peak(reopened), 3);
            reopened.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// A view with no signal shows no value axis: its grid has no ticks along the values, with
        /// the base axis horizontal (VerTickList) and vertical (HorTickList).
        /// </summary>
        [Fact]
        public void GridHasNoValueTicksWithNoValueAxisShown()
        {
            var view = (FFTView)CreateView(new TestHost(), out Form form);
            LayoutManager layout = view.Manager.LayoutManager;
            Assert.Equal(Alignment.Horizontal, layout.BaseAlign);
            Assert.Empty(layout.VerTickList.ticks);
            ManagerSettings settings = view.Manager.CreateSettings();
            settings.layoutSettings.baseAlign = Alignment.Vertical;
            view.Manager.ApplySettings(settings);
            Assert.Equal(Alignment.Vertical, layout.BaseAlign);
            Assert.Empty(layout.HorTickList.ticks);
            view.Dispose();
            form.Dispose();
        }
    }
}
