/*
 * Keeps the chart's value axes and its items (curves, images, regions, cursors, XY pairs, texts)
 * in step through a list of items, a list of value axes, and two dictionaries that map each item
 * to its value axis and each axis to its items, while base-axis links live in the manager's
 * AbManager. Settings come in through ApplySettings, which soft-clears the lists, reuses existing
 * axes and some item kinds by index, creates the rest and disposes leftovers. CreateSettings and
 * SaveToXml write the current state back out, and LoadFromXml rebuilds it from an XML node.
 * Removal and Swap update both dictionaries, renumber each item's YAxis and XAxis from list
 * positions, and then round-trip through manager.ApplySettings(manager.CreateSettings()).
 * Color-index helpers hand out the first pool slot not taken by a curve, and a set of static and
 * instance helpers look up module numbers and PQU info through services offered by the view host.
 */
using System;
using System.Collections.Generic;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using qualelia.Client.View;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Client.Data;
using cytaRio.Shared.PQU;

namespace FlexibleDiagram
{
    // AcManager is short for AxisCurveManager
    // This class manages the axes and the curves contained in them
    class AcManager : PQUClientInfo
    {
        private Manager manager;                           // Reference to the Top-level manager
        private List<IItem> items;                         // A list with all the items 
        private List<AxisValue> axes;                      // A list with all the axes
        /// <summary>
        /// Set by the constructor and recreated by LoadFromXml when no axes are saved;
        /// ApplySettings and Clear do not update this field.
        /// </summary>
        private AxisValue defaultAxis;                     // The default axis
        /// <summary>
        /// ApplyItems adds an entry only when the item's YAxis setting is non-negative, so items
        /// without a value axis have no key here and indexer lookups for them throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<IItem, AxisValue> itemToAxis;   // Maps curves to their respective axes  
        /// <summary>
        /// Every axis placed in axes also gets an entry here, possibly an empty list. The order
        /// inside each list decides which item counts as first (IsFirst) and whose color the axis
        /// adopts (HandleItemRemove, AutoColor).
        /// </summary>
        private Dictionary<AxisValue, List<IItem>> axisToItems; // Maps an axis to its curves

        // Initializes members and adds the default axis (invisible)
        public AcManager(Manager manager)
        {
            this.manager = manager;
            items = new List<IItem>();
            axes = new List<AxisValue>();

            itemToAxis = new Dictionary<IItem, AxisValue>();
            axisToItems = new Dictionary<AxisValue, List<IItem>>();
            // The default axis gets color index 0 and number 1, is hidden, and is added to the
            // view's controls. It is registered in axisToItems as well as axes so that lookups by
            // it do not throw.
            defaultAxis = new AxisValue(manager, 0, 1);
            axisToItems.Add(defaultAxis, new List<IItem>());
            defaultAxis.Control.Visible = false;
            manager.View.Controls.Add(defaultAxis.Control);
           
            axes.Add(defaultAxis);
        }

        // Disposes items and axes appropriately
        public void Dispose()
        {
            // Items are disposed before axes. The lists are not cleared, so they still hold the
            // disposed objects afterwards.
            foreach (IItem disposeMe in items)
                disposeMe.Dispose();
            foreach (AxisValue disposeMe in axes)
                disposeMe.Dispose();
        }

        // Gets the list of curves
        public List<ItemCurve> Curves
        {
            get
            {
                // Builds a new list on each call, keeping only ItemCurve items in item order.
                // Changing the returned list does not change the manager, and indices into it
                // count curves only.
                List<ItemCurve> curves = new List<ItemCurve>();

                foreach (IItem item in items)
                    if (item is ItemCurve)
                        curves.Add(item as ItemCurve);

                return curves;
            }
        }

        // Gets the manager
        public Manager Manager
        {
            get
            {
                return manager;
            }
        }

        // Gets all the items
        public List<IItem> Items
        {
            get
            {
                // Returns the live internal list, not a copy; changes made through it bypass the
                // axis dictionaries.
                return items;
            }
        }

        // Gets the axes at the top/top right of the chart
        public List<Axis> TopLeftAxes
        {
            get
            {
                List<Axis> topLeftAxes = new List<Axis>();

                LayoutManager lm = manager.LayoutManager;
                // Walks axes from last to first, so the result is in reverse axes order. Each
                // axis's stored position is passed through the layout manager's GetValuePos before
                // being compared with TopLeft.
                for (int i = axes.Count - 1; i >= 0; --i)
                {
                    if (lm.GetValuePos(axes[i].Layout.Position) == Position.TopLeft)
                        topLeftAxes.Add(axes[i]);
                }

                return topLeftAxes;
            }
        }

        // Gets the axes at the bottom/bottom left of the chart
        public List<Axis> BottomRightAxes
        {
            get
            {
                List<Axis> bottomRightAxes = new List<Axis>();

                LayoutManager lm = manager.LayoutManager;
                // Takes every axis whose mapped position is anything other than TopLeft, again in
                // reverse order. Together with TopLeftAxes this splits all axes into two groups
                // with no overlap.
                for (int i = axes.Count - 1; i >= 0; --i)
                {
                    if (lm.GetValuePos(axes[i].Layout.Position) != Position.TopLeft)
                        bottomRightAxes.Add(axes[i]);
                }

                return bottomRightAxes;
            }
        }

        // Gets the list of value axes
        public List<AxisValue> ValueAxes
        {
            get
            {
                // Returns the live axes list; its order defines the YAxis index stored in each
                // item.
                return axes;
            }
        }

        // Checks if the specified axis has all the space to itself
        public bool IsAlone(AxisValue vAxis)
        {
            // Chooses the side by comparing the axis's stored position directly with TopLeft, then
            // counts the axes on that side. For example, with two axes that both map to TopLeft,
            // IsAlone returns false for either of them.
            if (vAxis.Layout.Position == Position.TopLeft)
                return (TopLeftAxes.Count == 1);
            return (BottomRightAxes.Count == 1);
        }

        // Checks if the specified curve is at the front of the given axis
        public bool IsFirst(ItemCurve c, AxisValue vAxis)
        {
            List<IItem> itemsOfAxis;
            // Returns false when the axis has no entry or its list is null. Otherwise it is true
            // only when c sits at index 0, which is the item whose color the axis takes in
            // HandleItemRemove.
            if (axisToItems.TryGetValue(vAxis, out itemsOfAxis) && itemsOfAxis!=null)
            {
                return itemsOfAxis.IndexOf(c) == 0;
            }
            return false;
        }

        // Returns true if an axis' display range does not match its data range
        public bool IsZoomed()
        {
            // Only the axis at index 0 is asked. The list must not be empty, and it is empty after
            // Clear until settings or a load add axes again.
            return axes[0].IsZoomed();
        }

        // Gets the axis an item is currently assigned too
        public AxisValue GetValueAxis(IItem item)
        {
            // Uses the indexer, so an item with no value-axis entry throws KeyNotFoundException
            // rather than returning null.
            return itemToAxis[item];
        }

        // Checks if an item is the only item of it's axis
        public bool IsOnlyAxisMember(IItem item)
        {
            // Both lookups throw for an unknown item or axis. The result is true only when the
            // axis list holds exactly this one item.
            AxisValue vAxis = itemToAxis[item];

            return (axisToItems[vAxis].Count == 1);
        }

