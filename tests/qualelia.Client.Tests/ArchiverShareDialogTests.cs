using System.Collections.Generic;
using qualelia.Utility;
using Xunit;

public class ArchiverShareDialogTests
{
    // A share whose user limit is switched off (MaxUsers -2) comes back from the dialog unchanged.
    [Fact]
    public void DisabledUserLimitIsKeptWhenTheSharesAreRead()
    {
        var share = new Share { NetName = "dat", Path = @"C:\dat", MaxUsers = -2 };
        using (var dlg = new ArchiverLevelShareDlg())
        {
            dlg.SetShares(new List<Share> { share });
            List<Share> result = dlg.GetShares();
            Assert.Single(result);
            Assert.Equal(-2, result[0].MaxUsers);
        }
    }
}
