using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using static qualelia.Client.IoManager.Tests.WindowPages;
using Xunit;

public class EmailInterfaceTests
{
    // An e-mail interface's node opens its page; an account added there with its server and STARTTLS (whose
    // standard port the page puts in) and made the default reaches the server with Apply and is read back.
    [Fact]
    public void EmailAccountIsApplied()
    {
        iocagx config = ApplyOnPage<iomajf>(PcInterfaceType.Email, page =>
        {
            Find<Button>(page, "btnAdd").PerformClick();
            Find<TextBox>(page, "tbServerName").Text = "smtp.example.com";
            Find<ComboBox>(page, "cbConnSecurity").SelectedIndex = 1;
            Find<CheckBox>(page, "ckDefault").Checked = true;
        });
        var itf = (iocto)config.iocd.Single(i => i.iokf == PcInterfaceType.Email);
        CEmailAccountSettings account = Assert.Single(itf.ioca);
        Assert.Equal("smtp.example.com", account.Hostname);
        Assert.Equal(587, account.Port);
        Assert.Equal("cytaRio@example.com", account.EmailAddress);
        Assert.Equal(account.GUID, itf.iocc);
    }

    // An account left without a name gets "host:port" when another account is added; the added account
    // keeps its own name.
    [Fact]
    public void AddedAccountKeepsItsNameWhenThePreviousOneGetsTheDefault()
    {
        string added = null;
        iocagx config = ApplyOnPage<iomajf>(PcInterfaceType.Email, page =>
        {
            Find<Button>(page, "btnAdd").PerformClick();
            Find<TextBox>(page, "tbServerName").Text = "smtp.example.com";
            Find<TextBox>(page, "tbAccountName").Text = "";
            Find<Button>(page, "btnAdd").PerformClick();
            added = Find<TextBox>(page, "tbAccountName").Text;
        });
        var itf = (iocto)config.iocd.Single(i => i.iokf == PcInterfaceType.Email);
        string[] names = itf.ioca.Select(a => a.AccountName).ToArray();
        Assert.StartsWith("smtp.example.com:", names[0]);
        Assert.Equal(added, names[1]);
        Assert.NotEqual(names[0], added);
    }
}