        // Gets a list of items from an axis
        public List<IItem> GetItems(AxisValue vAxis)
        {
            // Returns the live list stored for the axis. Remove(AxisValue) relies on this by
            // passing that same list to Remove(List, AxisValue).
            return axisToItems[vAxis];
        }

        // Gets a list of indices from items assigned to an axis
        public List<int> GetItemsIndices(AxisValue vAxis)
        {
            // Maps each assigned item to its position in Items by linear search and keeps the
            // axis-list order. For example, an axis holding the items that are third and first in
            // Items gives [2, 0]; an item missing from Items gives -1.
            List<IItem> assigned = axisToItems[vAxis];
            List<int> ret = new List<int>(assigned.Count);

            foreach (IItem item in assigned)
                ret.Add(Items.IndexOf(item));

            return ret;
        }

        // Gets a list of channels associated with this manager
        public void GetChannels(List<string> channels)
        {
            // items first
            foreach (IItem item in items)
                item.GetChannels(channels);

            // then axis derived channels
            foreach (AxisValue axis in axes)
                axis.GetChannels(channels);
        }

        // get a list of curve color indices
        private List<int> UsedCurveColorIndices()
        {
            // Only ItemCurve items count, so colors held by regions, cursors or other items can be
            // handed out again. Duplicates stay in the list.
            List<int> usedCurves = new List<int>(); // will contain the curves used at a given time

            foreach (IItem item in items)
            {
                if (item is ItemCurve)
                    usedCurves.Add(item.ColorIndex);
            }

            return usedCurves;
        }

        // get a list of curve color indices
        private static List<int> UsedCurveColorIndices(AcSettings acSettings)
        {
            // Applies the same rule to a settings snapshot: only CurveSettings entries contribute,
            // so new settings can be colored before any items exist.
            List<int> usedCurves = new List<int>(); // will contain the curves used at a given time

            foreach (IItemSettings item in acSettings.ItemSettingsList)
            {
                CurveSettings c = item as CurveSettings;
                if (c!=null)
                    usedCurves.Add(c.ColorIndex);
            }

            return usedCurves;
        }

        // returns an unused curve color index or 0
        public int UnusedCurveColorIndex()
        {
            // Scans pool indices in order and returns the first one no curve uses. For example,
            // curves on 0, 1 and 3 give 2. When every index is taken it falls back to 0, so colors
            // repeat once the pool is used up.
            List<int> usedCurves = UsedCurveColorIndices();

            Color[] colorPool = manager.Res.colorPool;
            for (int i = 0; i < colorPool.Length; i++)
                if (!usedCurves.Contains(i))
                    return i;

            return 0;
        }

        // returns an unused curve color index or 0
        public int UnusedCurveColorIndexNotUsing(int colorIndexNotToUse)
        {
            // Runs the same scan with one extra index skipped; for example, curves on 0 and 1 with
            // colorIndexNotToUse 2 give 3. The fallback is 0 even when 0 is the excluded index.
            List<int> usedCurves = UsedCurveColorIndices();

            Color[] colorPool = manager.Res.colorPool;
            for (int i = 0; i < colorPool.Length; i++)
                if (!usedCurves.Contains(i) && i != colorIndexNotToUse)
                    return i;

            return 0;
        }

        /// <summary>
        /// Static form that works on settings and a resource object instead of live items, with the
        /// same first-free-or-0 rule.
        /// </summary>
        public static int UnusedCurveColorIndex(AcSettings acSettings, ResourceSettings res)
        {
            List<int> usedCurves = UsedCurveColorIndices(acSettings);

            for (int i = 0; i < res.colorPool.Length; i++)
                if (!usedCurves.Contains(i))
                    return i;

            return 0;
        }

        // assigns unique colors to all curves
        public void AutoColor()
        {
            // Assigns colors round-robin by item position, so item i gets i modulo the pool size.
            // With a pool of 8, the ninth item reuses index 0. Every item kind is recolored, not
            // only curves.
            Color[] colorPool = manager.Res.colorPool;

            for (int i = 0; i < Items.Count; i++)
                Items[i].ColorIndex = i % colorPool.Length;
            // Each axis that has members then takes the color of its first item; empty axes keep
            // their current color.
            foreach (AxisValue vAxis in axes)
            {
                if (axisToItems[vAxis].Count > 0)
                    vAxis.ColorIndex = axisToItems[vAxis][0].ColorIndex;
            }
        }

        // updates the positions of all axes
        public void UpdatePositions()
        {
            foreach (AxisValue axisValue in axes)
            {
                // Recomputes each axis's layout position from its preferred position through the
                // layout manager. It does not start a layout pass itself.
                axisValue.Layout.Position = manager.LayoutManager.GetValuePos(axisValue.PrefPos);
            }
        }

        // Removes a specified item; It also removes the axis if it was the last member
        public void Remove(IItem item)
        {
            // A null item is ignored.
            if (item == null)
                return;

            // delete the value axes references
            if (item.YAxis >= 0) 
            {
                // The item must be in itemToAxis when its YAxis is non-negative, otherwise the
                // indexer throws. Both dictionary links are dropped before HandleItemRemove, which
                // then decides from the shorter list whether to recolor the axis or drop it.
                AxisValue vAxis = itemToAxis[item];
                List<IItem> axisItems = axisToItems[vAxis];
                axisItems.Remove(item);
                itemToAxis.Remove(item);
                item.Dispose();
                items.Remove(item);
                HandleItemRemove(vAxis);
            }

            // delete the base axis references
            if (item.XAxis >= 0)
            {
                // The same unlinking is applied to the base-axis maps owned by the manager's
                // AbManager, ending with that manager's own HandleItemRemove.
                AxisBase baseAxis = manager.AbManager.ItemToAxis[item];
                manager.AbManager.AxisToItems[baseAxis].Remove(item);
                manager.AbManager.ItemToAxis.Remove(item);
                item.Dispose();
                items.Remove(item);
                manager.AbManager.HandleItemRemove(baseAxis);
            }

            // finally apply the settings
            manager.ApplySettings(manager.CreateSettings());
        }
        
        // Removes a group of items simultaneously.
        // All the items must be members of the same value axis
        // The disposition implies that the caller holds the same items,
        // otherwise erroneous results will be obtained
        public void Remove(List<IItem> axisItems, AxisValue vAxis)
        {
            // Nothing is done when the manager holds no items.
            if (items.Count == 0)
                return;

            // Always takes element 0 and relies on the removals below to shrink axisItems, so the
            // caller's list must be the same live list stored for vAxis, as GetItems returns. The
            // count bound and the non-empty test end the loop even if an item is not removed from
            // that list.
            for (int i = 0, count = axisItems.Count; i < count && axisItems.Count > 0; i++)
            {
                IItem item = axisItems[0];

                // delete the base axis references
                if (item.XAxis >= 0)
                {
                    // For each item the base-axis link is handled first: dispose, remove from
                    // items, unlink, then let AbManager react to a possibly empty base axis.
                    AxisBase baseAxis = manager.AbManager.ItemToAxis[item];
                    manager.AbManager.AxisToItems[baseAxis].Remove(item);
                    item.Dispose();
                    items.Remove(item);
                    manager.AbManager.ItemToAxis.Remove(item);
                    manager.AbManager.HandleItemRemove(baseAxis);
                }

                // delete the value axes references
                if (item.YAxis >= 0)
                {                    
                    // Removing from axisToItems[vAxis] also removes from axisItems when both are
                    // the same list, and that is what moves the loop on. HandleItemRemove runs
                    // after each item, so the axis is dropped as soon as its last item goes,
                    // provided another axis remains.
                    axisToItems[vAxis].Remove(item);
                    itemToAxis.Remove(item);
                    item.Dispose();
                    items.Remove(item);
                    HandleItemRemove(vAxis);
                }
            }

            // finally apply the settings
            manager.ApplySettings(manager.CreateSettings());
        }

