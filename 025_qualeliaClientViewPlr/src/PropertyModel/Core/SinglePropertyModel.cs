/*
 * Narrows a ViewPropertyModel to the one property named propertyName, filtering both what Load
 * returns and what Save passes on.
 */
using System.Collections.Generic;
using System.Linq;

namespace qualelia.Client.View.Plr.PropertyModel.Core
{
    public class SinglePropertyModel : IPropertyModel
    {
        private readonly ViewPropertyModel vpm;

        private readonly string propertyName;

        public SinglePropertyModel(ViewPropertyModel vpm, string propertyName)
        {
            this.vpm = vpm;
            this.propertyName = propertyName;
        }

        public SinglePropertyModel(IView view, PlrView plrView, string propertyName)
        {
            vpm = new ViewPropertyModel(view, plrView);
            this.propertyName = propertyName;
        }

        public object Tag { get; set; }

        /// <summary>
        /// Names are matched by exact, case-sensitive string comparison. A name the view doesn't
        /// have yields an empty list, and Save then passes an empty list on.
        /// </summary>
        public IList<Property> Load()
        {
            return vpm.Load()
                .Where(x => x.Descriptor.Name.Equals(propertyName))
                .ToList();
        }

        public void Save(IList<Property> values)
        {
            vpm.Save(values.Where(x => x.Descriptor.Name.Equals(propertyName))
                .ToList());
        }
    }
}
