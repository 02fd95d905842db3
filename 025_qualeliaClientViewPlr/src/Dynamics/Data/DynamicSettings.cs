/*
 * Holds the list of dynamics, serialized as "Dynamic" elements inside "Dynamics";
 * LoadFromXmlBackward reads the same list through a visitor flagged as Backward.
 */
using System.Collections.Generic;
using System.Xml;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.SettingSupport.Detail;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class DynamicSettings : Settings
    {
        public List<Dynamic> Dynamics { get; set; } = new List<Dynamic>();

        public override void VisitAll(Visitor visitor)
        {
            Dynamics = visitor.VisitList("Dynamics", "Dynamic", Dynamics);
        }

        public override void LoadFromXmlBackward(XmlNode xmlIn)
        {
            var visitor = new LoadFromXmlVisitor(xmlIn)
            {
                Backward = true
            };
            VisitAll(visitor);
        }
    }
}
