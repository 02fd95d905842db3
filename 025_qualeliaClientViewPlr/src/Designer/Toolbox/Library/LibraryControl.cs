/*
 * A toolbox entry for one control. It wraps a serialized control, takes its image from the
 * registered view object for the control's view type, and reads and writes its name and serialized
 * control as XML.
 */
using System.Drawing;
using System.Xml;
using qualelia.Client.View.Plr.Designer.Serialization;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library
{
    public class LibraryControl : LibraryItem
    {
        public SerializedControl Control { get; set; } = new SerializedControl();

        public Image Image
        {
            get
            {
                ViewObjectInfo viewObject = ViewObjectManager.GetViewObjectInfo(Control.ViewType);
                // An unregistered view type falls back to the default image.
                return viewObject == null ? Resources.imgDefault : viewObject.Image;
            }
        }

        public override void SaveToXml(IViewHost3 viewHost3, XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "Name", Name);
            xmlOut.WriteStartElement("Control");
            Control.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        public override void LoadFromXml(IViewHost3 viewHost3, XmlElement node)
        {
            Name = XmlHelper.LoadElementString(node, "Name");
            XmlElement child = node["Control"];
            // Without a Control element, the existing Control instance is kept unchanged.
            if (child == null)
            {
                return;
            }
            // A fresh instance makes the loaded data replace the previous control completely.
            Control = new SerializedControl();
            Control.LoadFromXml(child);
        }
    }
}
