using System;
using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.Client;
using Xunit;

public class DialogsProjectTests
{
    // Opening a project with address books: the dialog lists them and preselects the ones the server lacks or
    // holds in another size; an identical book stays unchecked, so it is not loaded again.
    [Fact]
    public void ProjectAddressBooksPreselectChangedOnes()
    {
        DateTime now = DateTime.Now;
        var info = new PdaProjectInformation
        {
            AddressBooks = new List<ProjectAddressBookInfo>
            {
                new ProjectAddressBookInfo { Name = "Line1.adr", ProjectFile = new AddressBookFileInfo(20480, now), LoadedFile = new AddressBookFileInfo(20480, now) },
                new ProjectAddressBookInfo { Name = "Line2.adr", ProjectFile = new AddressBookFileInfo(4096, now), LoadedFile = new AddressBookFileInfo(2048, now) },
                new ProjectAddressBookInfo { Name = "Press.adr", ProjectFile = new AddressBookFileInfo(1536, now) },
            },
        };
        using (var form = new LoadAddressBooksForm(info, true))
        {
            Assert.Equal(new[] { "Line2.adr", "Press.adr" }, form.AddressBooksToImport.ToArray());
            Assert.NotEqual("Project_load_ab_files_missing", form.Controls.Find("lbInfo", true).Single().Text);
        }
    }
}
