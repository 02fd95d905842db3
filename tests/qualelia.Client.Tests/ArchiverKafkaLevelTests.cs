using qualelia;
using qualelia.Server.Archiver;
using Xunit;

public class ArchiverKafkaLevelTests
{
    // The Kafka level page's Event Hub settings (KafkaEventHubSettingsCtrl) store the connection as
    // Azure's Kafka endpoint wants it: SASL PLAIN over SSL, user "$ConnectionString" and the connection
    // string as password; the message timeout is shown in seconds and kept in milliseconds.
    [Fact]
    public void EventHubConnectionIsStoredAsSaslPlainWithTheConnectionString()
    {
        var level = new KafkaTimeLevelConfiguration();
        level.ConnectionConfig.MsgTimeoutMs = 30000;
        using (var page = new KafkaEventHubSettingsCtrl(null))
        {
            page.SetConfig(level);
            page.ConnectionString = "Endpoint=sb://plant.example/;SharedAccessKey=k";
            page.StoreConfig(true);
        }
        KafkaSecurityConfiguration security = level.ConnectionConfig.ClusterSecurity;
        Assert.Equal(KafkaSecurityType.SASL_SSL, security.SecurityType);
        Assert.Equal(KafkaSaslType.Plain, security.SASLConfig.SaslType);
        Assert.Equal("$ConnectionString", security.SASLConfig.Username);
        Assert.Equal("Endpoint=sb://plant.example/;SharedAccessKey=k", security.SASLConfig.Password);
        Assert.Equal("Endpoint=sb://plant.example/;SharedAccessKey=k", level.ConnectionConfig.ClusterAddress);
        Assert.Equal(30000, level.ConnectionConfig.MsgTimeoutMs);
    }
}
