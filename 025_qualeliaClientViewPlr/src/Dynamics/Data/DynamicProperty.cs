/*
 * Holds one named property value of a dynamic frame and serializes it through the settings
 * visitor. The value is wrapped in Any so an arbitrary object can be visited as sub-settings. It
 * is then read back, so a loading visitor replaces it.
 */
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class DynamicProperty : Settings
    {

        private string name;

        public string Name
        {
            get => name;
            set => name = value;
        }

        private object value;

        public object Value
        {
            get => value;
            set => this.value = value;
        }

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit("Name", ref name);
            Any any = new Any(value);
            visitor.VisitSubSettings("Value", any);
            value = any.ToObject();
        }

        public DynamicProperty Clone()
        {
            // Builds the copy by running SettingsCopier into a new instance.
            return SettingsCopier.Copy(this, new DynamicProperty());
        }
    }
}
