/*
 * Wraps a single property name as settings, stored under "PropertyName"; the parameterless
 * constructor leaves the name empty for a visitor to fill.
 */
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class PropertyNameSetElement : Settings
    {
        public PropertyNameSetElement()
        {

        }

        public PropertyNameSetElement(string propertyName)
        {
            this.propertyName = propertyName;
        }

        private string propertyName = string.Empty;
        public string PropertyName
        {
            get => propertyName;
            set => propertyName = value;
        }

        public override void VisitAll(Visitor visitor)
        {
            visitor.Visit(nameof(PropertyName), ref propertyName);
        }
    }
}