        // curve being deleted or moved is responsible for clearing up the axisToCurves and curveToAxis dictionaries
        public void HandleItemRemove(AxisValue vAxis)
        {
            // if there exists an item in the respective axis, adopt its scale/color parameters
            if (axisToItems[vAxis].Count > 0)
            {
                // The axis takes the color of whichever item is now at index 0 of its list. For
                // example, removing the front curve of [A, B] makes the axis show B's color.
                vAxis.ColorIndex = axisToItems[vAxis][0].ColorIndex;
            }
            // otherwise if the axis doesn't have any items, delete it
            else if (axes.Count > 1) // remove unused axis
            {
                // delete the vertical axis
                axes.Remove(vAxis);

                // delete the vertical axis dictionary references
                axisToItems.Remove(vAxis);

                // remove the control too
                manager.View.Controls.Remove(vAxis.Control);
                // The control is taken out of the view before it is disposed. An empty axis is
                // kept when it is the only one, so this path never leaves the chart without a
                // value axis.
                vAxis.Control.Dispose();

                // update the remaining items' vaxis references
                foreach (IItem item in items)
                    if (item.YAxis >= 0)
                    {
                        // Removing an axis shifts later list positions down, so each item's YAxis
                        // is recomputed from the position of its mapped axis. For example,
                        // removing axis 1 of three turns an item's YAxis 2 into 1.
                        AxisValue tAxis = itemToAxis[item];
                        item.YAxis = axes.IndexOf(tAxis);
                    }
            }

            // if this was the last item, show no curves warning
            manager.OnCurveRemoved(true);
        }

        // Removes an axis if it has no more items assigned to it
        // A previous paint and track cycle is expected to have run
        public void Remove(AxisValue vAxis)
        {
            // Null is ignored; an axis with no axisToItems entry throws.
            if (vAxis == null)
                return;
            List<IItem> axisItems = axisToItems[vAxis];
            IItem[] moveCopy = new IItem[axisItems.Count];
            axisItems.CopyTo(moveCopy);
            // The live item list of the axis is passed on, as Remove(List, AxisValue) requires,
            // and the whole group removal is bracketed by the view provider's Begin and End calls.
            manager.View.Provider.BeginRemoveReferences();

            Remove(axisItems, vAxis);

            manager.View.Provider.EndRemoveReferences();
        }       
     
        // Clears the manager (used when closing file and/or error handling)
        // These calls modify the ODA object structures
        public void Clear()
        {
            // Order matters: items and axis controls are disposed while the lists still reference
            // them, and then ClearSoft empties the lists and dictionaries. After this, axes is
            // empty, including the default axis.
            DisposeItems();
            DisposeVerticalAxes();
            ClearSoft();
            manager.OnCurveRemoved(true);
        }

        public void ClearPaintHistory()
        {
            // Update Painting info
            foreach (IItem item in this.items)
            {
                // Asks each curve and XY pair to drop its painted data; other item kinds are left
                // alone.
                ItemCurve itemCurve = item as ItemCurve;
                ItemXYPair itemXY = item as ItemXYPair;

                if (itemCurve != null)
                {
                    itemCurve.ClearPaintData();
                }
                else if (itemXY != null)
                {
                    itemXY.ClearPaintData();
                }
            }
        }

        public void ResetAdvanceParameters()
        {
            // Update Painting info
            foreach (IItem item in this.items)
            {
                // Only XY pairs have advance parameters to reset; all other items are skipped.
                ItemXYPair itemXY = item as ItemXYPair;

                if (itemXY != null)
                {
                    itemXY.ResetAdvanceParameters();
                }
            }
        }

        // Disposes all items
        private void DisposeItems()
        {
            // Disposes items without removing them from the list or the dictionaries; Clear
            // follows with ClearSoft.
            foreach (IItem item in items)
                DisposeItem(item);
        }

        private void DisposeItem(IItem item)
        {
            item.Dispose();
        }

        // Removes vertical axis from the view
        private void DisposeVerticalAxes()
        {
            foreach (AxisValue axis in axes)
                DisposeVerticalAxis(axis);
        }

        // Removes a vertical axis from the view
        private void DisposeVerticalAxis(AxisValue vAxis)
        {
            // The Contains test copes with a control that was never added or was already removed;
            // the control is disposed in either case.
            if (manager.View.Controls.Contains(vAxis.Control))
                manager.View.Controls.Remove(vAxis.Control);

            vAxis.Control.Dispose();
        }

        // Clears the member lists
        // This doesn't clear the ODA object structures
        private void ClearSoft()
        {
            // Disposes nothing. Objects still referenced elsewhere, such as the old lists copied
            // by ApplySettings, therefore stay usable for reuse.
            axes.Clear();
            items.Clear();
            itemToAxis.Clear();
            axisToItems.Clear();
        }

        // Moves a curve from once axis to the front position in another existing axis or moves the curve into its own axis
        // In both cases, the existing assignments are deleted and lines added
        // If the targetCurve is null, create its own axis
        public void Swap(IItem startItem, IItem endItem, bool moveInFront)
        {
            // Images are never moved between value axes, and a null start item is ignored. The
            // start item must have a value-axis entry, otherwise the lookup below throws.
            if (startItem == null||startItem is ItemImage)
                return;

            AxisValue startAxis = itemToAxis[startItem];
            List<IItem> startAxisItems = axisToItems[startAxis];

            if (endItem == null) // add its own axis
            {
                // With no target, the item is unlinked first so that HandleItemRemove can drop its
                // old axis if it is now empty. The new axis takes the item's color and is numbered
                // axes.Count + 1, using the count after any such removal.
                startAxisItems.Remove(startItem);
                HandleItemRemove(startAxis);

                AxisValue newValueAxis = new AxisValue(manager, startItem.ColorIndex, axes.Count+1);
                axes.Add(newValueAxis);
                // The new axis is appended, so it has the last index; the loop below writes that
                // index into the item's YAxis.
                itemToAxis[startItem] = newValueAxis;
                axisToItems.Add(newValueAxis, new List<IItem> { startItem });
                manager.View.Controls.Add(newValueAxis.Control);
            }
            else if (!object.ReferenceEquals(startItem, endItem))
            {
                // Moving an item onto itself changes no mappings. Otherwise the item is appended
                // to the end of the target item's axis list and copies the target's YAxis, which
                // HandleItemRemove has already renumbered if an axis was dropped.
                startAxisItems.Remove(startItem);
                HandleItemRemove(startAxis);

                itemToAxis[startItem] = itemToAxis[endItem];
                startItem.YAxis = endItem.YAxis;
                axisToItems[itemToAxis[endItem]].Add(startItem);
            }

            // assign the axis idx to curves and base axis to items
            foreach (IItem item in items)
            {
                // Each item with a value axis, plus the moved item, gets its YAxis reset to its
                // axis's position in axes, because both adding and dropping an axis shift
                // positions. Base-axis indices are refreshed the same way from AbManager.
                if (item.YAxis >= 0 || object.ReferenceEquals(item, startItem))
                {
                    AxisValue tAxis = itemToAxis[item];
                    item.YAxis = axes.IndexOf(tAxis);
                }
                if (item.XAxis >= 0)
                {
                    AxisBase tBaseAxis = manager.AbManager.ItemToAxis[item];
                    item.XAxis = manager.AbManager.Axes.IndexOf(tBaseAxis);
                }
            }

            // apply the new settings, for updating proper UI state
            manager.ApplySettings(manager.CreateSettings());

            // Now afterwards, reposition the axes
            manager.LayoutManager.DoLayout();
        }

