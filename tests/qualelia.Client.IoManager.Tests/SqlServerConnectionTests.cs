using qualelia.Controls;
using qualelia.Server.Archiver;
using Xunit;

public class SqlServerConnectionTests
{
    // The archiver's SQL Server connection panel: the authentication type decides whether the password
    // entered counts (SQL Server and AD password) or not (Windows, AD integrated, managed identity).
    [Fact]
    public void PasswordCountsOnlyForAuthenticationsThatUseIt()
    {
        using (var ctrl = new SqlServerConnectionCtrl())
        {
            Assert.Equal(MsSqlServerAuthenticationType.SqlServerAuthentication, ctrl.CredentialType);
            ctrl.Password = "secret";
            Assert.Equal("secret", ctrl.Password);
            ctrl.CredentialType = MsSqlServerAuthenticationType.WindowsAuthentication;
            Assert.Equal("", ctrl.Password);
            ctrl.CredentialType = MsSqlServerAuthenticationType.ActiveDirectoryPassword;
            Assert.Equal("secret", ctrl.Password);
            ctrl.CredentialType = MsSqlServerAuthenticationType.AzureAuthentication;
            Assert.Equal("", ctrl.Password);
        }
    }
}
