// The add panel of the module pages under its readable name: the bordered panel holding the pages'
// add, connect and clear links (iomw); PanelColor and BorderColor are its border colour.
global using AddPanel = qualelia.Controls.AddPanel;

namespace qualelia.Controls
{
    internal class AddPanel : iomw
    {
        public System.Drawing.Color PanelColor
        {
            get { return ioma; }
            set { ioma = value; }
        }

        public System.Drawing.Color BorderColor
        {
            get { return ioma; }
            set { ioma = value; }
        }
    }
}
