/*
 * One placeholder property. The descriptor's text labels the row, and the editors fill the frame
 * columns in frame order.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.PropertyModel.UI.Editor;

namespace qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties
{
    public class PropertyRow
    {
        public PropertyDescriptor PropertyDescriptor { get; set; }
        public List<PropertyEditor> FramePropertyEditors { get; set; }
    }
}
