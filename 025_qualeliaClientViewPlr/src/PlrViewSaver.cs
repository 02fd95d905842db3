/*
 * Writes a PLR view as XML in the version 2 layout that PlrViewLoader reads. The output holds the
 * surface and designer settings, then the dynamics, then one ViewObject per view instance, then
 * the placeholder instances. Each ViewObject carries its position, dynamics, conditions and its
 * own settings. Design is stopped before writing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    internal class PlrViewSaver
    {
        private readonly PlrView plrView;

        public PlrViewSaver(PlrView plrView)
        {
            this.plrView = plrView;
        }

        /// <summary>
        /// Each WriteStartElement is closed by a matching WriteEndElement, so the output is a
        /// single PlrView element. Dynamics, ViewObjects and Placeholders are written even when
        /// empty.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            plrView.Designer.StopDesign();

            xmlOut.WriteStartElement("PlrView");
            xmlOut.WriteAttributeString("Name", plrView.ViewName);
            // The version is always "2", so the loader takes its current-format branches for files
            // written here.
            xmlOut.WriteAttributeString("Version", "2");
            plrView.Surface.SaveToXml(xmlOut);
            plrView.Designer.SaveToXml(xmlOut);

            xmlOut.WriteStartElement("Dynamics");
            plrView.DynamicManager.DynamicSettings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("ViewObjects");
            foreach (var viewInstance in plrView.ViewInstances)
            {
                xmlOut.WriteStartElement("ViewObject");

                // standard
                xmlOut.WriteAttributeString("Type", viewInstance.View.ViewType);
                XmlHelper.AddElement(xmlOut, "Name", viewInstance.View.ViewName);
                // Written so the loader can pass the guid back to AddView when it rebuilds the
                // instance.
                XmlHelper.AddElement(xmlOut, "Guid", viewInstance.Guid.ToString());
                XmlHelper.AddElement(xmlOut, "Location", viewInstance.DynamicRegion.Location);
                XmlHelper.AddElement(xmlOut, "Size", viewInstance.View.MainControl.Size);

                // dynamic position
                xmlOut.WriteStartElement("DynamicPosition");
                XmlHelper.AddElement(xmlOut, "RegionSize", viewInstance.DynamicRegion.Size);
                XmlHelper.AddElement(xmlOut, "RegionLocation", viewInstance.DynamicRegion.Location);
                xmlOut.WriteStartElement("X");
                viewInstance.ChannelX.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
                xmlOut.WriteStartElement("Y");
                viewInstance.ChannelY.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
                XmlHelper.AddElement(xmlOut, "InvertX", viewInstance.InvertX);
                XmlHelper.AddElement(xmlOut, "InvertY", viewInstance.InvertY);
                xmlOut.WriteEndElement();

                // dynamic visibility
                xmlOut.WriteStartElement("DynamicVisible");
                viewInstance.VisibleCondition.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();

                xmlOut.WriteStartElement("DynamicEnable");
                viewInstance.EnableCondition.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();

                // view object settings
                xmlOut.WriteStartElement("ViewObjectSettings");
                viewInstance.View.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();

                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();

            // Placeholder instances are saved apart from the dynamics, matching the loader's
            // version 2 branch, which reads them from this element.
            xmlOut.WriteStartElement("Placeholders");
            foreach (var placeholderInstance in plrView.PlaceholderInstances)
            {
                xmlOut.WriteStartElement("PlaceholderInstance");
                placeholderInstance.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();

            xmlOut.WriteEndElement();
        }
    }
}
