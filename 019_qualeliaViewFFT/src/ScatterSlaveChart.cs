/*
 * Chart surface for a scatter slave graph whose drag, mouse and key handling mostly defers to the
 * base chart. Its own work is a context menu with a Marker submenu and a Harmonic submenu, built
 * from the view's marker settings and the manager's ScatterSlaveGeneralSettings. Choosing an item
 * copies the manager's settings, changes the marker id or harmonic, and applies the copy only if
 * the value changed. Leaving the chart refreshes the scatter marker manager's special value
 * labels, and moving the interactive marker is reported to the manager.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    internal class ScatterSlaveChart : SlaveChart
    {
        public ScatterSlaveChart(SlaveGraphManager slaveManager) : base(slaveManager) { }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragLeave(System.EventArgs e)
        {
            base.OnDragLeave(e);
        }

        protected override void OnDragOver(DragEventArgs drgevenOndragOvert)
        {
            base.OnDragOver(drgevenOndragOvert);
        }

        protected override void OnMouseMove(MouseEventArgs e, ref Cursor newCursor)
        {
            base.OnMouseMove(e, ref newCursor);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            // Labels are refreshed after the base handler has processed the leave.
            base.OnMouseLeave(e);
            (slaveManager.MarkerManager as ScatterSlaveMarkerManager).UpdateSpecialValueLabels();
        }

        /// <summary>
        /// Any mouse location permits a cursor change on this chart.
        /// </summary>
        protected override bool SureToChangeCursor(Point mouseLocation)
        {
            return true;
        }

        #region context menu

        protected override void AddOtherToContextMenuStrip()
        {
            base.AddOtherToContextMenuStrip();
            var markMan = slaveManager.MarkerManager;
            var markSettings = slaveManager.View.GetMarkerSettings();
            // Only a ScatterManager with scatter general settings gets marker menus; other
            // managers keep just the base items.
            var scatterMan = slaveManager as ScatterManager;
            if (scatterMan == null)
                return;
            var sliceGenSettings = scatterMan.GeneralSettings as ScatterSlaveGeneralSettings;
            if (sliceGenSettings == null)
                return;

            var markerDefList = markSettings.AllMarkerDefinitions;
            // With no marker definitions, neither submenu nor the separator is added.
            if (markerDefList.Count > 0) //are there another Markers?
            {
                var slaveMarkerUsed = markerDefList.Find(m => m.Id == sliceGenSettings.MarkerId);
                // An empty marker id selects the interactive marker rather than a list entry.
                if (sliceGenSettings.MarkerId == System.Guid.Empty)
                    slaveMarkerUsed = markSettings.InteractiveMarkerDefinition;
                // If no definition is found for the stored id, both submenus are skipped.
                if (slaveMarkerUsed == null)
                    return;

                //create a copy to filer the lists and a copy for menuitem creation
                List<MarkerDefinition> normalMarkers = new List<MarkerDefinition>();
                List<MarkerDefinition> linkedInspectraMarkers = new List<MarkerDefinition>();
                List<MarkerDefinition> before = new List<MarkerDefinition>();
                List<MarkerDefinition> interactiveMarkerList = new List<MarkerDefinition>();

                // Splits the definitions into groups that become separated sections of the Marker
                // submenu, with the interactive marker first.
                foreach (var m in markerDefList)
                {
                    if (m.IsLinkedInspectraMarker())
                        linkedInspectraMarkers.Add(m);
                    else if (m.IsNonLinkedInspectraMarker())
                        linkedInspectraMarkers.Add(m);
                    else if (m != markSettings.InteractiveMarkerDefinition)
                        normalMarkers.Add(m);
                    else
                        interactiveMarkerList.Add(m);
                }
                List<ToolStripItem> dropDownItems = new List<ToolStripItem>();

                // Only the first call passes true, so no separator precedes the interactive
                // section; each later non-empty group gets one.
                AddMarkerItems(dropDownItems, interactiveMarkerList, slaveMarkerUsed, markSettings.InteractiveMarkerDefinition, true);
                AddMarkerItems(dropDownItems, normalMarkers, slaveMarkerUsed, markSettings.InteractiveMarkerDefinition, false);
                AddMarkerItems(dropDownItems, linkedInspectraMarkers, slaveMarkerUsed, markSettings.InteractiveMarkerDefinition, false);
                AddMarkerItems(dropDownItems, before, slaveMarkerUsed, markSettings.InteractiveMarkerDefinition, false);


                ToolStripMenuItem t = new ToolStripMenuItem(Properties.Resources.Marker);
                t.DropDownItems.AddRange(dropDownItems.ToArray());
                menu.Items.Add(t);

                // The same list is reused for the Harmonic submenu after its items were copied
                // into the Marker submenu by AddRange(ToArray()).
                dropDownItems.Clear();
                var harmonicUsed = sliceGenSettings.MarkerHarmonic;
                // The harmonics offered are those of the marker in use, not of every marker.
                AddMarkerHarmonicItems(dropDownItems, slaveMarkerUsed, harmonicUsed);

                t = new ToolStripMenuItem(Properties.Resources.Harmonic);
                t.DropDownItems.AddRange(dropDownItems.ToArray());
                menu.Items.Add(t);

                // separator
                menu.Items.Add(new ToolStripSeparator());
            }
        }

        private void AddMarkerHarmonicItems(List<ToolStripItem> dropDownItems, MarkerDefinition markerDefinition, int markerHarmonicUsed)
        {
            // Each item stores its harmonic number in Tag for HarmonicItemClicked and is checked
            // when it equals the harmonic in the settings.
            foreach (int h in markerDefinition.GetHarmonics())
            {
                ToolStripMenuItem item = new ToolStripMenuItem(
                    SliceManager.GetHarmonicDescription(h), null, HarmonicItemClicked);
                item.Checked = (h == markerHarmonicUsed);
                item.Tag = h;
                dropDownItems.Add(item);
            }
        }

        private void AddMarkerItems(List<ToolStripItem> dropDownItems, List<MarkerDefinition> markers, MarkerDefinition checkedMarkerDefinition, MarkerDefinition interactiveMarkerDef, bool first)
        {
            // Empty groups add neither a separator nor items.
            if (!first && (markers.Count > 0))
                dropDownItems.Add(new ToolStripSeparator());
            foreach (var markerDef in markers)
            {
                string name;
                // The interactive marker always shows the fixed resource label; other unnamed
                // markers show the nameless label.
                if (markerDef == interactiveMarkerDef)
                    name = Properties.Resources.InteractiveMarker;
                else
                    name = string.IsNullOrEmpty(markerDef.Name) ? Properties.Resources.NamelessMarker : markerDef.Name;
                ToolStripMenuItem item = new ToolStripMenuItem(name, null, MarkerItemClicked);
                dropDownItems.Add(item);
                item.Checked = (markerDef == checkedMarkerDefinition);
                // Tag holds the definition so MarkerItemClicked can read its Id.
                item.Tag = markerDef;
            }
        }

        private void HarmonicItemClicked(object sender, System.EventArgs e)
        {
            var man = slaveManager as ScatterManager;
            if (man == null)
                return;
            if (!(man.GeneralSettings is ScatterSlaveGeneralSettings))
                return;
            var menu = sender as ToolStripMenuItem;
            // Ignores items whose Tag is not an int.
            if (!(menu.Tag is int))
                return;
            int harmonic = (int)menu.Tag;
            // Changes are made on a settings copy from CreateSettings, not on the live
            // GeneralSettings.
            SlaveGraphManagerSettings settings = man.CreateSettings() as SlaveGraphManagerSettings;
            ScatterSlaveGeneralSettings gSett = settings.generalSettings as ScatterSlaveGeneralSettings;
            // Picking the harmonic that is already active applies nothing.
            if (gSett.MarkerHarmonic != harmonic)
            {
                gSett.MarkerHarmonic = harmonic;
                SettingsActions actions = new SettingsActions(false, false);
                // ApplyPropertiesSettings receives the actions object first; PerformActions then
                // uses that same object.
                man.ApplyPropertiesSettings(settings, actions);
                man.PerformActions(actions);
            }
        }

        private void MarkerItemClicked(object sender, System.EventArgs e)
        {
            var man = slaveManager as ScatterManager;
            if (man == null)
                return;
            if (!(man.GeneralSettings is ScatterSlaveGeneralSettings))
                return;
            var menu = sender as ToolStripMenuItem;
            var markerDef = menu.Tag as MarkerDefinition;
            if (markerDef != null)
            {
                SlaveGraphManagerSettings settings = man.CreateSettings() as SlaveGraphManagerSettings;
                ScatterSlaveGeneralSettings gSett = settings.generalSettings as ScatterSlaveGeneralSettings;
                // Choosing the interactive item stores its real Id, not the empty id, so the
                // lookup by Id finds it later.
                if (gSett.MarkerId != markerDef.Id)
                {
                    gSett.MarkerId = markerDef.Id;
                    SettingsActions actions = new SettingsActions(false, false);
                    man.ApplyPropertiesSettings(settings, actions);
                    man.PerformActions(actions);
                }
            }
        }
        #endregion

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        protected override void InteractiveMarkerWasMoved()
        {
            // Forwards the move to the manager instead of handling it in the chart.
            slaveManager.MarkerWasMoved();
        }
    }
}