        // Creates an instance of AcSettings and fills it appropriately from this instance
        public AcSettings CreateSettings()
        {
            // Item settings are written in item order, and each item kind listed below contributes
            // its own settings; items of any other kind contribute nothing.
            AcSettings settings = new AcSettings();
            foreach (IItem item in this.items)
            {
                if (item is ItemCurve)
                    settings.ItemSettingsList.Add((item as ItemCurve).CreateSettings());
                else if (item is ItemImage)
                    settings.ItemSettingsList.Add((item as ItemImage).CreateSettings());
                else if (item is ItemRegion)
                    settings.ItemSettingsList.Add((item as ItemRegion).CreateSettings());
                else if (item is ItemCursor)
                    settings.ItemSettingsList.Add((item as ItemCursor).CreateSettings());
                else if (item is ItemXYPair)
                    settings.ItemSettingsList.Add((item as ItemXYPair).CreateSettings());
                else if (item is ItemText)
                    settings.ItemSettingsList.Add((item as ItemText).CreateSettings());
            }

            // Axis settings are appended in axes order, so the YAxis indices that items carry
            // match positions in AxisSettingsList.
            foreach (AxisValue axis in ValueAxes)
                settings.AxisSettingsList.Add(axis.CreateSettings());

            return settings;
        }

        /// <summary>
        /// When some cursor is interactive, every CurveSettings flagged IsPQU is moved onto that
        /// cursor's base axis. For example, an interactive cursor on base axis 2 sets XAxis 2 on
        /// all such curves. With no interactive cursor nothing changes, and the passed settings are
        /// modified in place.
        /// </summary>
        private static void ConfigureBaseAxesForPQUItems(AcSettings settings)
		{             
			int markerAxisIndex = AcManager.GetInteractiveMarkerAxisIndex(settings);
			if(markerAxisIndex>=0)
            {
				foreach (IItemSettings item in settings.ItemSettingsList)
                {
                    CurveSettings curveItem = item as CurveSettings;
                    if(curveItem!=null)
					{
						if(curveItem.IsPQU)
                        {
							curveItem.XAxis = markerAxisIndex;
                        }
                    }
                }
            }
		}

        // Applies the value axis settings
        private void ApplyAxisValues(List<AxisValueSettings> axisSettingsList, List<AxisValue> oldAxes, bool bViewActive)
        {
            // Reuses the old axis object at the same index for as many settings as there are old
            // axes and creates new axes, added to the view, for the rest. For example, three old
            // axes and five settings reuse three and create two.
            for (int i = 0; i < axisSettingsList.Count; i++)
            {
                AxisValueSettings settings = axisSettingsList[i];
                AxisValue axisValue;
                if (i < oldAxes.Count)
                {
                    axisValue = oldAxes[i];
                    // control restored by HandleItemRemove
                }
                else
                {
                    axisValue = new AxisValue(manager, 0, 0);
                    manager.View.Controls.Add(axisValue.Control);
                }
                axes.Add(axisValue);
                // Each axis starts with an empty item list here; ApplyItems fills the lists
                // afterwards.
                axisToItems.Add(axisValue, new List<IItem>());
                axisValue.ApplySettings(settings, new SettingsActions(false));
                // An axis is shown only when its settings ask for it and the view must be active
                // according to the item settings.
                axisValue.Control.Visible = settings.ShowAxis & bViewActive;
            }
            // Old axes beyond the new count have their controls removed and disposed. For example,
            // five old axes and two settings dispose old indices 2 to 4.
            for (int i = axisSettingsList.Count; i < oldAxes.Count; i++)
                DisposeVerticalAxis(oldAxes[i]);
        }

        // Applies the item settings
        private void ApplyItems(List<IItemSettings> itemSettings, List<IItem> oldItems, SettingsActions actions)
        {
            // Items are rebuilt in settings order and appended to items, so list positions follow
            // the settings.
            for (int i = 0; i < itemSettings.Count; i++)
            {
                IItemSettings settings = itemSettings[i];

                // Out-of-range axis indices are clamped to the last existing axis, and the clamped
                // value is written back into the settings object; negative values are kept and
                // mean no axis. For example, YAxis 4 with two axes becomes 1, and with no axes at
                // all the clamp gives -1.
                if (settings.YAxis > axes.Count - 1)  //valueaxis
                    settings.YAxis = axes.Count - 1;

                if (settings.XAxis > manager.AbManager.Axes.Count - 1)
                    settings.XAxis = manager.AbManager.Axes.Count - 1;

                IItem item = null;
                if (settings is CurveSettings)
                {
                    CurveSettings curveSettings = settings as CurveSettings;
                    ItemCurve curve;
                    // A curve reuses the old object at the same index when that object is also a
                    // curve, applying the settings to it; otherwise a new curve is built from a
                    // clone of the settings.
                    if (i < oldItems.Count && oldItems[i] is ItemCurve) // try to use an old item if one exists
                    {
                        curve = (oldItems[i] as ItemCurve);
                        curve.ApplySettings(curveSettings, actions);
                    }
                    else // otherwise make a new one
                        curve = new ItemCurve(manager, (curveSettings as CurveSettings).Clone() as CurveSettings, true);
                    item = curve;
                }
                else if (settings is ItemImageSettings)
                {
                    ItemImageSettings imageSettings = settings as ItemImageSettings;
                    // Images, regions and texts are always created anew from cloned settings; the
                    // old object at that index is disposed at the end because it is not in the new
                    // list.
                    item = new ItemImage(manager, imageSettings.Clone() as ItemImageSettings);
                }
                else if (settings is ItemRegionSettings)
                {
                    ItemRegionSettings regionSettings = settings as ItemRegionSettings;
                    item = new ItemRegion(manager, regionSettings.Clone() as ItemRegionSettings);
                }
                else if (settings is ItemCursorSettings)
                {
                    ItemCursorSettings cursorSettings = settings as ItemCursorSettings;
                    ItemCursor cursor;
                    // Cursors and XY pairs follow the same reuse-by-index rule as curves.
                    if (i < oldItems.Count && oldItems[i] is ItemCursor)
                    {
                        cursor = (oldItems[i] as ItemCursor);
                        cursor.ApplySettings(cursorSettings, actions);
                    }
                    else
                    {
                        cursor = new ItemCursor(manager, (cursorSettings as ItemCursorSettings).Clone() as ItemCursorSettings);  
                    }
                    item = cursor;
                }
                else if (settings is ItemXYPairSettings)
                {
                    ItemXYPairSettings xyPairSettings = settings as ItemXYPairSettings;
                    ItemXYPair cursor;
                    if (i < oldItems.Count && oldItems[i] is ItemXYPair)
                    {
                        cursor = (oldItems[i] as ItemXYPair);
                        cursor.ApplySettings(xyPairSettings, actions);
                    }
                    else
                    {
                        cursor = new ItemXYPair(manager, (xyPairSettings as ItemXYPairSettings).Clone() as ItemXYPairSettings);  
                    }
                    item = cursor;
                }
                else if (settings is ItemTextSettings)
                {
                    ItemTextSettings textSettings = settings as ItemTextSettings;
                    item = new ItemText(manager, textSettings.Clone() as ItemTextSettings);
                }

                if (item != null)
                {
					// all objects other than cursors require a yaxis
					if(settings.YAxis >= 0)
                    {
						// A non-negative YAxis links the item both ways with that value axis.
						// Dictionary.Add throws if the same item object is added a second time.
						itemToAxis.Add(item, axes[settings.YAxis]); 
						axisToItems[axes[settings.YAxis]].Add(item);                            
                    }
					// cursors that are not "centered" don't require an x axis either
					if(settings.XAxis >= 0)
					{
						// Base-axis links use the indexer and so overwrite any earlier entry;
						// ApplySettings cleared AbManager's item links beforehand.
						manager.AbManager.ItemToAxis[item] = manager.AbManager.Axes[settings.XAxis];
						manager.AbManager.AxisToItems[manager.AbManager.Axes[settings.XAxis]].Add(item);
					}
					// Settings of an unrecognised kind produce no item and are skipped.
					items.Add(item);
                }
            }
            // Old items that were not taken over into the new list are disposed; reused ones stay
            // alive.
            for(int i = 0; i < oldItems.Count; i++)
            {
                if (!items.Contains(oldItems[i]))
                    DisposeItem(oldItems[i]);
            }
        }

