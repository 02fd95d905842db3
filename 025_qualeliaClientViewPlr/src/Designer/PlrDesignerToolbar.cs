/*
 * Builds the designer's top toolbar, where each button carries a CommandID in its Tag and a click
 * sends that command through the menu command service. Show puts the strip on a parent, links
 * Undo, Redo, Delete, Copy and Paste both ways with their menu commands, and follows the
 * dynamic-regions command and the selection. Hide undoes those links and must follow a Show, which
 * is where the command service is fetched. Auto-hide, switched from the strip's context menu and
 * stored on the parent surface, shrinks the strip to a thin bar. A timer grows it again while the
 * mouse is over it.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace qualelia.Client.View.Plr.Designer
{
    internal class PlrDesignerToolbar : IDisposable
    {
        private const int NormalToolBarHeight = 25;
        private const int HiddenToolBarHeight = 2;
        private const int AnimationPixelStep = 5;
        private const int AnimationSpeed = 10; // in ms

        /// <summary>
        /// The height TimerTick animates toward: NormalToolBarHeight or HiddenToolBarHeight.
        /// </summary>
        private int targetHeight;
        private bool bAutoHide;
        readonly Timer animationTimer;
        readonly DesignerToolStrip toolbar;
        readonly ToolStripButton toggleDynamicRegions;
        readonly ContextMenuStrip contextMenu;

        readonly PlrDesigner designer;
        IMenuCommandService menuCommandService;

        public ToolStripButton ToggleToolboxButton { get; }

        public ToolStripButton ToggleLibraryButton { get; }

        public ToolStripButton TogglePropertiesButton { get; }

        public ToolStripButton ToggleDynamicsButton { get; }

        public ToolStripButton ToggleSimulatorButton { get; }

        class DesignerToolStrip : ToolStrip
        {
            private readonly IDesignerHost designerHost;

            public DesignerToolStrip(IDesignerHost designerHost) 
            {
                this.designerHost = designerHost;
            }

            /// <summary>
            /// Keys go to PlrScrollPanel.ExecuteCmdKey first, so designer shortcuts work while the
            /// toolbar has focus. The base only sees keys that call does not handle.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                return PlrScrollPanel.ExecuteCmdKey(ref msg, keyData, designerHost) || base.ProcessCmdKey(ref msg, keyData);
            }
        }

        public PlrDesignerToolbar(PlrDesigner designer)
        {
            this.designer = designer;
            toolbar = new DesignerToolStrip(designer.DesignerHost);
            toolbar.GripStyle = ToolStripGripStyle.Hidden;
            // make sure that toolbar is always docked to Top and default is hidden
            toolbar.Dock = DockStyle.Top;

            // design mode button is always here but is also "fake" to show the checkbox is on
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_StopDesign, qualelia.Client.View.Plr.Properties.Resources.DesignMode, PlrMenuCommands.StopDesign).Checked = true;
            // CheckOnClick flips the button at once. OnToggleDynamicRegionsChanged then sets it
            // from the command's Checked state again.
            toggleDynamicRegions = AddButton(qualelia.Client.View.Plr.Properties.Resources.DynamicRegions, qualelia.Client.View.Plr.Properties.Resources.DynamicRegions_img, PlrMenuCommands.ToggleDynamicRegions);
            toggleDynamicRegions.CheckOnClick = true;
            // A "-" entry becomes a separator.
            toolbar.Items.Add("-");
			
			ToggleToolboxButton = AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_ShowToolbox, qualelia.Client.View.Plr.Properties.Resources.Toolbox, PlrMenuCommands.ToggleToolbox);
            ToggleLibraryButton = AddButton(qualelia.Client.View.Plr.Properties.Resources.PlrDesignerToolbar_PlrDesignerToolbar_Show_library, qualelia.Client.View.Plr.Properties.Resources.library, PlrMenuCommands.ToggleLibrary);
            TogglePropertiesButton = AddButton(qualelia.Client.View.Plr.Properties.Resources.PlrDesignerToolbar_PlrDesignerToolbar_Show_property_window, qualelia.Client.View.Plr.Properties.Resources.ShowPropertyWindow, PlrMenuCommands.TogglePropertyWindow);
            ToggleDynamicsButton = AddButton(qualelia.Client.View.Plr.Properties.Resources.PlrDesignerToolbar_PlrDesignerToolbar_Dynamics_editor, qualelia.Client.View.Plr.Properties.Resources.dynamics, PlrMenuCommands.ToggleDynamics);
            ToggleSimulatorButton = AddButton(qualelia.Client.View.Plr.Properties.Resources.PlrDesignerToolbar_PlrDesignerToolbar_Value_line, qualelia.Client.View.Plr.Properties.Resources.dynamicsValueLine, PlrMenuCommands.ToggleFrameLine);
            toolbar.Items.Add("-");
            
            AddButton(qualelia.Client.View.Plr.Properties.Resources.PlrDesignerToolbar_PlrDesignerToolbar_Group_ungroup, qualelia.Client.View.Plr.Properties.Resources.group_small, PlrMenuCommands.Group);
            
            // These five buttons start disabled. AddCommandChangedHandler copies that state onto
            // their commands when Show runs.
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_Delete, qualelia.Client.View.Plr.Properties.Resources.Delete, PlrMenuCommands.Delete).Enabled = false;
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_Copy, qualelia.Client.View.Plr.Properties.Resources.Copy, PlrMenuCommands.Copy).Enabled = false;
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_Paste, qualelia.Client.View.Plr.Properties.Resources.Paste, PlrMenuCommands.PasteIgnoreMouse).Enabled = false;
            toolbar.Items.Add("-");

            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_Undo, qualelia.Client.View.Plr.Properties.Resources.Edit_UndoHS, PlrMenuCommands.Undo).Enabled = false;
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_Redo, qualelia.Client.View.Plr.Properties.Resources.Edit_RedoHS, PlrMenuCommands.Redo).Enabled = false;
            toolbar.Items.Add("-");

            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_AlignLeft, qualelia.Client.View.Plr.Properties.Resources.AlignLeft, StandardCommands.AlignLeft);
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_AlignCenters, qualelia.Client.View.Plr.Properties.Resources.AlignCenters, StandardCommands.AlignVerticalCenters);
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_AlignRight, qualelia.Client.View.Plr.Properties.Resources.AlignRight, StandardCommands.AlignRight);
            toolbar.Items.Add("-");

            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_AlignTop, qualelia.Client.View.Plr.Properties.Resources.AlignTop, StandardCommands.AlignTop);
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_AlignMiddles, qualelia.Client.View.Plr.Properties.Resources.AlignMiddles, StandardCommands.AlignHorizontalCenters);
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_AlignBottom, qualelia.Client.View.Plr.Properties.Resources.AlignBottom, StandardCommands.AlignBottom);
            toolbar.Items.Add("-");

            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_MakeSameWidth, qualelia.Client.View.Plr.Properties.Resources.MakeSameWidth, StandardCommands.SizeToControlWidth);
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_MakeSameHeight, qualelia.Client.View.Plr.Properties.Resources.MakeSameHeight, StandardCommands.SizeToControlHeight);
            toolbar.Items.Add("-");

            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_MakeHorizontalSpacingEqual, qualelia.Client.View.Plr.Properties.Resources.HorzSpaceEqually, StandardCommands.HorizSpaceMakeEqual);
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_MakeVerticalSpacingEqual, qualelia.Client.View.Plr.Properties.Resources.VertSpaceEqually, StandardCommands.VertSpaceMakeEqual);
            toolbar.Items.Add("-");

            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_BringToFront, qualelia.Client.View.Plr.Properties.Resources.BringToFront, StandardCommands.BringToFront);
            AddButton(qualelia.Client.View.Plr.Properties.Resources.Toolbar_SendToBack, qualelia.Client.View.Plr.Properties.Resources.SendToBack, StandardCommands.SendToBack);
            AddButton(qualelia.Client.View.Plr.Properties.Resources.PlrDesignerToolbar_PlrDesignerToolbar_Bring_forward, qualelia.Client.View.Plr.Properties.Resources.BringForward, PlrMenuCommands.BringForward);
            AddButton(qualelia.Client.View.Plr.Properties.Resources.PlrDesignerToolbar_PlrDesignerToolbar_Send_backward, qualelia.Client.View.Plr.Properties.Resources.SendBackward, PlrMenuCommands.SendBackward);
            toolbar.Items.Add("-");

            AddButton(qualelia.Client.View.Plr.Properties.Resources.Properties, qualelia.Client.View.Plr.Properties.Resources.ShowProperties, PlrMenuCommands.ShowProperties);

            // Buttons show only their image; the text stays set, so it serves as the tooltip.
            foreach (object item in toolbar.Items)
            {
                ((ToolStripItem) item).DisplayStyle = ToolStripItemDisplayStyle.Image;
            }

            // autoHide and animation stuff
            bAutoHide = false;
            // One delegate serves both MouseLeave and the context menu's VisibleChanged. Closing
            // the menu then runs the same hide logic as the mouse leaving.
            EventHandler toolbar_entry_exit = toolbar_MouseLeave;
            toolbar.MouseEnter += toolbar_MouseEnter;
            toolbar.MouseLeave += toolbar_entry_exit;

            targetHeight = NormalToolBarHeight;
            // At a 10 ms interval and 5-pixel steps, a full slide takes about five ticks.
            animationTimer = new Timer {Interval = AnimationSpeed};
            animationTimer.Tick += TimerTick;


            // context menu
            contextMenu = new ContextMenuStrip();
            contextMenu.Items.Add(qualelia.Client.View.Plr.Properties.Resources.AutoHide, null, OnAutoHideClick);
            contextMenu.VisibleChanged += toolbar_entry_exit; //in fact: the context menu hides (not shows)
            toolbar.ContextMenuStrip = contextMenu;
        }

        /// <summary>
        /// Reads the setting from the parent when it is a PlrSurface and otherwise keeps the
        /// current value. It expects the strip to already have a parent, so it runs only after Show
        /// added it.
        /// </summary>
        public void SetAutoHide()
        {
            // copy inner autohide bool to GUI
            PlrSurface surf = toolbar.Parent as PlrSurface;
            if (surf != null)
                bAutoHide = surf.AutoHideToolbar;
            ((ToolStripMenuItem) contextMenu.Items[0]).Checked = bAutoHide;

            // apply GUI autohide setting
            if (bAutoHide)
            {
                toolbar.Parent.Controls.SetChildIndex(toolbar, 0);  //send toolbar to background
                // AutoSize is off in auto-hide mode so TimerTick can set Height freely. Turning it
                // back on restores the strip's natural height.
                toolbar.AutoSize = false; // so no resizing while size is in animation
                toolbar.Height = HiddenToolBarHeight;
            }
            else
            {
                toolbar.Parent.Controls.SetChildIndex(toolbar, toolbar.Parent.Controls.Count - 1); // toolbar always in foreground
                toolbar.AutoSize = true; // anyway to change margin within a ToolStrip
            }
        }

        /// <summary>
        /// Moves the height one step toward targetHeight and snaps to the target once passed.
        /// Example, growing from 2 to 25: 7, 12, 17, 22, then 27 overshoots and snaps to 25, and
        /// the timer stops. Shrinking from 25 gives 20, 15, 10, 5, 0, then snaps to 2.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            if (targetHeight > toolbar.Height)
            {
                toolbar.Height += AnimationPixelStep;
                if (targetHeight > toolbar.Height)
                    return;
                else
                    toolbar.Height = targetHeight;
            }
            else
            {
                toolbar.Height -= AnimationPixelStep;
                if (targetHeight < toolbar.Height)
                    return;
                else
                    toolbar.Height = targetHeight;
            }

            animationTimer.Stop();
        }

        private void toolbar_MouseLeave(object sender, EventArgs e)
        {
            // While the context menu is open, any animation stops, so the strip stays as it is
            // until the menu closes.
            if (!contextMenu.Visible && bAutoHide)
            {
                targetHeight = HiddenToolBarHeight;
                animationTimer.Start();
            }
            else
                animationTimer.Stop();
        }

        private void toolbar_MouseEnter(object sender, EventArgs e)
        {
            if (!contextMenu.Visible && bAutoHide)
            {
                targetHeight = NormalToolBarHeight;
                animationTimer.Start();
            }
            else
                animationTimer.Stop();
        }

        /// <summary>
        /// Event raised from context menu to toggle the AutoHide behavior.
        /// </summary>
        public void OnAutoHideClick(object sender, EventArgs e)
        {
            // The setting lives on the surface, so nothing changes when the strip has no
            // PlrSurface parent.
            PlrSurface surf = toolbar.Parent as PlrSurface;
            if (surf == null)
                return;
            surf.AutoHideToolbar = !surf.AutoHideToolbar;
            SetAutoHide();
        }

        /// <summary>
        /// Shows the toolbar on the parent control.
        /// </summary>
        /// <param name="parent">Parent to show the toolbar on.</param>
        public void Show(Control parent)
        {
            // add toolbar to the control
            parent.Controls.Add(toolbar);
            SetAutoHide();

            // retrieve service to send messages to designer, and a service to get the selected items
            IDesignerHost host = designer.DesignerHost;
            // Stored for later use by OnDoCommand, Hide and the change handlers, so those need
            // Show to have run first.
            menuCommandService = host.GetService(typeof(IMenuCommandService)) as IMenuCommandService;

            // add event handlers for toolbar button state changes
            AddCommandChangedHandler(PlrMenuCommands.Undo);
            AddCommandChangedHandler(PlrMenuCommands.Redo);
            AddCommandChangedHandler(PlrMenuCommands.Delete);
            AddCommandChangedHandler(PlrMenuCommands.Copy);
            AddCommandChangedHandler(PlrMenuCommands.PasteIgnoreMouse);

            // check the state of the paste button
            menuCommandService.FindCommand(PlrMenuCommands.PasteIgnoreMouse).Enabled = PlrDesigner.CanPaste();

            // synchronize the toolbutton that controls the background images
            MenuCommand mc = menuCommandService.FindCommand(PlrMenuCommands.ToggleDynamicRegions);
            mc.CommandChanged += OnToggleDynamicRegionsChanged;
            // Called once by hand so the button matches the command before any change happens.
            OnToggleDynamicRegionsChanged(mc, EventArgs.Empty);

            // watch for selection changes
            ISelectionService ss = host.GetService(typeof(ISelectionService)) as ISelectionService;
            ss.SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// Hides the designer toolbar on the parent control.
        /// </summary>
        public void Hide()
        {
            // Reverses Show step by step. It needs the parent and service that Show set up.
            toolbar.Parent.Controls.Remove(toolbar);

            RemoveCommandChangedHandler(PlrMenuCommands.Undo);
            RemoveCommandChangedHandler(PlrMenuCommands.Redo);
            RemoveCommandChangedHandler(PlrMenuCommands.Delete);
            RemoveCommandChangedHandler(PlrMenuCommands.Copy);
            RemoveCommandChangedHandler(PlrMenuCommands.PasteIgnoreMouse);

            MenuCommand mc = menuCommandService.FindCommand(PlrMenuCommands.ToggleDynamicRegions);
            mc.CommandChanged -= OnToggleDynamicRegionsChanged;

            ISelectionService ss = designer.DesignerHost.GetService(typeof(ISelectionService)) as ISelectionService;
            ss.SelectionChanged -= OnSelectionChanged;
        }

        /// <summary>Add a Button to the ToolBar.</summary>
        private ToolStripButton AddButton(string text, Image image, CommandID cmdId)
        {
            // The command ID's string form becomes the item's Name. Items[key] then finds a button
            // from its command.
            ToolStripButton button = (ToolStripButton)toolbar.Items.Add(text, image, OnDoCommand);
            button.Tag = cmdId;
            button.Name = cmdId.ToString();
            return button;
        }

        /// <summary>
        /// Add handler to listen to command changed events.
        /// </summary>
        private void AddCommandChangedHandler(CommandID cmdId)
        {
            // Buttons not on the strip and commands not registered are skipped.
            ToolStripButton tsb = toolbar.Items[cmdId.ToString()] as ToolStripButton;
            if (tsb == null)
                return;

            MenuCommand mc = menuCommandService.FindCommand(cmdId);
            if (mc == null)
                return;

            // The button's initial state is pushed onto the command here, for example Undo
            // disabled. After that the command drives the button through OnCommandChanged.
            mc.Enabled = tsb.Enabled;
            mc.Checked = tsb.Checked;
            mc.CommandChanged += OnCommandChanged;
        }

        /// <summary>
        /// Remove command changed handler.
        /// </summary>
        private void RemoveCommandChangedHandler(CommandID cmdId)
        {
            MenuCommand mc = menuCommandService.FindCommand(cmdId);
            if (mc == null)
                return;
            mc.CommandChanged -= OnCommandChanged;
        }

        /// <summary>
        /// Event raised when a toolbar button is clicked.
        /// </summary>
        private void OnDoCommand(object sender, EventArgs e)
        {
            // Items without a CommandID tag do nothing.
            CommandID cmdId = (sender as ToolStripItem)?.Tag as CommandID;
            if (cmdId != null)
                menuCommandService.GlobalInvoke(cmdId);
        }

        /// <summary>
        /// Event raised when a menu command has changed to synchronize the toolbar button states.
        /// </summary>
        private void OnCommandChanged(object sender, EventArgs e)
        {
            MenuCommand mc = sender as MenuCommand;
            if (mc == null)
                return;

            ToolStripButton tsb = toolbar.Items[mc.CommandID.ToString()] as ToolStripButton;
            if (tsb == null)
                return;

            tsb.Enabled = mc.Enabled;
            tsb.Checked = mc.Checked;
        }

        /// <summary>
        /// Event raised when the ToggleDynamicRegions command changes to update the
        /// toolbar button.
        /// </summary>
        private void OnToggleDynamicRegionsChanged(object sender, EventArgs e)
        {
            MenuCommand mc = sender as MenuCommand;
            if (mc == null)
                return;

            toggleDynamicRegions.Checked = mc.Checked;
            toggleDynamicRegions.Text = (mc.Checked) ? qualelia.Client.View.Plr.Properties.Resources.Toolbar_HideDynamicRegions :
                                                        qualelia.Client.View.Plr.Properties.Resources.Toolbar_ShowDynamicRegions;
        }

        /// <summary>
        /// Changes the state of the delete toolbar button when the selection of the designer changes.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            int selectCount = 0;

            ISelectionService ss = designer.DesignerHost.GetService(typeof(ISelectionService)) as ISelectionService;
            // Counts selected views other than the root PlrView. Selecting only the root gives a
            // count of 0 and disables Delete and Copy. Paste is checked again on every selection
            // change.
            foreach (Control control in ss.GetSelectedComponents())
            {
                IView view = PlrSurface.GetViewFromControl(control);
                if (view != null && !(view is PlrView))
                    selectCount++;
            }
            menuCommandService.FindCommand(PlrMenuCommands.Delete).Enabled = (selectCount > 0);
            menuCommandService.FindCommand(PlrMenuCommands.Copy).Enabled = (selectCount > 0);
            menuCommandService.FindCommand(PlrMenuCommands.PasteIgnoreMouse).Enabled = PlrDesigner.CanPaste();

        }

        #region IDisposable Members

        /// <summary>
        /// Frees the strip and its context menu. Hide should already have removed the event links.
        /// </summary>
        public void Dispose()
        {
            toolbar.Dispose();
            contextMenu.Dispose();
        }

        #endregion
    }
}
