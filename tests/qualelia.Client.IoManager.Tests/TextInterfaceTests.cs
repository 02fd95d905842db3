/*
 * Opens a text interface's page through the main window's tree, captures the diagnose request the
 * page registers, and feeds it answers by request id. An answer with another id must leave the
 * grid untouched, and only the matching one fills its rows.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Client.IoManager.Tests;
using qualelia.IoConfiguration;
using qualelia.Plugins;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class TextInterfaceTests
{
    // A text interface's node shows its connections page: the page asks the server for the state of the
    // interface's connections (by the interface type) and shows the answer of that request only; rows
    // past the answer stay unknown.
    [Fact]
    public void TheTextInterfaceShowsItsConnectionsState()
    {
        using (iomjp window = new iomjp())
        {
            iocagx config = new iocagx();
            // The interface is made from its physical id alone, and its node then chooses the
            // page.
            iocarg itf = config.iocad(new PhysId(PcInterfaceType.TextInterface, 0));
            iomls node = window.iomao(itf);
            DataInterfaceControl page = Assert.IsType<DataInterfaceControl>(node.iopc());
            ((iomid)page).iomax(node.iopa(), null);

            var provider = new LinkDiagnoseProvider();
            ((iomih)page).ionl(provider);
            DiagnoseRequest request = Assert.Single(provider.Requests);
            Assert.Equal(DiagnoseRequestType.TechnoConnDiag, request.RequestType);
            Assert.Equal((int)PcInterfaceType.TextInterface, request.Id);

            var answer = new List<TechnoConnectionDiag>
            {
                new TechnoConnectionDiag { Module = "3: Texts", MessageCounter = 12, StatusOk = true, Status = "OK",
                    LastMessageTime = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc).Ticks },
            };
            GridView view = Find<DevExpress.XtraGrid.GridControl>(page).MainView as GridView;
            ((iomih)page).iomac("text", provider.RequestId + 1, new object[] { answer });
            Assert.Equal("?", view.GetRowCellValue(0, "Module"));
            ((iomih)page).iomac("text", provider.RequestId, new object[] { answer });
            Assert.Equal("3: Texts", view.GetRowCellValue(0, "Module"));
            // The counter shows as text, so 12 is compared as "12".
            Assert.Equal("12", view.GetRowCellValue(0, "MessageCounter"));
            Assert.Equal("?", view.GetRowCellValue(1, "Status"));
        }
    }
}
