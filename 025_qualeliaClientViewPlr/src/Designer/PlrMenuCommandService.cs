/*
 * Supplies the design surface's context menus and runs their commands. The constructor builds
 * every fixed menu item once, and each item's Tag holds its CommandID in event args. A click goes
 * through OnDoCommand to GlobalInvoke. ShowContextMenu clears and refills the one shared
 * ContextMenuStrip on every right-click: its choice of items depends on whether the container or a
 * selection was clicked, and it then adds one Properties entry per view under the pointer or
 * selected. The click coordinates are kept for later reads through MenuPosition.
 */
using qualelia.Client.View.Plr.ViewObjects.Group;
using qualelia.Client.View.Plr.ViewObjects.Label;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr.Designer
{
    /// <summary>
    /// Handles only the container and selection menu IDs itself, and passes every other menu ID to
    /// the base service.
    /// </summary>
    internal class PlrMenuCommandService : MenuCommandService
    {
        /// <summary>
        /// One strip is reused for every menu, so each ShowContextMenu branch must clear it before
        /// adding items. Otherwise entries from the previous right-click would remain.
        /// </summary>
        readonly ContextMenuStrip contextMenu;

        readonly ToolStripMenuItem stopDesign;
        readonly ToolStripMenuItem delete;
        readonly ToolStripMenuItem copy;
        readonly ToolStripMenuItem paste;
        readonly ToolStripMenuItem showRegions;

        readonly ToolStripMenuItem group;
        readonly ToolStripMenuItem ungroup;

        /// <summary>
        /// Parent of the alignment, sizing, spacing and z-order items. It is built without a click
        /// handler or Tag, so clicking it only opens its drop-down.
        /// </summary>
        readonly ToolStripMenuItem arrange;

        readonly ToolStripMenuItem undo;
        readonly ToolStripMenuItem redo;

        readonly ToolStripMenuItem alignLefts;

        readonly ToolStripMenuItem alignCenters;

        readonly ToolStripMenuItem alignRights;

        readonly ToolStripMenuItem alignTops;

        readonly ToolStripMenuItem alignMiddles;

        readonly ToolStripMenuItem alignBottoms;

        readonly ToolStripMenuItem makeSameWidth;

        readonly ToolStripMenuItem makeSameHeight;

        readonly ToolStripMenuItem makeHorizontalSpacingEqual;

        readonly ToolStripMenuItem makeVerticalSpacingEqual;

        /// <summary>
        /// Holds the x and y from the last ShowContextMenu call. GetViewsAt passes the same values
        /// to PointToClient, so they are treated as screen coordinates.
        /// </summary>
        Point menuPosition;

        readonly PlrDesigner designer;

        /// <summary>
        /// Rebuilt on each AddPropertiesToContextMenu call. Items whose text is "-" are only
        /// markers and are replaced by real separators when the menu is filled.
        /// </summary>
        readonly List<ToolStripMenuItem> showProperties = new List<ToolStripMenuItem>();

        public PlrMenuCommandService(IServiceContainer container, PlrDesigner designer)
            : base(container)
        {
            this.designer = designer;

            this.contextMenu = new ContextMenuStrip();

            this.stopDesign = CreateMenuItem(Properties.Resources.Toolbar_StopDesign, Resources.DesignMode, PlrMenuCommands.StopDesign, Keys.D | Keys.Control);
            this.delete = CreateMenuItem(Properties.Resources.Toolbar_Delete, Resources.Delete, PlrMenuCommands.Delete, Keys.Delete);
            this.copy = CreateMenuItem(Properties.Resources.Toolbar_Copy, Resources.Copy, PlrMenuCommands.Copy, Keys.C | Keys.Control);
            this.paste = CreateMenuItem(Properties.Resources.Toolbar_Paste, Resources.Paste, PlrMenuCommands.Paste, Keys.V | Keys.Control);
            this.showRegions = CreateMenuItem(Properties.Resources.DynamicRegions, Resources.DynamicRegions_img, PlrMenuCommands.ToggleDynamicRegions, Keys.M | Keys.Control);
            this.group = CreateMenuItem(Properties.Resources.Group, Resources.group_small, PlrMenuCommands.Group, Keys.G | Keys.Control);
            this.ungroup = CreateMenuItem(Properties.Resources.Ungroup, Resources.ungroup_small, PlrMenuCommands.Ungroup, Keys.G | Keys.Control);
            this.undo = CreateMenuItem(Properties.Resources.Toolbar_Undo, Resources.Edit_UndoHS, PlrMenuCommands.Undo);
            this.redo = CreateMenuItem(Properties.Resources.Toolbar_Redo, Resources.Edit_RedoHS, PlrMenuCommands.Redo);
            this.alignLefts = CreateMenuItem(Properties.Resources.Toolbar_AlignLeft, Resources.AlignLeft, StandardCommands.AlignLeft);
            this.alignCenters = CreateMenuItem(Properties.Resources.Toolbar_AlignCenters, Resources.AlignCenters, StandardCommands.AlignHorizontalCenters);
            this.alignRights = CreateMenuItem(Properties.Resources.Toolbar_AlignRight, Resources.AlignRight, StandardCommands.AlignRight);
            this.alignTops = CreateMenuItem(Properties.Resources.Toolbar_AlignTop, Resources.AlignTop, StandardCommands.AlignTop);
            this.alignMiddles = CreateMenuItem(Properties.Resources.Toolbar_AlignMiddles, Resources.AlignMiddles, StandardCommands.AlignVerticalCenters);
            this.alignBottoms = CreateMenuItem(Properties.Resources.Toolbar_AlignBottom, Resources.AlignBottom, StandardCommands.AlignBottom);
            this.makeSameWidth = CreateMenuItem(Properties.Resources.Toolbar_MakeSameWidth, Resources.MakeSameWidth, StandardCommands.SizeToControlWidth);
            this.makeSameHeight = CreateMenuItem(Properties.Resources.Toolbar_MakeSameHeight, Resources.MakeSameHeight, StandardCommands.SizeToControlHeight);
            this.makeHorizontalSpacingEqual = CreateMenuItem(Properties.Resources.Toolbar_MakeHorizontalSpacingEqual, Resources.HorzSpaceEqually, StandardCommands.HorizSpaceMakeEqual);
            this.makeVerticalSpacingEqual = CreateMenuItem(Properties.Resources.Toolbar_MakeVerticalSpacingEqual, Resources.VertSpaceEqually, StandardCommands.VertSpaceMakeEqual);
            // The four z-order items are kept in locals because they only ever appear inside the
            // arrange submenu.
            var sendToBack = CreateMenuItem(Properties.Resources.Toolbar_SendToBack, Resources.SendToBack, StandardCommands.SendToBack);
            var bringToFront = CreateMenuItem(Properties.Resources.Toolbar_BringToFront, Resources.BringToFront, StandardCommands.BringToFront);
            var sendBackward = CreateMenuItem(Properties.Resources.PlrDesignerToolbar_PlrDesignerToolbar_Send_backward, Resources.SendBackward, PlrMenuCommands.SendBackward);
            var bringForward = CreateMenuItem(Properties.Resources.PlrDesignerToolbar_PlrDesignerToolbar_Bring_forward, Resources.BringForward, PlrMenuCommands.BringForward);

            this.arrange = new ToolStripMenuItem() { Text = Properties.Resources.PlrMenuCommandService_PlrMenuCommandService_Arrange };
            this.arrange.DropDownItems.AddRange(new ToolStripItem[]
        {
            this.alignLefts,
            this.alignCenters,
            this.alignRights,
            this.alignTops,
            this.alignMiddles,
            this.alignBottoms,
            new ToolStripSeparator(),
            this.makeSameWidth,
            this.makeSameHeight,
            new ToolStripSeparator(),
            this.makeHorizontalSpacingEqual,
            this.makeVerticalSpacingEqual,
            new ToolStripSeparator(),
            bringToFront,
            sendToBack,
            bringForward,
            sendBackward
        });

        }

        /// <summary>
        /// Names the item after its CommandID and stores event args in Tag for OnDoCommand to read.
        /// ShowProperties gets PropCommandEventArgs so that CreatePropertyItem can attach the
        /// target view afterwards.
        /// </summary>
        private ToolStripMenuItem CreateMenuItem(string text, Image image, CommandID cmdId, Keys shortcutKey = Keys.None)
        {
            var menuItem = new ToolStripMenuItem(text, image, OnDoCommand);
            menuItem.Name = cmdId.ToString();
            menuItem.ShortcutKeys = shortcutKey;
            if (cmdId == PlrMenuCommands.ShowProperties)
            {
                menuItem.Tag = new PropCommandEventArgs(cmdId);
            }
            else
            {
                menuItem.Tag = new CommandEventArgs(cmdId);
            }
            return menuItem;
        }

        /// <summary>
        /// Returns without acting for senders that are not tool strip items or whose Tag is not a
        /// CommandEventArgs. An example is the arrange parent item, whose Tag is never set.
        /// </summary>
        private void OnDoCommand(object sender, EventArgs e)
        {
            if (!(sender is ToolStripItem item))
                return;

            if (!(item.Tag is CommandEventArgs epa))
                return;
            
            if (epa.CommandId != null)
                GlobalInvoke(epa.CommandId, epa);
        }

        public Point MenuPosition { get { return this.menuPosition; } }

        /// <summary>
        /// Records the click point first, because AddPropertiesToContextMenu and callers of
        /// MenuPosition both depend on it.
        /// </summary>
        public override void ShowContextMenu(CommandID menuID, int x, int y)
        {
            this.menuPosition = new Point(x, y);
            ISelectionService ss = (ISelectionService)GetService(typeof(ISelectionService));
            // Container menu: paste and a separator come first only when PlrDesigner.CanPaste
            // allows it. Stop-design, the regions toggle and the property entries follow.
            if (menuID == MenuCommands.ContainerMenu)
            {
                this.contextMenu.Items.Clear();
                if (PlrDesigner.CanPaste())
                {
                    this.contextMenu.Items.Add(this.paste);
                    this.contextMenu.Items.Add("-");
                }
                // The same toggle item serves both states, so its text is set again each time: the
                // hide text while the adorner is visible, the show text otherwise.
                this.showRegions.Text = designer.AdornerVisible ? Resources.Toolbar_HideDynamicRegions : Resources.Toolbar_ShowDynamicRegions;
                this.contextMenu.Items.Add(this.stopDesign);
                this.contextMenu.Items.Add(this.showRegions);
                this.contextMenu.Items.Add("-");
                this.AddPropertiesToContextMenu(x, y);
                this.contextMenu.Show(x, y);
                return;
            }
            // Selection menu: group appears only when two or more components are selected. Ungroup
            // appears only when exactly one Group is selected, and paste only when CanPaste is
            // true.
            if (menuID == MenuCommands.SelectionMenu)
            {
                this.contextMenu.Items.Clear();
                this.contextMenu.Items.Add(this.stopDesign);
                this.contextMenu.Items.Add(this.showRegions);
                this.contextMenu.Items.Add("-");
                if (ss.GetSelectedComponents().Count >= 2)
                    this.contextMenu.Items.Add(this.group);
                if (IsGroupSelected(ss))
                    this.contextMenu.Items.Add(this.ungroup);
                this.contextMenu.Items.Add(this.delete);
                this.contextMenu.Items.Add(this.copy);
                if (PlrDesigner.CanPaste())
                    this.contextMenu.Items.Add(this.paste);
                this.contextMenu.Items.Add("-");
                this.contextMenu.Items.Add(this.arrange);
                this.contextMenu.Items.Add("-");

                this.AddPropertiesToContextMenu(x, y);

                this.contextMenu.Show(x, y);
                return;
            }
            // Any other menu ID falls through to the base MenuCommandService behaviour.
            base.ShowContextMenu(menuID, x, y);
        }

        /// <summary>
        /// Add properties items to the context menu
        /// </summary>
        private void AddPropertiesToContextMenu(int x, int y)
        {
            // Returns without adding entries when the primary selection is not a Control. The
            // separator the caller has already added then stays at the end of the menu.
            showProperties.Clear();
            ISelectionService selectionService = designer.DesignerHost.GetService(typeof(ISelectionService)) as ISelectionService;
            Control lastSelctedControl = selectionService.PrimarySelection as Control;
            if (lastSelctedControl == null)
            {
                return;
            }

            // A primary selection that maps to no PlrView takes the first branch, where every
            // selected control's view counts as selected.
            PlrView lastSelectedView = PlrSurface.GetViewFromControl(lastSelctedControl) as PlrView;
            List<IView> selectedViews;

            // Not recursive: only the direct sub views of the designer's root view that lie under
            // the point.
            List<IView> overViews = GetViewsAt(designer.PlrView, false, x, y);
            List<IView> viewsToShow;

            if (lastSelectedView == null)
            {
                // Merges the views under the pointer with the selected views and orders them by
                // descending child index in each view's own parent. Example: A at index 0 and B at
                // index 2 sort as B, A. After the reversed loops below the menu shows A, the
                // front-most, first.
                selectedViews = selectionService.GetSelectedComponents()
                        .OfType<Control>().Select(PlrSurface.GetViewFromControl).Where(view => view != null).ToList();
                viewsToShow = overViews.Union(selectedViews).ToList();
                viewsToShow.Sort((a, b) => -1 * a.MainControl.Parent.Controls.GetChildIndex(a.MainControl).CompareTo(
                                                    b.MainControl.Parent.Controls.GetChildIndex(b.MainControl)));
            }
            else
            {
                // Only the primary PlrView counts as selected. It is appended after the sort, so
                // unless it also lies under the pointer it comes last in allViews and therefore
                // first in the reversed output.
                selectedViews = new List<IView>() { lastSelectedView };
                viewsToShow = new List<IView>(overViews);
                viewsToShow.Sort((a, b) => -1 * a.MainControl.Parent.Controls.GetChildIndex(a.MainControl).CompareTo(
                                                        b.MainControl.Parent.Controls.GetChildIndex(b.MainControl)));
                viewsToShow.Add(selectedViews[0]);

            }

            List<IView> allViews = new List<IView>();

            for (int i = 0; i < viewsToShow.Count; i++)
            {
                IView cView = viewsToShow[i];
                // A container's own sub views under the point, found recursively, go in before the
                // container itself. The reversed output loops therefore list the container ahead
                // of its children. The Contains checks drop views that were reached twice.
                if (cView is IViewContainer container)
                {
                    List<IView> list = GetViewsAt(container, true, x, y);
                    foreach (IView view in list)
                    {
                        if (!allViews.Contains(view))
                            allViews.Add(view);
                    }
                }
                if (!allViews.Contains(cView))
                    allViews.Add(cView);
            }
            // First the views that are not selected, newest added first, each labelled with its
            // type and name.
            for (int i = allViews.Count - 1; i >= 0; i--)
            {
                if (!selectedViews.Contains(allViews[i]))
                {
                    showProperties.Add(CreatePropertyItem(allViews[i], true));
                }
            }
            // Every selected view is also in allViews through the union or the explicit append, so
            // differing counts mean at least one unselected entry was listed above. Only then is a
            // separator needed.
            if (selectedViews.Count != allViews.Count)
            {
                showProperties.Add(new ToolStripMenuItem("-"));
            }
            for (int i = allViews.Count - 1; i >= 0; i--)
            {
                if (selectedViews.Contains(allViews[i]))
                {
                    // Selected views carry their name only when more than one view is listed in
                    // total. A lone view gets the plain Properties text.
                    showProperties.Add(CreatePropertyItem(allViews[i], allViews.Count > 1));

                }
            }

            // Turns the "-" marker items into real separators; the marker items themselves are
            // never shown.
            foreach (ToolStripMenuItem item in showProperties)
            {
                if (item.Text != "-")
                    contextMenu.Items.Add(item);
                else
                    contextMenu.Items.Add("-");
            }
        }

        /// <summary>
        /// Returns a list of all visible sub views at a point, recursively if requested.
        /// </summary>
        private List<IView> GetViewsAt(IViewContainer view, bool bRecursion, int x, int y)
        {
            // Keeps each sub view whose main control is visible and whose DisplayRectangle
            // contains the point after it is converted into that control's client coordinates. An
            // empty list means nothing was hit.
            List<IView> viewsAtLocation = new List<IView>();
            List<ContainedView> containedViews = ContainedView.GetAllSubViews(null, bRecursion, true, view);
            for (int i = 0; i < containedViews.Count; i++)
            {
                ContainedView info = containedViews[i];
                if (info.View.MainControl.Visible)
                {
                    Rectangle displayRect = info.View.MainControl.DisplayRectangle;
                    Point localLocation = info.View.MainControl.PointToClient(new Point(x, y));
                    if (displayRect.Contains(localLocation))
                    {
                        viewsAtLocation.Add(info.View);
                    }
                }
            }
            return viewsAtLocation;
        }

        /// <summary>
        /// Create a menu item with the view type
        /// </summary>
        private ToolStripMenuItem CreatePropertyItem(IView view, bool bIncludeViewName)
        {
            // Takes the display name from the registered view object whose Type matches. When
            // there is no match or the name is empty, an empty type name is used, which leaves a
            // blank before the quoted view name.
            string viewTypeName = ViewObjectManager.ViewObjects.Find(x => x.Type == view.ViewType)?.DisplayName;
            if (string.IsNullOrEmpty(viewTypeName))
                viewTypeName = string.Empty;

            // With names the text reads as the Properties resource followed by the type name and
            // the quoted view name in parentheses, for example Properties (Label "title").
            string itemText = bIncludeViewName ? Resources.Properties + " (" + viewTypeName + " " + "\"" + view.ViewName + "\"" + ")" : Resources.Properties;

            ToolStripMenuItem item = CreateMenuItem(itemText, Properties.Resources.ShowProperties, PlrMenuCommands.ShowProperties);

            // Attaches the view so that invoking ShowProperties knows which view's properties to
            // open.
            if (item.Tag is PropCommandEventArgs eventArgs)
            {
                eventArgs.View = view;
            }

            return item;
        }

        /// <summary>
        /// Returns true only for exactly one selected component that is a Control whose Tag is a
        /// Group view. A non-Control component, or a Control without an IView tag, gives false.
        /// </summary>
        private bool IsGroupSelected(ISelectionService selectionService)
        {
            if (selectionService.GetSelectedComponents().Count != 1)
                return false;

            foreach (object item in selectionService.GetSelectedComponents())
            {
                IView view = (item as Control)?.Tag as IView;
                if (view != null)
                    return view is Group;
            }

            return false;
        }

        /// <summary>
        /// The shared strip is created by this service, so this service disposes it. The IsDisposed
        /// check keeps a second Dispose call from disposing it again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.contextMenu.IsDisposed)
                this.contextMenu.Dispose();
            base.Dispose(disposing);
        }
    }
}
