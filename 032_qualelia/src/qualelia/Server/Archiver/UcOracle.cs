using System;
using qualelia.Client;

namespace qualelia.Server.Archiver
{
    /// <summary>
    /// The Oracle page of the connection dialog (iomabv): the Oracle connection panel under the
    /// names the dialog uses; its client box and TNS list show what the server's Oracle client
    /// reports (SetOraVersion: "client|tns name|…").
    /// </summary>
    public class UcOracle : OracleConnectionCtrl, UiAdapter
    {
        public string TxtUserName { get => DBUser; set => DBUser = value; }

        public string TxtPassword { get => DBPassword; set => DBPassword = value; }

        public DbOracleAddressHandling AddressHandling { get => DbOracleAddressHandling; set => DbOracleAddressHandling = value; }

        public string SID { get => DatabaseName; set => DatabaseName = value; }

        public string Uri => SimpleAddress;

        public bool IsSIDSelected => UseSid;

        public string SelectedTnsName => DbTnsName;

        public void SetAddress(string address) => SetAddressPart(address);

        public void SetOraVersion(string info) => SetDbClientInfo(info);

        public event EventHandler TestConnectionRequested { add => TestConnectionClicked += value; remove => TestConnectionClicked -= value; }

        public event EventHandler ConnectionNameChanged { add => ConnectionChanged += value; remove => ConnectionChanged -= value; }

        public string DefaultConnectionName => Connection;

        public string ButtonText => TestConnectionButtonLabel;
    }
}
