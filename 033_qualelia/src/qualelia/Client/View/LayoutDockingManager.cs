using System;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Docking;

namespace qualelia.Client.View
{
    /// <summary>
    /// Docking manager that raises an event once a layout has been loaded from XML.
    /// </summary>
    public class LayoutDockingManager : DockingManager
    {
        public LayoutDockingManager(ScrollableControl container, Crownwood.DotNetMagic.Common.VisualStyle style) : base(container, style) { }

        private EventHandler layoutLoaded;

        /// <summary>
        /// occurs after the xml from the count has been processed
        /// since the docking manager does things like remove all existing tabpages
        /// registering to the event of the Loaded event of the inherited type doesnt work
        /// since it is to soon and some actions like this will be overridden.
        /// </summary>
        public event EventHandler LayoutLoaded { add => layoutLoaded += value; remove => layoutLoaded -= value; }
        /// <summary>
        /// Handlers run on the caller's thread after LoadConfigFromXml returns. If loading throws,
        /// LayoutLoaded is not raised.
        /// </summary>
        public void LoadLayoutFromXml(XmlReader reader)
        {
            this.LoadConfigFromXml(reader);
            layoutLoaded?.Invoke(this, new EventArgs());
        }
    }
}
