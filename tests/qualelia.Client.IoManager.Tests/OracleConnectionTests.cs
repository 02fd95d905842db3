using qualelia.Client;
using qualelia.Server.Archiver;
using Xunit;

public class OracleConnectionTests
{
    // The Oracle connection panel (as the data store dialog's Oracle page fills and reads it): the address
    // handling picks the tab, an address goes to the field of that mode and empties the other, and a port text
    // that is not a number is read as the default port 1521.
    [Fact]
    public void AddressGoesToTheFieldOfTheChosenHandling()
    {
        using (var ctrl = new OracleConnectionCtrl())
        {
            ctrl.DbOracleAddressHandling = DbOracleAddressHandling.Tns;
            ctrl.SetAddressPart("PLANT");
            Assert.Equal(DbOracleAddressHandling.TnsName, ctrl.DbOracleAddressHandling);
            Assert.Equal("PLANT", ctrl.DbTnsName);
            Assert.Equal("", ctrl.SimpleAddress);

            ctrl.DbOracleAddressHandling = DbOracleAddressHandling.Ez;
            ctrl.SetAddressPart("dbhost");
            Assert.Equal(DbOracleAddressHandling.ServerName, ctrl.DbOracleAddressHandling);
            Assert.Equal("dbhost", ctrl.SimpleAddress);
            Assert.Equal("", ctrl.DbTnsName);

            ((System.Windows.Forms.TextBox)ctrl.Controls.Find("txtPort", true)[0]).Text = "port";
            Assert.Equal(1521, ctrl.Port);
        }
    }
}
