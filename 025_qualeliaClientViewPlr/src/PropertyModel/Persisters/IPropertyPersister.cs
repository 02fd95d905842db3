/*
 * Reads and writes a property list; Save takes the same list type that Load returns.
 */
using qualelia.Client.View.Plr.PropertyModel.Core;
using System.Collections.Generic;

namespace qualelia.Client.View.Plr.PropertyModel.Persisters
{
    public interface IPropertyPersister
    {
        IList<Property> Load();
        void Save(IList<Property> values);
    }
}
