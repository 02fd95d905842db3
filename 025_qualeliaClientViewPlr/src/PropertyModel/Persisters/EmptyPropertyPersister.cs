/*
 * A no-op persister: Load returns a new empty list and Save ignores its input. The provider falls
 * back to it for unknown view types.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Persisters
{
    using System.Collections.Generic;
    using Core;

    public class EmptyPropertyPersister : IPropertyPersister
    {
        public IList<Property> Load()
        {
            return new List<Property>();
        }

        public void Save(IList<Property> values)
        {
        }
    }
}
