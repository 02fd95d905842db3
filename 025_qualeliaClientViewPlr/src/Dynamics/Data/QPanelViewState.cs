/*
 * Stores a serializable snapshot of one view, pairing the view's Guid reference with its property
 * values, and visits both as sub-settings. The defaults are an empty Guid string and an empty
 * property set.
 */
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class QPanelViewState : Settings
    {
        public override void VisitAll(Visitor visitor)
        {
            visitor.VisitSubSettings("ViewGuid", ViewGuid);
            visitor.VisitSubSettings("Properties", Properties);
        }

        public ViewGuidReference ViewGuid { get; set; } = new ViewGuidReference(string.Empty);

        public PropertySet Properties { get; set; } = new PropertySet();
    }
}
