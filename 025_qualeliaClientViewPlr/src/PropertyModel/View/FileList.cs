/*
 * Persister for file list views that exposes no properties: Load returns a new empty list and Save
 * ignores what it is given.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core;

namespace qualelia.Client.View.Plr.PropertyModel.View
{
    class FileList : Persisters.IPropertyPersister
    {
        private readonly IView view;

        public FileList(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            return new List<Property>(); // currently no settings there
        }

        public void Save(IList<Property> values)
        {
        }
    }
}
