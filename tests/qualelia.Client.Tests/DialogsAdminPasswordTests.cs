using System;
using qualelia;
using qualelia.Con.AD;
using Xunit;

public class DialogsAdminPasswordTests
{
    // Changing the administrator's password in the user management: more than 15 characters, or a character
    // outside ASCII, is refused with a message naming the limit or the character, before anything reaches
    // the server.
    [Fact]
    public void AdminPasswordIsShortAscii()
    {
        var provider = new ADHelperImplementation(null);
        var admin = new ADHelperImplementation.User(new cytaRioUser("admin", PdaServerRightsFlag.UserAdministration, 0));
        Exception tooLong = Assert.Throws<Exception>(() => provider.ChangeUserPassword(admin, new string('x', 16)));
        Assert.Contains("15", tooLong.Message);
        Exception notAscii = Assert.Throws<Exception>(() => provider.ChangeUserPassword(admin, "Pässword"));
        Assert.Contains("ä", notAscii.Message);
    }
}