        // Adjust the value axis colors based on the settings of its item members
        private void UpdateColorsOfAxisValues()
        {
            // Only axes with members are recolored, but every axis gets its label refreshed.
            foreach (AxisValue axis in axes)
            {
                if (axisToItems[axis].Count > 0)
                {
                    AxisValueColorStyle colorStyle = axis.ColorStyle;

                    switch(colorStyle)
                    {
                        case AxisValueColorStyle.Foreground:
                            // Foreground style stores -1 instead of a pool index.
                            axis.ColorIndex = -1;
                            break;

                        case AxisValueColorStyle.Item:
                            // Item style takes the color of the first member that is neither an
                            // image nor a text, and stays 0 when only images or texts are present.
                            axis.ColorIndex = 0;
                            foreach (IItem item in axisToItems[axis])
                            {
                                if (!(item is ItemImage) && !(item is ItemText))
                                {
                                    axis.ColorIndex = item.ColorIndex;
                                    break;
                                }
                            }
                            break;

                        case AxisValueColorStyle.Custom:
                            // Custom style copies the axis's own custom index.
                            axis.ColorIndex = axis.CustomColorIndex;
                            break;
                    }
                }

                axis.UpdateLabel();
            }
        }

        // Applies the settings appropriately, reusing as many Axes and Curves as possible
        public void ApplySettings(AcSettings settings, SettingsActions actions)
        {
            // Copies of the current lists are taken before ClearSoft, so the old objects can be
            // reused or disposed by index.
            List<AxisValue> oldAxes = new List<AxisValue>(axes);
            List<IItem> oldItems = new List<IItem>(items);
            // Visibility is decided from the incoming item settings before anything changes.
            bool bViewActive = FlexibleDiagram.Manager.ViewMustBeActive(settings.ItemSettingsList);           
			
            // PQU curves are moved to the interactive cursor's base axis before items are built,
            // so the clamping and linking in ApplyItems already see the adjusted XAxis.
            AcManager.ConfigureBaseAxesForPQUItems(settings);
            
                 
            // Both managers' item links are cleared so that ApplyItems can rebuild them. Axes are
            // applied before items because item YAxis values are clamped against, and resolved to,
            // the new axes.
            ClearSoft();
            manager.AbManager.ClearItems();

            // apply new axes settings
            ApplyAxisValues(settings.AxisSettingsList, oldAxes, bViewActive);

            // apply new items
            ApplyItems(settings.ItemSettingsList, oldItems, actions);

            // Set the color setting of the axis values
            UpdateColorsOfAxisValues();

            // The marker and harmonic grids are rebuilt from the final item list.
            manager.View.MarkerGrid.UpdateRows(items);
            manager.View.HarmonicGrid.UpdateRowsAndColumns(items);

            manager.OnCurveAdded(true);

            // Tells the caller, through the actions object, that a full layout is needed.
            actions.FullLayout = true;
        }

