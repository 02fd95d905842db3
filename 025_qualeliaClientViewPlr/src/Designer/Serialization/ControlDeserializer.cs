/*
 * Rebuilds a live view from a SerializedControl, and separately gathers the channel names a
 * serialized view refers to. The view type name selects a factory through ViewObjectManager; the
 * XML configuration, size, location and name are then applied to the new view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace qualelia.Client.View.Plr.Designer.Serialization
{
    public class ControlDeserializer
    {
        private readonly IViewHost3 viewHost;

        public ControlDeserializer(IViewHost3 viewHost)
        {
            this.viewHost = viewHost;
        }

        /// <summary>
        /// Returns null when the view type is unknown. A zero Size or Location is treated as unset,
        /// so a control saved at (0,0) keeps its default position; a null Name falls back to the
        /// view type name.
        /// </summary>
        public IView Deserialize(SerializedControl serializedControl)
        {
            ViewObjectInfo voi = ViewObjectManager.GetViewObjectInfo(serializedControl.ViewType);
            if (voi == null)
                return null;

            IView view = voi.CreateInstance(viewHost, null);
            XmlDocument doc = new XmlDocument();

            if (serializedControl.Configuration != null)
            {
                doc.LoadXml(serializedControl.Configuration);
                view.LoadFromXml(doc);
            }

            if (serializedControl.Size != Size.Empty)
                view.MainControl.Size = serializedControl.Size;
            if (serializedControl.Location != Point.Empty)
                view.MainControl.Location = serializedControl.Location;

            view.ViewName = serializedControl.Name ?? serializedControl.ViewType;
            return view;
        }

        /// <summary>
        /// Adds the channel names found in the configuration XML to channels; a parse failure or
        /// any other exception is swallowed, leaving whatever was added before it.
        /// </summary>
        internal static void GetChannels(SerializedControl serializedControl, List<string> channels)
        {
            ViewObjectInfo voi = ViewObjectManager.GetViewObjectInfo(serializedControl.ViewType);
            if (voi == null) return;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(serializedControl.Configuration);
                voi.GetChannels(doc, channels);
            }
            catch (Exception)
            { }
        }
    }
}
