using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.PropertyModel.UI.Editor;

namespace qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties
{
    public class Model
    {
        /// <summary>
        /// One entry per frame of the dynamic, in frame order.
        /// </summary>
        public List<FrameColumn> FrameColumns { get; set; }

        public List<PlaceholderRow> PlaceholderRows { get; set; }

        /// <summary>
        /// Writes editor values back in frame order; frames that lack the placeholder have no
        /// editor and are skipped.
        /// </summary>
        public void Save(Data.Dynamic dynamic)
        {
            foreach (PlaceholderRow pr in PlaceholderRows)
            {
                foreach (PropertyRow prop in pr.Properties)
                {
                    int editorIndex = 0;
                    for (int i = 0; i < dynamic.Frames.Count; i++)
                    {
                        var framePlaceholder = dynamic.Frames[i].FramePlaceholders.FirstOrDefault(fv => fv.PlaceholderId == pr.PlaceholderInstance.Id);
                        if (framePlaceholder == null)
                            continue;
                        PropertyEditor propEd = prop.FramePropertyEditors[editorIndex++];
                        framePlaceholder.Property.Value = propEd.Value.Value;
                    }
                }
            }
        }

        public int CountNumRows()
        {
            // Three fixed rows plus two per placeholder, e.g. two placeholders give seven rows.
            int rows = 3; //1 Row for the frame names 1 for the value name and 1 for the value's value.
            foreach (PlaceholderRow pr in PlaceholderRows)
            {
                rows++;
                rows++;
            }

            return rows;
        }
    }
}