        // Loads objects from into our structures based on the node
        public AcSettings LoadFromXml(IViewHost3 viewHost, XmlNode node)
        {
            // Starts from an empty state; Clear disposes the current items and axes.
            Clear();

            // get default axis/curve
            try
            {
                // Reads the AcManager child. If it is missing, node becomes null and the next call
                // throws, which the catch turns into a cleared state.
                node = node["AcManager"];

                XmlNodeList axisNodes = node.SelectNodes("child::AxisValue");

                // create the default axis if none existed
                if (axisNodes.Count == 0)
                {
                    // When no axes are saved, a hidden default axis is recreated so that an axis
                    // list exists for the items.
                    defaultAxis = new AxisValue(manager, 0, 1);
                    defaultAxis.Control.Visible = false;
                    manager.View.Controls.Add(defaultAxis.Control);
                    axes.Add(defaultAxis);
                    axisToItems.Add(defaultAxis, new List<IItem>());
                }

                // add extra axes
                int num = 1;
                foreach (XmlNode axisNode in axisNodes)
                {
                    // Saved axes are numbered from 1 in file order and made visible.
                    AxisValue axis = AxisValue.LoadFromXml(axisNode, manager, num); 
                    axes.Add(axis);
                    axisToItems.Add(axis, new List<IItem>());
                    axis.Control.Visible = true;
                    manager.View.Controls.Add(axis.Control);
                    ++num;
                }
                   
                // load item settings, simple as CreateSetting returns all the settings, therefore need to copy
                XmlNode itemsNode = node["Items"];
                
                // Each item kind is read in a fixed order (curves, images, regions, cursors, XY
                // pairs, texts), so the loaded items end up grouped by kind in that order.
                XmlNodeList curveNodes = itemsNode.SelectNodes("child::Curve");
                foreach (XmlNode curveNode in curveNodes)
                {
                    // The number passed to each loader is one more than the count of items of that
                    // kind already loaded, found by building full settings each time; for example,
                    // the third curve gets 3.
                    CurveSettings curveSettings = CurveSettings.LoadFromXml(curveNode, CreateSettings().ItemSettingsList.FindAll(p => p is CurveSettings).Count+1);
                    ItemCurve c = new ItemCurve(manager, curveSettings.Clone() as CurveSettings, true); // copy
                    // Items are only added to the list here; itemToAxis and axisToItems get no
                    // entries during loading.
                    items.Add(c);
                }
                XmlNodeList imageNodes = itemsNode.SelectNodes("child::Image");
                foreach (XmlNode imageNode in imageNodes)
                {
                    ItemImageSettings imageSettings = ItemImageSettings.LoadFromXml(viewHost, imageNode, CreateSettings().ItemSettingsList.FindAll(p => p is ItemImageSettings).Count+1);
                    ItemImage ii = new ItemImage(manager, imageSettings.Clone() as ItemImageSettings);   // copy
                    items.Add(ii);
                }
                XmlNodeList regionNodes = itemsNode.SelectNodes("child::Region");
                foreach (XmlNode regionNode in regionNodes)
                {
                    ItemRegionSettings regionSettings = ItemRegionSettings.LoadFromXml(regionNode, CreateSettings().ItemSettingsList.FindAll(p => p is ItemRegionSettings).Count+1);
                    // Regions without a stored color, and cursors below, get one through
                    // EnsureCompatibility using the node and the color pool.
                    if (regionSettings.Color == Color.Empty)
                        regionSettings.EnsureCompatibility(regionNode, manager.Res.colorPool);
                    ItemRegion ir = new ItemRegion(manager, regionSettings.Clone() as ItemRegionSettings);   // copy
                    items.Add(ir);
                }
                XmlNodeList cursorNodes = itemsNode.SelectNodes("child::Cursor");
                foreach (XmlNode cursorNode in cursorNodes)
                {
                    ItemCursorSettings cursorSettings = ItemCursorSettings.LoadFromXml(viewHost, cursorNode, CreateSettings().ItemSettingsList.FindAll(p => p is ItemCursorSettings).Count+1);
                    if (cursorSettings.Color == Color.Empty)
                        cursorSettings.EnsureCompatibility(cursorNode, manager.Res.colorPool);
                    ItemCursor ic = new ItemCursor(manager, cursorSettings.Clone() as ItemCursorSettings);   // copy
                    items.Add(ic);
                }
                XmlNodeList xyPairNodes = itemsNode.SelectNodes("child::XYPair");
                foreach (XmlNode xyPairNode in xyPairNodes)
                {
                    ItemXYPairSettings cursorSettings = ItemXYPairSettings.LoadFromXml(xyPairNode, CreateSettings().ItemSettingsList.FindAll(p => p is ItemXYPairSettings).Count+1);
                    ItemXYPair ial = new ItemXYPair(manager, cursorSettings.Clone() as ItemXYPairSettings);   // copy

                    items.Add(ial);
                }
                XmlNodeList textNodes = itemsNode.SelectNodes("child::Text");
                foreach (XmlNode textNode in textNodes)
                {
                    // Text settings are built with their number first and then filled from the
                    // node, unlike the other kinds, which come from a static loader.
                    ItemTextSettings S = new ItemTextSettings( CreateSettings().ItemSettingsList.FindAll(p => p is ItemTextSettings).Count+1);
                    S.LoadFromXml(textNode);
                    ItemText ic = new ItemText(manager, S.Clone() as ItemTextSettings);   // copy
                    items.Add(ic);
                }
               
                // This is reached only when loading does not throw; any exception clears the
                // partly loaded state and is passed on to the caller.
                manager.OnCurveAdded(true);
            }
            catch (Exception)
            {
                // Any failure clears the partly loaded state and rethrows with the original stack.
                Clear();
                throw;
            }

            // The returned settings reflect what was loaded.
            return CreateSettings();
        }

        // Saves objects from our structures into the textwriter
        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            // Writes an AcManager element with one AxisValue element per axis, then an Items
            // element holding each item's own output in list order; LoadFromXml reads these
            // element names back.
            xmlOut.WriteStartElement("AcManager"); 
          
            foreach (AxisValue axis in axes)
            {
                xmlOut.WriteStartElement("AxisValue");
                axis.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }

            List<IItem> items = this.items;
            xmlOut.WriteStartElement("Items");
            foreach (IItem item in items)
            {
                item.SaveToXml(viewHost, xmlOut);
            }
            xmlOut.WriteEndElement();

            xmlOut.WriteEndElement();
        }

        public PQUClientInfo GetPQUInfo(int curveIndex)
        {
            // The index counts curves only, not all items; an out-of-range index gives null.
            List<ItemCurve> curves = Curves;

            if (curveIndex >= 0 && curveIndex < curves.Count)
                return curves[curveIndex].ClientInfo;
            else
                return null;
        }

        /// <summary>
        /// Returns -1 when there is no host or the host offers no module number provider; otherwise
        /// it returns whatever the provider gives for the id.
        /// </summary>
        public static int GetModuleNrOfId(string id, IViewHost3 viewHost3)
        {
            if (viewHost3 == null)
                return -1;
            qualelia.Client.Data.IModuleNumberProvider mnp = viewHost3.GetService(typeof(qualelia.Client.Data.IModuleNumberProvider)) as qualelia.Client.Data.IModuleNumberProvider;
            if (mnp == null)
                return -1;
            return mnp.GetModuleNumber(id);
        }
                
        public int GetModuleNrOfId(string id)
        {
            // Instance form that uses the view's host.
            return AcManager.GetModuleNrOfId(id, this.manager.View.Host);           
        }

        // Checks if id defines an input of a earth spectrum device
        public bool IsPQUSpectrumModule(string id)
        {
            // Each step falls back to false: unknown module, no host, or no info provider.
            int moduleNr = this.GetModuleNrOfId(id);
            if (moduleNr < 0)
                return false;

            IViewHost3 host = this.manager.View.Host;
            if (host == null)
                return false;
            IPQUInfoProvider pquInfoProvider = host.GetService(typeof(IPQUInfoProvider)) as IPQUInfoProvider;
            if (pquInfoProvider == null)
                return false;

            return pquInfoProvider.IsPQUSpectrumModule(moduleNr);              
        }

        // Checks if id defines a standard device
        public bool IsStandardModule(string id)
        {
            // Follows the same false-on-any-missing-step pattern as the spectrum check, asking the
            // provider about a standard module instead.
            int moduleNr = this.GetModuleNrOfId(id);
            if (moduleNr < 0)
                return false;           

            IViewHost3 host = this.manager.View.Host;
            if (host == null)
                return false;
            IPQUInfoProvider pquInfoProvider = host.GetService(typeof(IPQUInfoProvider)) as IPQUInfoProvider;
            
            if (pquInfoProvider == null)
                return false;

            return pquInfoProvider.IsStandardModule(moduleNr);
        }

        /// <summary>
        /// Filters the given ids, in order, to those the info provider accepts. With no host or
        /// provider it returns an empty list rather than null.
        /// </summary>
        public List<string> GetPQUSignals(List<string> signalIds)
        {
            List<string> pquSignals = new List<string>();
            IViewHost3 host = this.manager.View.Host;
            if (host == null)
                return pquSignals;
            IPQUInfoProvider pquInfoProvider = host.GetService(typeof(IPQUInfoProvider)) as IPQUInfoProvider;

            if (pquInfoProvider != null)
            {
                foreach (string signalId in signalIds)
                {
                    if (pquInfoProvider.IsPQUSignalId(signalId))
                    {
                        pquSignals.Add(signalId);
                    }
                }

            }
            return pquSignals;
        }

