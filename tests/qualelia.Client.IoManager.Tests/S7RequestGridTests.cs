using DevExpress.XtraGrid;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// The S7 request grid (iomlg; nothing in the window opens it yet) shows a DIG512 module's connectors as sixteen bit
// rows each: a row's operand is its connector's word with the bit, its value that bit of the word the server reports.
public class S7RequestGridTests
{
    [Fact]
    public void Dig512RowsShowTheBitsOfTheirConnectorsWord()
    {
        using (var grid = new iomlg())
        {
            grid.SetRequests(new iocalg(), DataTypeMode.Dig512);
            var rows = (iomlg.S7ReqInfo[])Find<GridControl>(grid).DataSource;
            Assert.Equal(32 * 16, rows.Length);

            var word = new S7RequestSignalInfo { Active = true, Name = "DIG1", S7Operand = "MW4", S7DataType = S7DataTypeEnum.WORD };
            grid.SetRequestSignals(new[] { word });
            grid.SetDynamicSignals(new[] { new S7RequestDynamicSignalInfo { Value = 8 } });
            Assert.Equal("MW4.3", rows[3].S7Operand);
            Assert.Equal("1", rows[3].S7Value);
            Assert.Equal("0", rows[2].S7Value);
            Assert.Equal("?", rows[16].S7Value);
        }
    }
}
