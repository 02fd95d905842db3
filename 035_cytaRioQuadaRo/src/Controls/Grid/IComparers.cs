using System.Collections.Generic;
using qualelia;

namespace cytaRio.Shared.Gui.Controls.Grid
{
    /// <summary>
    /// Comparer for signals instance
    /// </summary>
    public class SignalByNameComparer : IComparer<ISignal>
    {
        /// <summary>
        /// Delegates to the shared name rule in RepositoryItemExpressionEdit so grid sorting
        /// matches the order that editor uses; null handling is whatever that method does.
        /// </summary>
        public int Compare(ISignal x, ISignal y)
        {
            return RepositoryItemExpressionEdit.CompareSignalsByName(x, y);
        }
    }

    /// <summary>
    /// Comparer for generic list instance
    /// </summary>
    public class GenericListItemComparer : IComparer<GenericListItem>
    {
        /// <summary>
        /// Uses the entries' own static Compare rule, so grid order follows GenericListItem's
        /// definition rather than a separate one here.
        /// </summary>
        public int Compare(GenericListItem x, GenericListItem y)
        {
            return GenericListItem.Compare(x, y);
        }
    }
}
