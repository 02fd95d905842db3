using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.Utility;
using Xunit;

public class PreferencesPrintingTests
{
    /// <summary>The Printing page as the preferences dialog (ibaco) makes it: the client's print colours and the views' lists (one with a strip colour of its own).</summary>
    static PrintColorControl Page()
    {
        var view = new List<PrintColor> { new PrintColor("Strip", ColorPurpose.Custom + 2, Color.Blue) };
        var page = new PrintColorControl(new viapptool.ColorPrintSettings(), new List<IList<PrintColor>> { view });
        page.LoadProperties();
        return page;
    }

    static List<ButtonColorEdit> Colours(Control page) => page.Controls.Cast<Control>()
        .SelectMany(c => c.Controls.OfType<ButtonColorEdit>()).ToList();

    // Configure → Preferences → Printing: the page shows the client's five default print colours (background,
    // foreground, chart, grid, axis) and nothing they do not keep (no view's strip colour, no Transparent box); a colour
    // changed there and kept with OK is what the page shows when opened again.
    [Fact]
    public void PrintingPageKeepsAChangedColour()
    {
        using (PrintColorControl page = Page())
        {
            List<ButtonColorEdit> colours = Colours(page);
            Assert.Equal(new[] { Color.White, Color.Black, Color.White, Color.LightGray, Color.Black }.Select(c => c.ToArgb()), colours.Select(b => b.SelectedColor.ToArgb()));
            Assert.Empty(page.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<CheckBox>()));
            colours[3].SelectedColor = Color.Red;
            page.SaveProperties();
        }
        using (PrintColorControl page = Page())
            Assert.Equal(Color.Red.ToArgb(), Colours(page)[3].SelectedColor.ToArgb());
    }

    // Preferences → Printing → a view's page (made as a plug-in's GetPreferences makes it, named after the view): a colour
    // kept with OK is what the page shows when it is made again.
    [Fact]
    public void ViewPageUnderPrintingKeepsAChangedColour()
    {
        var node = new PrintPropertiesNode("ScopeView", null, new viapptool.ColorPrintSettings());
        Colours(node.PreferencesControl)[3].SelectedColor = Color.Blue;
        node.SaveProperties();
        node.DisposeControl();
        node = new PrintPropertiesNode("ScopeView", null, new viapptool.ColorPrintSettings());
        ButtonColorEdit grid = Colours(node.PreferencesControl)[3];
        Color kept = grid.SelectedColor;
        grid.SelectedColor = Color.LightGray; // the default again, where the main page's test starts
        node.SaveProperties();
        node.DisposeControl();
        Assert.Equal(Color.Blue.ToArgb(), kept.ToArgb());
    }
}