        public bool HasPQUModule(string id)
        {
            // False when the host offers no info provider; otherwise the provider decides whether
            // the id is a PQU signal id.
            IPQUInfoProvider pquInfoProvider = this.manager.View.Host.GetService(typeof(IPQUInfoProvider)) as IPQUInfoProvider;

            return (pquInfoProvider!=null) && pquInfoProvider.IsPQUSignalId(id);
        }

        public static cytaRio.Shared.PQU.PQUInfo GetPQUInfo(int moduleNr, qualelia.Client.View.IViewHost3 host)
        {
            // Returns null when the provider is missing or its result is not a PQUInfo.
            IPQUInfoProvider pquInfoProvider = host.GetService(typeof(IPQUInfoProvider)) as IPQUInfoProvider;
            if (pquInfoProvider != null)
                return pquInfoProvider.GetPQUInfo(moduleNr) as PQUInfo;
            else
                return null;
        }

        public bool UpdatePQUClientInfoAllInputs(string id, List<string> pquSignalStrings, PQUClientInfo pquClientInfo)
        {
            // Delegates with the PQU1000 input.
            return this.UpdatePQUClientInfo(id, pquSignalStrings, pquClientInfo, PQUInput.PQU1000);
        }

        public bool UpdatePQUClientInfo(string id, List<string> pquSignalStrings, PQUClientInfo pquClientInfo, PQUInput input)
        {
            PQUInfo pquInfo;
            List<int> moduleNrs = new List<int>();

            // Collects candidate module numbers, first from the id and then from each signal
            // string, skipping negatives. For example, an id on module 4 and signals on 4 and 7
            // give [4, 4, 7].
            int moduleNr = this.GetModuleNrOfId(id);
            if (moduleNr >= 0)
            {
                moduleNrs.Add(moduleNr);
            }
            foreach(string pquSignal in pquSignalStrings)
            {
                int moduleNrDrag = this.GetModuleNrOfId(pquSignal);
                if (moduleNrDrag >= 0)
                {
                    moduleNrs.Add(moduleNrDrag);
                }
            }

            // in some cases the id is ".license",so check if the pqu signals yield a valid module
            pquInfo = null;
            // The first candidate that has PQU info wins, and its DeviceInfo is used in place of
            // the module's own info. This covers ids that yield no module but whose signals do.
            foreach (int moduleNrCandidate in moduleNrs)
            {
                pquInfo = GetPQUInfo(moduleNrCandidate, this.manager.View.Host);
                if (pquInfo != null)
                {
                    pquInfo = pquInfo.DeviceInfo;
                    break;
                }
            }
            
            // The client info is updated twice, first from the device info and then from the
            // common ancestor of all candidate modules; any false result stops the method and
            // returns false.
            if(!pquClientInfo.UpdateInfo(pquInfo, input))
                return false;
            
            PQUInfo commonInfo = pquInfo.GetCommonAncesterInfo(moduleNrs);
            if(commonInfo == null)
                return false;

            if (!pquClientInfo.UpdateInfo(commonInfo, input))
                return false;

            // Walks backwards so RemoveAt does not shift entries not yet visited. Signals whose
            // module is outside the common ancestor are removed from the caller's list.
            for (int i = pquSignalStrings.Count-1; i >=0 ; i--)
            {
                string pquSignal = pquSignalStrings[i];
                int nr = this.GetModuleNrOfId(pquSignal);
                if (!commonInfo.ContainsModuleNr(nr))
                    pquSignalStrings.RemoveAt(i);
            }
            return true;
        }
  
        public bool UpdatePQUClientInfoAllInputs(string id, PQUClientInfo pquClientInfo)
        {
            // Uses the static overload with PQU1000 and the view's host.
            return UpdatePQUClientInfo(id, pquClientInfo, PQUInput.PQU1000, this.manager.View.Host);
        }

        public bool UpdatePQUClientInfo(string id, PQUClientInfo pquClientInfo, PQUInput input)
        {           
            // There is no early exit on a -1 module number; the provider lookup and UpdateInfo
            // receive it as it is.
            IViewHost3 host = this.manager.View.Host;
            int moduleNr = GetModuleNrOfId(id, host);
            PQUInfo pquInfo = GetPQUInfo(moduleNr, host);       
            return pquClientInfo.UpdateInfo(pquInfo, input);
        }

        public static bool UpdatePQUClientInfo(string id, PQUClientInfo pquClientInfo, PQUInput input, IViewHost3 host)
        {
            // Static form for callers without an AcManager instance. GetPQUInfo calls GetService
            // on the host, so the host must not be null.
            int moduleNr = GetModuleNrOfId(id, host);
            PQUInfo pquInfo = GetPQUInfo(moduleNr, host);
            return pquClientInfo.UpdateInfo(pquInfo, input);
        }

        public static bool LoadHarmonicInfo(PQUInfo pquInfo, List<string> dragIds, bool bHarmonics, ref PQUHarmonicTypeAndFunction chosenHarmonicTypeAndFunction, ref PQUFunctionHarmonicInfo chosenHarmonicInfo)
        {
            // Walks the inputs in enum order. The first harmonic info that supports the requested
            // kind becomes the fallback choice, unless the caller already passed one in.
            List<PQUFunctionHarmonicInfo> harmonicInfos = null;
            PQUFunctionHarmonicInfo exactMatch = null;
            int minExactMatchIndex = -1;

            foreach (PQUInput input in Enum.GetValues(typeof(PQUInput)))
            {
                harmonicInfos = pquInfo.GetHarmonicInfos(input);
                foreach (PQUFunctionHarmonicInfo harmInfo in harmonicInfos)
                {
                    // HarmonicsSupported is asked with the inverse of bHarmonics as its first
                    // argument.
                    bool harmonicsSupported = harmInfo.HarmonicsSupported(!bHarmonics, false);
                    if (harmonicsSupported)
                    {
                        // Only the first supported info overall becomes the fallback, because
                        // later ones find chosenHarmonicInfo already set.
                        if (chosenHarmonicInfo == null && harmonicsSupported)
                            chosenHarmonicInfo = harmInfo;
                        // look for exact match
                        {
                            // find exact match
                            for (int h = 0; h < ItemCurve.NrHarmonicsPQU; h++)
                            {
                                // Checks each harmonic order's id against the dragged ids; the
                                // info whose id appears earliest in dragIds wins and overrides the
                                // fallback. For example, a match at position 1 beats one at
                                // position 3.
                                string pquSignalString = harmInfo.GetId(false, false, h);
                                int pquSignalIndex = dragIds.IndexOf(pquSignalString);
                                if (pquSignalIndex >= 0)
                                {
                                    if (minExactMatchIndex < 0 || pquSignalIndex < minExactMatchIndex) // take the earliest in list
                                    {
                                        exactMatch = harmInfo;
                                        minExactMatchIndex = pquSignalIndex;
                                    }
                                }
                            }

                        }
                    }
                }
                // Stops after the first input that yields a choice, so exact matches are only
                // looked for in inputs up to that one; a caller-supplied choice stops the scan
                // after the first input.
                if (chosenHarmonicInfo != null)
                    break;
            }
            if (exactMatch != null)
                chosenHarmonicInfo = exactMatch;

            // Fails when nothing was chosen, or when the last input scanned returned no list.
            if (chosenHarmonicInfo == null || harmonicInfos== null)
                return false;

            PQUSpectrumRelatedModuleInfo spectrumRelatedInfo = pquInfo as PQUSpectrumRelatedModuleInfo;
            bool bIsRelative;
            if (spectrumRelatedInfo != null)
            {
                // A spectrum-related module decides relativity itself, otherwise the chosen
                // harmonic info decides; EnumPQUUtility then combines that with bHarmonics.
                bIsRelative = spectrumRelatedInfo.IsRelative;
            }
            else
            {
                bIsRelative = chosenHarmonicInfo.IsRelative;
            }
            chosenHarmonicTypeAndFunction = EnumPQUUtility.GetHarmonicTypeAndFunction(bIsRelative, bHarmonics);
            return true;
        }


