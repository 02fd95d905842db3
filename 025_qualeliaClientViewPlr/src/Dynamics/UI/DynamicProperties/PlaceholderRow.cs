/*
 * One placeholder instance and the property rows the grid lists beneath its bold heading.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel;

namespace qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties
{
    public class PlaceholderRow
    {
        public PlaceholderInstance PlaceholderInstance { get; set; }
        public List<PropertyRow> Properties { get; set; }
    }
}
