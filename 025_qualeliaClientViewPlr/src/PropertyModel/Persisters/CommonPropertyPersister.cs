/*
 * Reads and writes a view's name and its main control's width, height, left and top as properties.
 * Load and Save use the same guard: for a PlrView, or for a view without a main control, Load
 * returns an empty list and Save does nothing. Save starts from the values Load reports and unions
 * in the caller's list before writing each field back. A partial list can therefore be passed
 * without losing the other values.
 */
namespace qualelia.Client.View.Plr.PropertyModel.Persisters
{
    using System.Collections.Generic;
    using Core;
    using QPanelSettings;

    internal class CommonPropertyPersister : IPropertyPersister
    {
        private readonly IView view;

        public CommonPropertyPersister(IView view)
        {
            this.view = view;
        }

        public IList<Property> Load()
        {
            // The PlrView check comes first. For a PlrView, the MainControl test is never reached.
            if (view is PlrView || view.MainControl == null)
            {
                return new List<Property>();
            }

            var name = view.ViewName;

            return new List<Property>
            {
                new Property
                {
                    Descriptor = Properties.Name,
                    Value = name
                },
                new Property
                {
                    Descriptor = Properties.Width,
                    Value = view.MainControl.Width,
                },
                new Property
                {
                    Descriptor = Properties.Height,
                    Value = view.MainControl.Height,
                },
                new Property
                {
                    Descriptor = Properties.Left,
                    Value = view.MainControl.Left,
                },
                new Property
                {
                    Descriptor = Properties.Top,
                    Value = view.MainControl.Top,
                },
            };
        }

        public void Save(IList<Property> values)
        {
            // This must match the guard in Load. Otherwise the Load call below would return an
            // empty list for a view that is being written to.
            if (view is PlrView || view.MainControl == null)
            {
                return;
            }

            // When a descriptor is present in both collections, Union decides which value wins.
            // The caller's list is the one meant to take effect.
            var propertyCollection = new PropertyCollection(Load())
                .Union(new PropertyCollection(values));

            // MainControl is null-checked above, as in Load, so the element has a main control
            // here.
            view.ViewName = propertyCollection.GetString(Properties.Name);
            view.MainControl.Width = propertyCollection.GetInt(Properties.Width);
            view.MainControl.Height = propertyCollection.GetInt(Properties.Height);
            view.MainControl.Left = propertyCollection.GetInt(Properties.Left);
            view.MainControl.Top = propertyCollection.GetInt(Properties.Top);
        }
    }
}
