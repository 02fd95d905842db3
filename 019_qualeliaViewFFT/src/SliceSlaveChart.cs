/*
 * Adds slice-view marker controls to the slave chart's context menu. The controls are two toggles
 * (show the marker, link it with the main window) and submenus that choose the marker definition,
 * its harmonic and the slice mode. AddOtherToContextMenuStrip builds these items from the marker
 * settings and the slice general settings. It checks the entries that match the current state and
 * stores a marker definition or harmonic number in each item's Tag. The click handlers read the
 * Tag back, take a settings object from CreateSettings and change one field. They then pass it to
 * ApplyPropertiesSettings and PerformActions, or do nothing when the value is already current. The
 * other overrides forward to the base chart, and a moved interactive marker is reported to the
 * slave manager.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Holds no fields of its own; every checked state and selection is read from slaveManager, its
    /// marker manager and its general settings each time the menu items are built.
    /// </summary>
    class SliceSlaveChart : SlaveChart
    {
        public SliceSlaveChart(SlaveGraphManager slaveManager)
            : base(slaveManager)
        {
        }

        #region Drag

        /// <summary>
        /// The drag overrides and OnMouseMove below only forward to SlaveChart and add no slice
        /// behaviour.
        /// </summary>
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

        #endregion

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e, ref Cursor newCursor)
        {
            base.OnMouseMove(e, ref newCursor);
        }

        /// <summary>
        /// The two toggles and the first separator are always appended after the base items. The
        /// marker, harmonic and mode submenus follow only if the manager is a SliceManager with
        /// SliceSlaveGeneralSettings, at least one marker definition exists and a selected
        /// definition can be resolved. Otherwise the method returns right after that separator.
        /// </summary>
        protected override void AddOtherToContextMenuStrip()
        {
            base.AddOtherToContextMenuStrip();

            SliceSlaveMarkerManager sliceMarkerManager = slaveManager.MarkerManager as SliceSlaveMarkerManager;
            
            ToolStripMenuItem markerMenuItem = new ToolStripMenuItem(Properties.Resources.ShowMarker, null, ShowMarkerClick);

            // The check mirrors the marker manager's Enabled flag, which ShowMarkerClick flips.
            markerMenuItem.Checked = slaveManager.MarkerManager.Enabled;

            menu.Items.Add(markerMenuItem);

            markerMenuItem = new ToolStripMenuItem(Properties.Resources.LinkMarkerWithWaterfall, null, LinkerMarkerWithMainWindowClick);

            // Mirrors the link flag that LinkerMarkerWithMainWindowClick flips and that
            // ShowMarkerClick consults before enabling the marker.
            markerMenuItem.Checked = sliceMarkerManager.LinkMarkerWithMainWindow;

            menu.Items.Add(markerMenuItem);

            menu.Items.Add(new ToolStripSeparator());

            MarkerSettings settings = slaveManager.View.GetMarkerSettings();

            SliceManager sliceManager = slaveManager as SliceManager;
            if (sliceManager == null)
                return;
            SliceSlaveGeneralSettings sliceGenSettings = sliceManager.GeneralSettings as SliceSlaveGeneralSettings;
            if (sliceGenSettings == null)
                return;

            List<MarkerDefinition> markerDefs = settings.AllMarkerDefinitions;
            if (markerDefs.Count == 0)
                return;
            // Find returns null when no definition carries the stored MarkerId. That ends the
            // method at the null check below, unless the next line substitutes the interactive
            // definition.
            MarkerDefinition selectedMarkerDef = markerDefs.Find(m => m.Id == sliceGenSettings.MarkerId);
            if(sliceGenSettings.MarkerId == Guid.Empty)
                selectedMarkerDef = settings.InteractiveMarkerDefinition;

            if (selectedMarkerDef == null)
                return;

            List<MarkerDefinition> customMarkers = new List< MarkerDefinition>();
            List<MarkerDefinition> linkedMarkers = new List<MarkerDefinition>();
            List<MarkerDefinition> unlinkedMarkers = new List<MarkerDefinition>();
            List<MarkerDefinition> interactiveMarker = new List<MarkerDefinition>();

            // Each definition goes into exactly one of four groups, tested in this order. The
            // interactive definition reaches its own list only when neither Inspectra test claims
            // it.
            foreach (MarkerDefinition mdef in markerDefs)
            {
                if (mdef.IsLinkedInspectraMarker())
                {
                    linkedMarkers.Add(mdef);
                }
                else if (mdef.IsNonLinkedInspectraMarker())
                {
                    unlinkedMarkers.Add(mdef);
                }
                else if (mdef != settings.InteractiveMarkerDefinition)
                {
                    customMarkers.Add(mdef);
                }
                else
                {
                    interactiveMarker.Add(mdef);
                }
            }

            // Only the interactive group is passed first=true, so no separator precedes it, while
            // each later non-empty group gets one. Example: interactive 1, custom 0, linked 2,
            // unlinked 1 gives interactive, separator, two linked, separator, one unlinked.
            List<ToolStripItem> dropDownItems = new List<ToolStripItem>();
            AddMarkerItems(dropDownItems, interactiveMarker, selectedMarkerDef, settings.InteractiveMarkerDefinition, true);
            AddMarkerItems(dropDownItems, customMarkers, selectedMarkerDef, settings.InteractiveMarkerDefinition, false);
            AddMarkerItems(dropDownItems, linkedMarkers, selectedMarkerDef, settings.InteractiveMarkerDefinition, false);
            AddMarkerItems(dropDownItems, unlinkedMarkers, selectedMarkerDef, settings.InteractiveMarkerDefinition, false);

            ToolStripMenuItem markerListMenuItem = new ToolStripMenuItem(Properties.Resources.SliceMarker);
            markerListMenuItem.DropDownItems.AddRange(dropDownItems.ToArray());

            menu.Items.Add(markerListMenuItem);

            // Clearing the shared list does not touch the marker submenu, because ToArray already
            // copied its items.
            dropDownItems.Clear();
            int markerHarmonicUsed = sliceGenSettings.MarkerHarmonic;
            // The harmonic list comes from the selected marker definition, so it changes with the
            // marker choice. No item is checked when the stored harmonic is not among them.
            AddMarkerHarmonicItems(dropDownItems, selectedMarkerDef, markerHarmonicUsed);
            ToolStripMenuItem markerHarmListMenuItem = new ToolStripMenuItem(Properties.Resources.SliceHarmonic);
            markerHarmListMenuItem.DropDownItems.AddRange(dropDownItems.ToArray());

            menu.Items.Add(markerHarmListMenuItem);

            ToolStripMenuItem modeListMenuItem = new ToolStripMenuItem(Properties.Resources.SliceMode);
            dropDownItems.Clear();
            // Each mode item is checked only when SliceMode equals that item's mode.
            dropDownItems.Add(new ToolStripMenuItem(Properties.Resources.Spectrum, null, ModeSpectrumClicked));
            dropDownItems.Add(new ToolStripMenuItem(Properties.Resources.Marker, null, ModeMarkerClicked));
            ((ToolStripMenuItem)dropDownItems[0]).Checked = sliceGenSettings.SliceMode == SliceMode.Spectrum;
            ((ToolStripMenuItem)dropDownItems[1]).Checked = sliceGenSettings.SliceMode == SliceMode.Marker;
            modeListMenuItem.DropDownItems.AddRange(dropDownItems.ToArray());

            menu.Items.Add(modeListMenuItem);

            menu.Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Adds one item per harmonic from GetHarmonics, labelled by
        /// SliceManager.GetHarmonicDescription. The number is boxed into Tag so HarmonicItemClicked
        /// can unbox it as an int.
        /// </summary>
        private void AddMarkerHarmonicItems(List<ToolStripItem> dropDownItems, MarkerDefinition markerDefinition, int markerHarmonicUsed)
        {
            foreach (int harm in markerDefinition.GetHarmonics())
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(SliceManager.GetHarmonicDescription(harm), null, HarmonicItemClicked);
                menuItem.Checked = harm == markerHarmonicUsed;
                menuItem.Tag = harm;
                dropDownItems.Add(menuItem);
            }
        }

        /// <summary>
        /// Appends one group of marker items, preceded by a separator unless it is the first group
        /// or empty. The interactive definition takes the InteractiveMarker label, and any other
        /// takes its Name, or NamelessMarker when Name is null or empty. Tag keeps the definition
        /// for MarkerItemClicked.
        /// </summary>
        private void AddMarkerItems(List<ToolStripItem> dropDownItems, List<MarkerDefinition> markers, MarkerDefinition checkedMarkerDefinition, MarkerDefinition interactiveMarkerDef, bool first)
        {
            if (!first && markers.Count > 0)
                dropDownItems.Add(new ToolStripSeparator());

            foreach (MarkerDefinition markerDef in markers)
            {
                string text;
                if(markerDef == interactiveMarkerDef)
                {
                    text = Properties.Resources.InteractiveMarker;
                }
                else
                    text = string.IsNullOrEmpty(markerDef.Name) ? Properties.Resources.NamelessMarker : markerDef.Name;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(text, null, MarkerItemClicked);
                dropDownItems.Add(menuItem);
                menuItem.Checked = markerDef == checkedMarkerDefinition;
                menuItem.Tag = markerDef;
            }
        }

        /// <summary>
        /// Changes only SliceMode on the settings object from CreateSettings and applies it.
        /// Clicking the already checked Spectrum item applies nothing.
        /// </summary>
        private void ModeSpectrumClicked(object sender, EventArgs e)
        {
            SlaveGraphManagerSettings settings = slaveManager.CreateSettings() as SlaveGraphManagerSettings;
            SliceSlaveGeneralSettings genSettings = settings.generalSettings as SliceSlaveGeneralSettings;
            if (settings == null || genSettings.SliceMode == SliceMode.Spectrum)
                return;
            genSettings.SliceMode = SliceMode.Spectrum;
            // The same SettingsActions instance goes to ApplyPropertiesSettings and then to
            // PerformActions, the order used by every handler here.
            SettingsActions actions = new SettingsActions(false, false);
            slaveManager.ApplyPropertiesSettings(settings, actions);
            slaveManager.PerformActions(actions);
        }

        /// <summary>
        /// Same steps as ModeSpectrumClicked, but for Marker mode.
        /// </summary>
        private void ModeMarkerClicked(object sender, EventArgs e)
        {
            SlaveGraphManagerSettings settings = slaveManager.CreateSettings() as SlaveGraphManagerSettings;
            SliceSlaveGeneralSettings genSettings = settings.generalSettings as SliceSlaveGeneralSettings;
            if (genSettings.SliceMode == SliceMode.Marker)
                return;
            genSettings.SliceMode = SliceMode.Marker;
            SettingsActions actions = new SettingsActions(false, false);
            slaveManager.ApplyPropertiesSettings(settings, actions);
            slaveManager.PerformActions(actions);
        }

        /// <summary>
        /// Reads the harmonic number that AddMarkerHarmonicItems stored in Tag and ignores any
        /// non-int Tag. Settings are applied only when the stored harmonic differs.
        /// </summary>
        private void HarmonicItemClicked(object sender, EventArgs e)
        {
            SliceManager sliceManager = slaveManager as SliceManager;
            if (sliceManager == null)
                return;
            if (!(sliceManager.GeneralSettings is SliceSlaveGeneralSettings))
                return;

            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (!(menuItem.Tag is int))
                return;
            int harmonic = (int)menuItem.Tag;

            SlaveGraphManagerSettings settings = sliceManager.CreateSettings() as SlaveGraphManagerSettings;
            SliceSlaveGeneralSettings genSettings = settings.generalSettings as SliceSlaveGeneralSettings;
            if (genSettings.MarkerHarmonic != harmonic)
            {
                genSettings.MarkerHarmonic = harmonic;
                SettingsActions actions = new SettingsActions(false, false);
                sliceManager.ApplyPropertiesSettings(settings, actions);
                sliceManager.PerformActions(actions);
            }
        }

        /// <summary>
        /// Stores the chosen definition's Id as MarkerId, so the selection persists as an id.
        /// AddOtherToContextMenuStrip resolves it again with Find the next time the menu is built.
        /// </summary>
        private void MarkerItemClicked(object sender, EventArgs e)
        {
            SliceManager sliceManager = slaveManager as SliceManager;
            if (sliceManager == null)
                return;
            if (!(sliceManager.GeneralSettings is SliceSlaveGeneralSettings))
                return;

            MarkerDefinition markerDefinition = (sender as ToolStripMenuItem).Tag as MarkerDefinition;

            if (markerDefinition != null)
            {
                SlaveGraphManagerSettings settings = sliceManager.CreateSettings() as SlaveGraphManagerSettings;
                SliceSlaveGeneralSettings genSettings = settings.generalSettings as SliceSlaveGeneralSettings;
                if (genSettings.MarkerId != markerDefinition.Id)
                {
                    genSettings.MarkerId = markerDefinition.Id;
                    SettingsActions actions = new SettingsActions(false, false);
                    sliceManager.ApplyPropertiesSettings(settings, actions);
                    sliceManager.PerformActions(actions);
                }
            }
        }
        
        /// <summary>
        /// When the marker is being switched on while linked to the main window, the interactive
        /// marker is first moved into the visible plane range if it lies outside. Enabled is
        /// flipped in every case.
        /// </summary>
        private void ShowMarkerClick(object sender, EventArgs e)
        {
            SliceSlaveMarkerManager sliceMarkerManager = slaveManager.MarkerManager as SliceSlaveMarkerManager;

            if (slaveManager.MarkerManager.Enabled == false && sliceMarkerManager.LinkMarkerWithMainWindow)
            {
                // The cast to int truncates the tick value toward zero before the range test.
                int interactiveMarkerTickvalue = (int)sliceMarkerManager.GetInteractiveMarkerTickValue();

                int maxPlane = slaveManager.View.GetPlaneCountSetting(); 
                // The visible planes are the last not-hidden records, ending at the plane count.
                // Example: 100 planes with 20 shown gives minPlane 100 - 20 + 1 = 81 and maxPlane
                // 100.
                int minPlane = maxPlane - slaveManager.View.GetNumberOfNotHiddenRecords() + 1;

                if (interactiveMarkerTickvalue < minPlane || interactiveMarkerTickvalue > maxPlane)
                {
                    // Integer division picks the middle plane: (81 + 100) / 2 = 90.
                    int midPlane = (minPlane + maxPlane) / 2;
                    sliceMarkerManager.MoveInteractiveMarker(midPlane, false);
                }
            }

            slaveManager.MarkerManager.Enabled = !slaveManager.MarkerManager.Enabled;

            slaveManager.View.UpdateToolbarDependingOnSelection();
        }

        /// <summary>
        /// Flips only the link flag. It takes effect the next time ShowMarkerClick enables the
        /// marker.
        /// </summary>
        private void LinkerMarkerWithMainWindowClick(object sender, EventArgs e)
        {
            SliceSlaveMarkerManager sliceMarkerManager = slaveManager.MarkerManager as SliceSlaveMarkerManager;

            sliceMarkerManager.LinkMarkerWithMainWindow = !sliceMarkerManager.LinkMarkerWithMainWindow;

            slaveManager.View.UpdateToolbarDependingOnSelection();
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Reports the move to the slave manager instead of calling the base implementation.
        /// </summary>
        protected override void InteractiveMarkerWasMoved()
        {
            slaveManager.MarkerWasMoved();
        }
    }
}
