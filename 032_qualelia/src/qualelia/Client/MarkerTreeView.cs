using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;

namespace qualelia.Client
{
    /// <summary>
    /// The markers an Inspectra module hands to its linked modules as offsets (the linked modules tab): one node per linked
    /// module (MarkerDictionary: per module number its markers), below it its markers with a check box. FillMarkerTreeView
    /// shows the markers the dictionary holds; RefillMarkerTreeView shows each used marker of the profile (RealProfile),
    /// checked when the module takes it, with its offset value (OffsetForEachMarkerValue, per marker number). In the
    /// linked modules mode a check takes the marker into the module's list or out of it. DoCallsOnMarkerValueChange shows
    /// the offset values again after they changed.
    /// </summary>
    internal class MarkerTreeView : TreeView
    {
        private bool filling;

        public MarkerTreeView()
        {
            CheckBoxes = true;
        }

        public bool LinkedModulesMode { get; set; }

        public IocInspectra Module { get; set; }

        public Dictionary<int, List<CInspectraMarker>> MarkerDictionary { get; set; }

        public InspectraSpectrumProfile RealProfile { get; set; }

        public Dictionary<int, string> OffsetForEachMarkerValue { get; set; }

        public bool MarkersTabWasOpened { get; set; }

        public void FillMarkerTreeView()
        {
            Fill(module => module.Value);
        }

        public void RefillMarkerTreeView()
        {
            List<CInspectraMarker> used = RealProfile == null ? new List<CInspectraMarker>() : RealProfile.GetUsedMarkers();
            Fill(module => used);
        }

        public void DoCallsOnMarkerValueChange()
        {
            foreach (TreeNode moduleNode in Nodes)
                foreach (TreeNode markerNode in moduleNode.Nodes)
                    markerNode.Text = MarkerText((CInspectraMarker)markerNode.Tag);
        }

        private void Fill(System.Func<KeyValuePair<int, List<CInspectraMarker>>, List<CInspectraMarker>> markersOf)
        {
            filling = true;
            BeginUpdate();
            Nodes.Clear();
            foreach (KeyValuePair<int, List<CInspectraMarker>> module in (MarkerDictionary ?? new Dictionary<int, List<CInspectraMarker>>()).OrderBy(m => m.Key))
            {
                TreeNode moduleNode = Nodes.Add(module.Key.ToString());
                moduleNode.Tag = module.Key;
                foreach (CInspectraMarker marker in markersOf(module))
                {
                    TreeNode markerNode = moduleNode.Nodes.Add(MarkerText(marker));
                    markerNode.Tag = marker;
                    markerNode.Checked = module.Value.Any(m => m.Number == marker.Number);
                }
                moduleNode.Checked = moduleNode.Nodes.Count > 0 && moduleNode.Nodes.Cast<TreeNode>().All(n => n.Checked);
            }
            ExpandAll();
            EndUpdate();
            filling = false;
        }

        private string MarkerText(CInspectraMarker marker)
        {
            string offset;
            return OffsetForEachMarkerValue != null && OffsetForEachMarkerValue.TryGetValue(marker.Number, out offset) && !string.IsNullOrEmpty(offset)
                ? marker.Name + " = " + offset
                : marker.Name;
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            CInspectraMarker marker = e.Node.Tag as CInspectraMarker;
            if (filling || !LinkedModulesMode || marker == null || MarkerDictionary == null)
                return;
            List<CInspectraMarker> markers = MarkerDictionary[(int)e.Node.Parent.Tag];
            markers.RemoveAll(m => m.Number == marker.Number);
            if (e.Node.Checked)
                markers.Add(marker);
        }
    }
}
