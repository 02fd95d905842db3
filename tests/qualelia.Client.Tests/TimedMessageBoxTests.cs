using System.Windows.Forms;
using qualelia.Client;
using Xunit;

public class TimedMessageBoxTests
{
    // A timed message box (MessageBoxProvider with a timeout, shown as MessageBoxForm) whose default is the
    // second button: when the countdown runs out, that button is the one chosen.
    [Fact]
    public void TimeoutChoosesTheSecondButtonWhenItIsTheDefault()
    {
        DialogResult result = MessageBoxProvider.Show(null, "Reload the changed layout?", "", MessageBoxButtons.YesNo,
            MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, 1);
        Assert.Equal(DialogResult.No, result);
    }
}
