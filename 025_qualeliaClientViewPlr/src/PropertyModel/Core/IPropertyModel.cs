/*
 * Loads and saves a property list and carries an untyped tag for caller data.
 */
using System.Collections.Generic;

namespace qualelia.Client.View.Plr.PropertyModel.Core
{
    public interface IPropertyModel
    {
        IList<Property> Load();
        void Save(IList<Property> values);
        object Tag { get; set; }
    }
}