        // GetColorOfItem
        // Takes the index of an item and returns its associated color
        // The foreground color is returned on error
        public Color GetColorOfItem(int itemIndex)
        {
            // Starts with the foreground color, so both a bad item index and a color index outside
            // the pool, such as -1, fall back to it.
            Color itemColor = manager.Res.foreColor;

            // item not found, return the foreground color
            if (itemIndex < 0 || itemIndex >= items.Count)
                return itemColor;

            int itemColorIndex = items[itemIndex].ColorIndex;

            // ensure valid color index
            if (itemColorIndex >= 0 && itemColorIndex < manager.Res.colorPool.Length)
                    itemColor = manager.Res.colorPool[itemColorIndex];

            return itemColor;
        }

        public double GetFrontValue(int itemIndex, double baseValue)
        {
            // NaN marks an out-of-range index or an item that is not a curve; otherwise the curve
            // gives its visible value at the base value. The phase and THD lookups below follow
            // the same rule.
            if (itemIndex < 0 || itemIndex >= items.Count)
                return double.NaN;

            ItemCurve curveItem = items[itemIndex] as ItemCurve;
            if (curveItem == null)
                return double.NaN;
            else
                return curveItem.VisibleValueAt(baseValue);
        }

        public double GetFrontPhaseValue(int itemIndex, double baseValue)
        {
            if (itemIndex < 0 || itemIndex >= items.Count)
                return double.NaN;

            ItemCurve curveItem = items[itemIndex] as ItemCurve;
            if (curveItem == null)
                return double.NaN;
            else
                return curveItem.VisiblePhaseValueAt(baseValue);
        }

        public double GetFrontTHDValue(int itemIndex)
        {
            if (itemIndex < 0 || itemIndex >= items.Count)
                return double.NaN;

            ItemCurve curveItem = items[itemIndex] as ItemCurve;
            if (curveItem == null)
                return double.NaN;
            else
                return curveItem.VisibleTHDValue();
        }

        // Guesses a good draw positions
        public static int GetNextDrawPosition(IItemSettings newItemSettings, List<IItemSettings> existingItemSettings)
        {
            // Curve-like items (curves and XY pairs) and all other items keep separate position
            // sequences, and the new item itself is ignored. The result is one past the highest
            // position in the same group; for example, curves at 0 and 3 give 4, and an empty
            // group gives 1 because the maximum starts at 0.
            int maxDrawPosition = 0;
            bool isCurveLike = newItemSettings is CurveSettings || newItemSettings is ItemXYPairSettings;

            foreach(IItemSettings sett in existingItemSettings)
            {
                bool isCurveLikeItem = sett is CurveSettings || sett is ItemXYPairSettings;
                if(!object.ReferenceEquals(sett, newItemSettings) && isCurveLikeItem == isCurveLike)
                    maxDrawPosition = Math.Max(maxDrawPosition, sett.DrawPosition);
            }
            return Math.Max(0, maxDrawPosition+1);
        }

        private static string GetInitialNameWithSpace(Type itemType, bool bPQU)
        {
            // Unknown types yield just a single space. The trailing space is part of the prefix
            // that GetAvailableName matches.
            string initialName = String.Empty;
            if (itemType == typeof(ItemCurve))
            {
                if(!bPQU)
                    initialName = ItemCurve.InitialName;
                else
                    initialName = ItemCurve.InitialPQUName;
            }
            else if (itemType == typeof(ItemImage))
            {
                initialName = ItemImage.InitialName;
            }
            else if (itemType == typeof(ItemText))
            {
                initialName = ItemText.InitialName;
            }
            else if (itemType == typeof(ItemRegion))
            {
                initialName = ItemRegion.InitialName;
            }
            else if (itemType == typeof(ItemXYPair))
            {
                initialName = ItemXYPair.InitialName;
            }
            else if (itemType == typeof(ItemCursor))
            {
                initialName = ItemCursor.InitialName;
            }
           
            initialName += " ";
            
            return initialName;
        }

        public static string GetInitialName(Type itemType, int number, bool bPQU)
        {
            // For example, a curve with number 3 gives its initial name, a space, and 3.
            return GetInitialNameWithSpace(itemType, bPQU) + number.ToString();
        }
                
        public static string GetAvailableName(AcSettings acSettings, Type itemType, bool bPQU)
        {
            string initialName = GetInitialNameWithSpace(itemType, bPQU);

            // Int32.MinValue marks that nothing was found; only names that are the prefix followed
            // by a parsable integer count.
            int maxNum = Int32.MinValue;


            foreach(IItemSettings s in acSettings.ItemSettingsList)
            {                
                int num;
                // For example, with existing names equal to the prefix plus 2 and the prefix plus
                // 5, maxNum becomes 5. A suffix such as 2a fails TryParse and is ignored.
                if(s.Name.StartsWith(initialName) && s.Name.Length-initialName.Length > 0 && int.TryParse(s.Name.Substring(initialName.Length), out num) && num > maxNum)
                    maxNum=num;
                
            }                       

            int toUse;
            // A maximum of zero or more gives the next number; no match, a negative maximum or one
            // equal to Int32.MaxValue restarts at 1. The result is one past the highest number,
            // not the lowest gap.
            if (!Int32Ex.IsMaxOrMin(maxNum) && maxNum >= 0)
                toUse = maxNum + 1;
            else
                toUse = 1;
            
            return GetInitialName(itemType, toUse, bPQU);
        }
        
		public static bool IsInteractiveMarkerAxis(AcSettings acSettings, int baseAxisIndex)
        {
			// Only the first interactive cursor in the list is considered. The result is true when
			// its base axis index equals the given one, and false when there is no such cursor.
			IItemSettings markerSettings = acSettings.ItemSettingsList.Find(x => 
				x is ItemCursorSettings  &&
				(x as ItemCursorSettings).IsInteractive);				

			
			if (markerSettings == null)
				return false;
            
			int markerBaseAxisIndex = (markerSettings as ItemCursorSettings).XAxis;           
			return (markerBaseAxisIndex == baseAxisIndex);
        }
           

        public static int GetInteractiveMarkerAxisIndex(AcSettings acSettings)
        {
            // Returns the base axis index of the first interactive cursor, which can itself be
            // negative, or -1 when none exists; ConfigureBaseAxesForPQUItems acts only on a
            // non-negative result.
            foreach (IItemSettings item in acSettings.ItemSettingsList)
            {
                ItemCursorSettings curveItem = item as ItemCursorSettings;
                if (curveItem != null)
                {
                    if (curveItem.IsInteractive)
                    {
                        return curveItem.XAxis;
                    }
                }
            }
            return -1;
        }
    }
}
