/*
 * Chooses how to show properties for a set of views. A single view opens its own window if it
 * implements IViewWithProperties; otherwise nothing is shown. Several views are each wrapped in a
 * ViewPropertyModel, merged into one CombinedPropertyModel and edited in a shared PropertyWindow,
 * whose PropertiesSaved is forwarded to this class's subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.PropertyModel.UI
{
    class PropertyWindowManager
    {

        public event EventHandler PropertiesSaved;

        public void ShowPropertyWindow(IViewHost3 viewHost3, PlrView plrView, IList<IView> views, IWin32Window parent)
        {
            // Only exactly one view takes the single path; an empty list goes to the combined
            // window with no models.
            if (views.Count == 1)
            {
                // The single-view path does not raise this manager's PropertiesSaved.
                ShowDefaultPropertyWindow(views, parent);
            }
            else
            {
                ShowMultiViewsPropertyWindow(viewHost3, plrView, views, parent);
            }
        }

        private void ShowDefaultPropertyWindow(IList<IView> views, IWin32Window parent)
        {
            (views.First() as IViewWithProperties)?.ShowProperties(parent);
        }

        private void ShowMultiViewsPropertyWindow(IViewHost3 viewHost3, PlrView plrView, IList<IView> views,
            IWin32Window parent)
        {
            var combinedPropertyModel =
                new PropertyModel.Core.CombinedPropertyModel(
                    views.Select<IView, PropertyModel.Core.IPropertyModel>(view => new PropertyModel.Core.ViewPropertyModel(view, plrView)).ToList());

            var propertyWindow = new PropertyWindow(viewHost3);
            propertyWindow.PropertiesSaved +=
                (sender, args) => { PropertiesSaved?.Invoke(sender, args); };
            propertyWindow.Show(combinedPropertyModel, parent);
        }
    }
}
