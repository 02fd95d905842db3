using System.IO;
using System.Xml;
using qualelia.Client.View;
using Xunit;

public class DialogsDictionaryTests
{
    // The layout's dictionary of user strings: two English texts, a German language made from them and one
    // text translated; the dictionary goes into the layout and comes back. A key nobody entered shows marked,
    // and English, the base language, cannot be removed.
    [Fact]
    public void UserStringsComeBackPerLanguage()
    {
        var dictionary = new UserStringDictionary();
        dictionary.UpdateString("en", "Furnace", "Furnace temperature");
        dictionary.UpdateString("en-US", "Speed", "Roll speed");
        dictionary.AddCulture("de-DE", "Deutsch");
        dictionary.UpdateString("de", "Furnace", "Ofentemperatur");
        dictionary.RemoveCulture("en");

        var text = new StringWriter();
        using (var writer = new XmlTextWriter(text))
        {
            writer.WriteStartElement("UserStringDictionary");
            dictionary.Save(writer);
            writer.WriteEndElement();
        }
        var read = new UserStringDictionary();
        using (var reader = new XmlTextReader(new StringReader(text.ToString())))
        {
            reader.MoveToContent();
            read.Load(reader);
        }
        Assert.Equal(new[] { "en", "fr", "de" }, read.GetCultureCodes());
        Assert.Equal("Ofentemperatur", read.GetString("de-AT", "Furnace"));
        Assert.Equal("Roll speed", read.GetString("de", "Speed"));
        Assert.Equal("Furnace temperature", read.GetString("en", "Furnace"));
        Assert.Equal("Furnace", read.FindKeyForString("de", "Ofentemperatur"));
        Assert.Equal("[[Pressure]]", read.GetString("en", "Pressure"));
    }
}
