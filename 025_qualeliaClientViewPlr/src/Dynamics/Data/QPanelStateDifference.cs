/*
 * Records which properties differ between two panel states. Each property name maps to the views
 * where it changed, and each entry holds the view reference with its old and new value.
 */
using System.Collections.Generic;

namespace qualelia.Client.View.Plr.Dynamics.Data
{
    public class QPanelStateDifference
    {
        /// <summary>
        /// Keyed by property name; QPanelStateManager.Difference adds at most one entry per view
        /// for each name.
        /// </summary>
        public Dictionary<string, List<ViewGuidReferenceAndValues>> DifferingProperties { get; set; }

        public QPanelStateDifference()
        {
            DifferingProperties = new Dictionary<string, List<ViewGuidReferenceAndValues>>();
        }
    }


    public class ViewGuidReferenceAndValues
    {
        public ViewGuidReference GuidReference;
        public object OldValue;
        public object NewValue;

        public ViewGuidReferenceAndValues(ViewGuidReference g, object oldValue, object newValue)
        {
            this.GuidReference = g;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
