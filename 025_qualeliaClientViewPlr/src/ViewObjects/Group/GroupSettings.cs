/*
 * Holds the group's one setting, a background colour that starts transparent and is handed by
 * reference to the settings visitor.
 */
using System.Drawing;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Group
{
    public class GroupSettings : Settings
    {
        private Color backColor = Color.Transparent;

        public Color BackColor { get => backColor; set => backColor = value; }

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit(PropertyModel.Core.Properties.BackColor.Name, ref backColor);
        }
    }
}
