/*
 * Tests the standard plugin's watch window: moving rows with its Down button, and how a watch
 * item's text follows a channel value through NaN. The second test bypasses the host. It sets an
 * item's Channel to a NumberChannel, whose reads return whatever Number the test has set, then
 * calls UpdateValue and reads Value through reflection on the type looked up by name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.Data;
using qualelia.Client.View;
using Xunit;

namespace View.Gauges.Tests
{
    public class WatchWindowTests
    {
        /// <summary>Down on the first of two watch rows shows them in their new order, the moved row still selected.</summary>
        [Fact]
        public void DownShowsTheRowsInTheirNewOrder()
        {
            var plugin = (IViewPlugin2)new qualelia.View.Standard.StandardViewsPlugin();
            using (IView view = plugin.CreateView("WatchWindow", new TestHost()))
            {
                view.AddChannel("[1:0]");
                view.AddChannel("[1:1]");
                // The grid and its main view are found by control name, searching all nested
                // controls.
                var gridView = (GridView)((GridControl)view.MainControl.Controls.Find("grid", true)[0]).MainView;
                // Clears the selection first, so that row 0 is the only selected and focused row
                // before Down is clicked.
                gridView.ClearSelection();
                gridView.FocusedRowHandle = 0;
                gridView.SelectRow(0);
                ((Button)view.MainControl.Controls.Find("btDown", true)[0]).PerformClick();
                // After the move the first row holds [1:1] and the second [1:0]. The selected rows
                // "1" and the focused handle 1 show that the moved row kept both selection and
                // focus at its new position.
                Assert.Equal("[1:1] [1:0] 1 1", gridView.GetRowCellDisplayText(0, "Id") + " " + gridView.GetRowCellDisplayText(1, "Id")
                    + " " + string.Join(",", gridView.GetSelectedRows()) + " " + gridView.FocusedRowHandle);
            }
        }

        /// <summary>A watch row whose number goes missing (NaN) and then comes back unchanged shows it again.</summary>
        [Fact]
        public void ValueBackAfterNaNIsShownAgain()
        {
            Type type = typeof(qualelia.View.Standard.StandardViewsPlugin).Assembly.GetType("qualelia.View.Standard.WatchWindow.WatchItem");
            object item = Activator.CreateInstance(type, "[1:0]");
            var channel = new NumberChannel();
            type.GetProperty("Channel").SetValue(item, channel);
            var shown = new List<string>();
            // For the sequence 1.5, NaN, 1.5 the expected texts are "1.5 mm", empty and "1.5 mm".
            // So the NaN step clears the text, and the repeated 1.5 is written again rather than
            // skipped as unchanged.
            foreach (double d in new[] { 1.5, double.NaN, 1.5 })
            {
                channel.Number = d;
                type.GetMethod("UpdateValue").Invoke(item, new object[] { new[] { new AdvanceInfo(0, false) } });
                shown.Add((string)type.GetProperty("Value").GetValue(item));
            }
            Assert.Equal("1.5 mm||1.5 mm", string.Join("|", shown));
        }

        class NumberChannel : IChannelInfo2, IChannelData, IChannel
        {
            public double Number;
            public string Id => "[1:0]";
            public IChannel Channel => this;
            public bool Valid { get => true; set { } }
            public IChannelData Data => this;
            public IChannelData CloneData() => this;
            public int ProviderId => 0;
            public int Timebase => 1;
            public long TimebaseL => 1;
            public TimeRange AvailableTimeRange => new TimeRange(0, long.MaxValue);
            /// <summary>
            /// No iterator is offered, so reads of this channel go through the Get methods, which
            /// return Number.
            /// </summary>
            public IChannelDataIterator Read(ref TimeRange range) => null;
            public float GetFloat(long time) => (float)Number;
            public double GetDouble(long time) => Number;
            public long GetLong(long time) => (long)Number;
            public string IdString => Id;
            public string Name => Id;
            /// <summary>
            /// This unit is the "mm" suffix expected in the watch item's text.
            /// </summary>
            public string Unit => "mm";
            public bool Digital => false;
            public bool IsText => false;
            public int ImageIndex => 0;
            public string Comment1 => "";
            public string Comment2 => "";
            public int DataType => 0;
        }
    }
}
