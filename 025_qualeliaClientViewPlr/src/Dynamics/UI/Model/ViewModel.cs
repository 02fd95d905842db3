/*
 * Pairs a view's name with its GUID reference. ToString returns the name, so lists show it.
 */
using System.Xml.Serialization;
using qualelia.Client.View.Plr.Dynamics.Data;

namespace qualelia.Client.View.Plr.Dynamics.UI.Model
{
    public class ViewModel
    {
        public string Name { get; set; }
        public ViewGuidReference ViewGuidReference { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
