/*
 * Base for every entry in the library tree: each item has a name and must write itself to XML and
 * read itself back using the view host.
 */
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library
{
    public abstract class LibraryItem
    {
        public string Name { get; set; }

        public abstract void SaveToXml(IViewHost3 viewHost3, XmlTextWriter xmlOut);
        public abstract void LoadFromXml(IViewHost3 viewHost3, XmlElement node);
    }
}
