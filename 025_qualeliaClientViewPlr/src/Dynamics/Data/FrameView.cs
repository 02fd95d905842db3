/*
 * Pairs a view reference with a property set and serializes both as nested settings; the view
 * reference starts with an empty id.
 */
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class FrameView : Settings
    {
        public ViewGuidReference View { get; set; } = new ViewGuidReference(string.Empty);

        public PropertySet PropertySet { get; set; } = new PropertySet();

        public override void VisitAll(Visitor visitor)
        {
            visitor.VisitSubSettings(nameof(View), View);
            visitor.VisitSubSettings(nameof(PropertySet), PropertySet);
        }
    }
}
