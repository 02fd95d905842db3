/*
 * A snapshot of one view. It holds the view's type name, location, size and the XML configuration
 * written by its SaveToXml. The panel id, adorner size, child index and dynamic configuration come
 * from the caller. The one-argument constructor fills these with empty strings, Size.Empty and
 * zero.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;

namespace qualelia.Client.View.Plr.Designer
{
    [Serializable]
    class PlrViewCopy
    {
        public string ViewType;
        public Point Location;
        public int ChildIndex;

        public Size Size;
        public Size AdornerSize;
        public string PanelId;
        public string Configuration;
        public String DynamicConfiguration;

        public PlrViewCopy(IView view)
            : this(view, String.Empty, String.Empty, Size.Empty, 0)
        {
        }

        public PlrViewCopy(IView view, string panelId, string dynConfig, Size adornerSize, Int32 childIndex)
        {
            this.ViewType = view.ViewType;
            this.Location = view.MainControl.Location;
            this.ChildIndex = childIndex;

            this.Size = view.MainControl.Size;
            this.AdornerSize = adornerSize;
            this.PanelId = panelId;
            this.DynamicConfiguration = dynConfig;

            // The configuration is captured as text. Flush pushes any buffered writer output into
            // the builder before it is read.
            StringBuilder Builder = new StringBuilder();
            XmlTextWriter XmlWriter = new XmlTextWriter(new StringWriter(Builder));
            view.SaveToXml(XmlWriter);
            XmlWriter.Flush();
            this.Configuration = Builder.ToString();
        }
    }
}
