using System;
using qualelia;
using qualelia.Client;
using Xunit;

public class ClientCfcTests
{
    // The CFC address book progress dialog is the reporter of the create request: a failure the
    // server reports is kept for the caller, the empty exception its own cancel throws is dropped.
    [Fact]
    public void ProgressDialogKeepsTheServersFailureOnly()
    {
        var args = new CFCCreateAddressbookArgs();
        using (var dlg = new iomue(args, null))
        {
            Assert.Same(dlg, args.Progress);
            dlg.Completed(new Exception(""));
            Assert.Null(dlg.Exception);
            var failure = new Exception("CPU D7 gave no charts");
            dlg.Completed(failure);
            Assert.Same(failure, dlg.Exception);
        }
    }
}
