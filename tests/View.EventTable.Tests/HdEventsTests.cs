/*
 * Runs the event table against a real HD server. A TCP probe finds a free port,
 * StandInServer.Start launches the server process on it, and the client's HD reader logs in as
 * admin. The view follows all stores live until the login event shows, then a query layout narrows
 * it to that event. Its Ack cell is then ticked through the grid editor, and the query is rerun to
 * show the acknowledged state. The finally block kills the server process if it is still running.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using Xunit;

namespace View.EventTable.Tests
{
    public class HdEventsTests
    {
        /// <summary>The client's view host as far as the event table asks it: its HD reader.</summary>
        class Host : IViewHost3
        {
            /// <summary>
            /// Set by the test to the connected reader.
            /// </summary>
            public IHdReader Reader;
            public ITimeSynchronizer TimeSynchronizer => null;
            public IDataProvider DataProvider => null;
            public ImageList GetChannelImageList() => new ImageList();
            public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
            public void Style(object control) { }
            public string HelpNamespace => string.Empty;
            public IChannelTree CreateChannelTree() => null;
            public object GetService(Type serviceType) => serviceType == typeof(IHdReader) ? Reader : null;
        }

        // The event table over the client's HD reader connected to the stand-in's HD server: live, it lists the
        // events of the server's event store (its log, with the HD login); a saved query for the log's Info events
        // whose text holds "HD login" lists that one event; ticking its Ack cell acknowledges it on the server, and the
        // query run again shows it acknowledged.
        [Fact]
        public void ListsLiveAndQueriedHdEventsAndAcknowledgesOne()
        {
            // Port 0 lets the system pick a free port; the listener is stopped at once so the
            // server can bind it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int hdPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The port returned by Start is not used further; the reader connects to hdPort.
            using (Process server = StandInServer.Start(out int port, "/hdport:" + hdPort))
            using (IHdReader reader = HdClient.CreateReader(HdUserType.PdaClient))
            using (var form = new Form())
            {
                try
                {
                    // The user name is set before ConnectEx, so the login runs as admin.
                    reader.UserLoginInfo.UserName = "admin";
                    Assert.Equal(HdConnectResult.Ok, reader.ConnectEx("127.0.0.1", hdPort));
                    using (IView view = ((IViewPlugin2)EventTableTests.LoadPlugin()).CreateView("EventTable", new Host { Reader = reader }))
                    {
                        var doc = new XmlDocument();
                        doc.LoadXml("<View><EventTable><FullLiveSubset>1</FullLiveSubset>" + EventTableTests.Columns + "</EventTable></View>");
                        view.LoadFromXml(doc.DocumentElement);
                        view.MainControl.Dock = DockStyle.Fill;
                        form.Controls.Add(view.MainControl);
                        form.Show();
                        view.OnChannelsUpdated();
                        var gridView = (GridView)view.MainControl.Controls.OfType<GridControl>().Single().MainView;
                        // Waits for the login event, whose message begins with HD login of admin;
                        // the server's start event must be listed as well.
                        EventTableTests.Pump(() => EventTableTests.Messages(gridView).Any(m => m.StartsWith("HD login of admin")));
                        Assert.Contains("Server started", EventTableTests.Messages(gridView));

                        var query = new MultiEventQuery("Logins", "");
                        query.Queries.Add(new EventQuery
                        {
                            Event = new EventQuery.EventExpression("Events", "Info"),
                            Expression = new EventQuery.BinaryExpression
                            {
                                Left = new EventQuery.FieldExpression(EventQuery.FieldType.Text, "Text"),
                                Operator = new EventQuery.BinaryOperator(EventQuery.OperatorType.Sub),
                                Right = new EventQuery.ValueExpression("HD login")
                            }
                        });
                        var sb = new StringBuilder();
                        using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                            query.SaveToXml(w, true);
                        // This layout adds an AckState column so the acknowledgement can be read
                        // and edited.
                        doc.LoadXml("<View><EventTable><Mode>2</Mode><Columns><Column Name=\"Message\">200</Column><Column Name=\"AckState\">60</Column></Columns>" + sb + "</EventTable></View>");
                        view.LoadFromXml(doc.DocumentElement);
                        EventTableTests.Pump(() => gridView.RowCount == 1);
                        Assert.StartsWith("HD login of admin", EventTableTests.Messages(gridView).Single());
                        // AckState is 0 before acknowledging.
                        Assert.Equal(0, gridView.GetRowCellValue(0, "AckState"));

                        EventAckResponse acknowledged = null;
                        // The assertion right after Toggle needs this event raised during the
                        // toggle itself, without further pumping.
                        reader.Acknowledged += r => acknowledged = r;
                        // the user clicks the row's Ack cell: its check editor opens over the cell and is ticked
                        var grid = (DataGridView)gridView.GridControl;
                        // The grid control is cast to DataGridView, and the Ack cell is found as
                        // the one whose column Tag is the grid view's AckState column.
                        grid.CurrentCell = grid.Rows[0].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.Tag == gridView.Columns.ColumnByFieldName("AckState"));
                        gridView.ShowEditor();
                        ((DevExpress.XtraEditors.CheckEdit)gridView.ActiveEditor).Toggle();
                        Assert.Equal("Info", acknowledged.Items.Single().EventId);
                        ToolStripItem[] buttons = view.MainControl.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).ToArray();
                        buttons.Single(b => b.Name == "btnQuery").PerformClick();
                        // After btnQuery reruns the query, the row's AckState must change from 0
                        // to 2.
                        EventTableTests.Pump(() => gridView.RowCount == 1 && 2.Equals(gridView.GetRowCellValue(0, "AckState")));
                        Assert.Equal(2, gridView.GetRowCellValue(0, "AckState"));
                    }
                }
                finally
                {
                    // Killed only if still running, since Kill on an exited process throws.
                    if (!server.HasExited)
                        server.Kill();
                }
            }
        }
    }
}
