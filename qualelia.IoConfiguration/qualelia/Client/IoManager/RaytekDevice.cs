using System.ComponentModel;
using System.Xml;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A Raytek pyrometer on a Raytek interface (032 qualelia/Client/IoManager/RaytekPropertiesControl.cs
    /// shows it): the address it is read at (a serial port or a network address), kept as an attribute of
    /// the module's element; its connection's name is its link's name.
    /// </summary>
    public class RaytekDevice : iocalv
    {
        /// <summary>Edited on the page's Connection tab (its value is taken from there when the page is left).</summary>
        [Browsable(false)]
        public string Address { get; set; } = "";

        internal override void SaveSettings(XmlWriter w)
        {
            w.WriteAttributeString("Address", Address ?? "");
        }

        internal override void LoadSettings(XmlElement e)
        {
            Address = e.GetAttribute("Address");
        }
    }
}
