/*
 * Builds the toolbox's default control library from every registered view object. Each object is
 * grouped by the category the categorizer assigns to its type, and the invisible category is
 * dropped. Each remaining category becomes a folder of control entries. The folders go into one
 * new library inside a new store bound to the given view host, and that store is returned.
 */
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.Designer.Serialization;
using qualelia.Client.View.Plr.Designer.Toolbox.ControlCategorization;
using qualelia.Client.View.Plr.Designer.Toolbox.Library;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr.Designer.Toolbox
{
    internal class DefaultControlsProvider
    {
        public ControlLibraryStore GetDefaultControls(IViewHost3 viewHost)
        {
            Categorizer categorizer = new Categorizer();
            // The query is lazy: grouping and categorizing run only when the loop below enumerates
            // it, which is after the library has been created.
            IEnumerable<LibraryFolder> categories = ViewObjectManager.ViewObjects
                // Group by category
                .GroupBy(viewObject => categorizer.Categorize(viewObject.Type))
                // Skip invisible category
                .Where(category => category.Key != Categorizer.InvisibleCategory)
                .Select(category =>
                {
                    LibraryFolder folder = new LibraryFolder
                    {
                        Name = category.Key.DisplayText
                    };
                    // Each Add re-sorts the folder, so entries end up in ordinal name order rather
                    // than in registration order.
                    foreach (LibraryItem item in CreateControls(category))
                    {
                        folder.Add(item);
                    }
                    return folder;
                });

            ControlLibraryStore store = new ControlLibraryStore(viewHost);
            ControlLibrary library = store.NewLibrary();
            library.Name = Resources.DefaultTools;
            library.Image = Resources.Toolbox;
            foreach (LibraryItem item in categories)
            {
                library.Add(item);
            }
            return store;
        }

        private IList<LibraryItem> CreateControls(IEnumerable<ViewObjectInfo> viewObjectInfos)
        {
            // Each entry wraps a serialized control that holds only the view type and takes the
            // display name as its name. Cast is needed because the list must be typed as
            // LibraryItem, not LibraryControl.
            return viewObjectInfos
                .Select(viewObject => new LibraryControl
                {
                    Control = new SerializedControl { ViewType = viewObject.Type },
                    Name = viewObject.DisplayName
                })
                .Cast<LibraryItem>()
                .ToList();
        }
    }
}
