/*
 * Describes a Path property along with a filter string, an initial directory and a flag for
 * choosing a folder; Instantiate binds a Path to this descriptor.
 */
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.PropertyModel.Core.Descriptor
{
    internal class PathPropertyDescriptor : PropertyDescriptor
    {
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
        public bool SelectFolder { get; set; }

        public Property Instantiate(Path value)
        {
            return new Property() { Descriptor = this, Value = value };
        }
    }
}
