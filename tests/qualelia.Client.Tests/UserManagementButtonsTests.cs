using System.Drawing;
using System.Windows.Forms;
using qualelia.User.Forms.Controls;
using Xunit;

public class UserManagementButtonsTests
{
    // The user management as the client's window shows it (Close and Save layout visible) in a narrow window:
    // the button panel grows to hold the second row of buttons, so Close, Export… and Save layout can be reached.
    [Fact]
    public void UserManagementShowsEveryButton()
    {
        using (var form = new Form { ClientSize = new Size(560, 400) })
        {
            var control = new UserManagementControl { Dock = DockStyle.Fill };
            control.CloseButton.Visible = control.SaveLayoutButton.Visible = true;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            Assert.True(control.CloseButton.Bottom > 34, "the buttons fit on one row; the test needs two");
            Assert.True(control.CloseButton.Parent.ClientRectangle.Contains(control.CloseButton.Bounds), "Close lies outside its panel");
            form.Close();
        }
    }
}
