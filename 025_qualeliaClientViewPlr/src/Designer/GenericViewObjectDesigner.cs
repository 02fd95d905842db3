/*
 * Chooses a designer for each component on the design surface and supplies the generic designer
 * most view controls get. That designer blocks drops onto the control and all its children,
 * restores their drop settings on dispose, and locks resizing when any selected view forbids it.
 * It also redirects focus to the surface and offers a smart-tag list of name, location, size and,
 * where the view has properties, a show-properties action. The file also defines the command IDs,
 * a menu command that passes its own event arguments to the handler, and the argument classes that
 * carry a command ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace qualelia.Client.View.Plr.Designer
{
    internal class PlrDesignSurface : DesignSurface
    {
        /// <summary>
        /// The root component keeps the designer the base surface picks, which is the one set by a
        /// Designer attribute. Any other component that implements IHasCustomDesigner builds its
        /// own designer; everything else gets GenericViewObjectDesigner.
        /// </summary>
        protected override IDesigner CreateDesigner(IComponent component, bool rootDesigner)
        {
            if (rootDesigner)
                return base.CreateDesigner(component, true);
            else {
                IHasCustomDesigner hcd = component as IHasCustomDesigner;
                if (hcd != null)
                    return hcd.CreateDesigner();
                else
                    return new GenericViewObjectDesigner();
            }
        }
    }

    internal class GenericViewObjectDesigner : ControlDesigner
    {
        /// <summary>
        /// Built on the first read of ActionLists and then reused.
        /// </summary>
        private DesignerActionListCollection actionLists;

        /// <summary>
        /// The control's own AllowDrop value before Initialize cleared it; Dispose puts it back.
        /// </summary>
        private bool bSavedAllowDrop;
        /// <summary>
        /// AllowDrop values of every descendant that existed at Initialize. It stays null if the
        /// control then had no children.
        /// </summary>
        private Dictionary<Control, bool> savedAllowDrops;

        #region construction and destruction.

        public GenericViewObjectDesigner()
            : base()
        {
        }

        // typically an override as such
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // cache with member variable
                if (actionLists != null)
                    return actionLists;
                actionLists = new DesignerActionListCollection();
                actionLists.Add(new GenericViewObjectDesignerActionList(this.Component));
                return actionLists;
            }
        }

        /// <summary>
        /// Does nothing until ActionLists has been read once, because the list is only built there.
        /// </summary>
        public override void DoDefaultAction()
        {
            if (actionLists != null)
                (actionLists[0] as GenericViewObjectDesignerActionList).OnShowProperties();
        }

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            Control ctrl = component as Control;
            // Drops are turned off on the control and, recursively, on every child. A view
            // therefore never takes other controls dropped onto it.
            if (ctrl != null) {
                // don't allow one user control to become to container of other controls
                bSavedAllowDrop = ctrl.AllowDrop;
                ctrl.AllowDrop = false;
                if (ctrl.Controls.Count > 0) {
                    savedAllowDrops = new Dictionary<Control, bool>();
                    SaveAllowDrops(ctrl.Controls);
                }
            }
            EnableDragDrop(false);

            base.Initialize(component); // <<<< called at the end
        }

        protected override void Dispose(bool disposing)
        {
            // Only descendants recorded at Initialize get a value back. TryGetValue skips children
            // added later.
            if (disposing && Control != null) {
                Control.AllowDrop = bSavedAllowDrop;
                if (savedAllowDrops != null)
                    RestoreAllowDrops(Control.Controls);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Walks the tree depth first and records each control once, so Add never meets a duplicate
        /// key.
        /// </summary>
        private void SaveAllowDrops(Control.ControlCollection controlCollection)
        {
            foreach (Control control in controlCollection) {
                savedAllowDrops.Add(control, control.AllowDrop);
                control.AllowDrop = false;

                if (control.Controls.Count > 0)
                    SaveAllowDrops(control.Controls);
            }
        }

        private void RestoreAllowDrops(Control.ControlCollection controlCollection)
        {
            foreach (Control control in controlCollection) {
                bool bSave;
                if (savedAllowDrops.TryGetValue(control, out bSave))
                    control.AllowDrop = bSave;

                // The handler is built by name from this designer's OnControlAdded method and
                // removed from each child in the tree.
                control.ControlAdded -= (ControlEventHandler)Delegate.CreateDelegate(typeof(ControlEventHandler), this, "OnControlAdded");

                if (control.Controls.Count > 0)
                    RestoreAllowDrops(control.Controls);
            }
        }
        #endregion

        #region Disable drag and drop

        protected override void OnDragEnter(DragEventArgs de)
        { /* prevent drag and drop */
        }

        protected override void OnDragLeave(System.EventArgs e)
        { /* prevent drag and drop */
        }
        #endregion

        #region Disable resizing if the control says so
        public override GlyphCollection GetGlyphs(GlyphSelectionType selectionType)
        {
            GlyphCollection gc;
            // While bNoResizing is true, SelectionRules reports Locked. The base then builds the
            // glyphs as for a locked control. The flag is cleared straight away so other reads of
            // SelectionRules are unaffected.
            if (IsResizingForbidden()) {
                bNoResizing = true;
                gc = base.GetGlyphs(selectionType);
                bNoResizing = false;
            }
            else
                gc = base.GetGlyphs(selectionType);
            return gc;
        }

        public override SelectionRules SelectionRules
        {
            get
            {
                if (bNoResizing)
                    return (SelectionRules.Locked);
                else
                    return (base.SelectionRules);
            }
        }

        /// <summary>
        /// Checks the whole selection, not just this designer's control. Example: select three
        /// views where only one forbids resizing; every selected designer gets locked glyphs.
        /// </summary>
        private bool IsResizingForbidden()
        {
            ISelectionService selectionService = (ISelectionService)GetService(typeof(ISelectionService));
            if (selectionService == null)
                return false;
            foreach (var comp in selectionService.GetSelectedComponents()) {
                Control ctrl = comp as Control;
                if (ctrl != null) {
                    IResizingForbidden framework = PlrSurface.GetViewFromControl(ctrl) as IResizingForbidden;
                    if (framework != null && framework.ResizingForbidden)
                        return true;
                }
            }
            return false;
        }

        private const int WM_SETFOCUS = 7;
        private const int WM_KILLFOCUS = 8;
        private bool bNoResizing;

        protected override void WndProc(ref Message m)
        {
            // Both focus messages are kept from the base. On WM_SETFOCUS the focus moves to the
            // first control of the view's surface instead.
            if (m.Msg == WM_SETFOCUS || m.Msg == WM_KILLFOCUS) {
                if (m.Msg == WM_SETFOCUS) {
                    PlrView view = GetService(typeof(PlrView)) as PlrView;
                    if (view != null)
                        view.Surface.Controls[0].Focus();
                }
            }
            else
                base.WndProc(ref m);
        }

        /// <summary>
        /// Shared by all instances and set from outside. While it is true, the cursor is not
        /// updated.
        /// </summary>
        public static bool SyncingSelection;

        protected override void OnSetCursor()
        {
            if (!SyncingSelection)
                base.OnSetCursor();
        }
        #endregion
    }

    internal class GenericViewObjectDesignerActionList : DesignerActionList
    {
        DesignerActionItemCollection actionItems;
        Control control;

        // Constructor that takes the designed component as a parameter.
        public GenericViewObjectDesignerActionList(IComponent comp)
            : base(comp)
        {
            control = comp as Control;
        }
                
        /// <summary>
        /// The list is built once and cached. Whether the show-properties entry appears depends on
        /// the view at the first call. The strings ViewName, Location and Size must match the
        /// public properties below, which the designer binds to by name.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // cache with member variable
            if (actionItems != null)
                return actionItems;


            actionItems = new DesignerActionItemCollection();

            actionItems.Add( new DesignerActionPropertyItem( "ViewName", Properties.Resources.Name ) );
            actionItems.Add( new DesignerActionPropertyItem( "Location", Properties.Resources.Location ) );
            actionItems.Add( new DesignerActionPropertyItem( "Size", Properties.Resources.Size ) );


            // add show properties option
            IView view = PlrSurface.GetViewFromControl( control );
            if( view is IViewWithProperties )
                actionItems.Add( new DesignerActionMethodItem( this, "OnShowProperties", 
                                  Properties.Resources.ActionShowProperties, true) );
            return actionItems;
        }

        /// <summary>
        /// Sends the global ShowProperties command. It does nothing if no menu command service is
        /// available.
        /// </summary>
        public void OnShowProperties()
        {
            IMenuCommandService commandService = (GetService(typeof(IMenuCommandService)) as IMenuCommandService);
            if (commandService != null)
                commandService.GlobalInvoke(PlrMenuCommands.ShowProperties);
        }

        public Size Size
        {
            get
            {
                return control.Size;
            }
            set
            {
                SetProperty("Size", value);
            }
        }

        public Point Location
        {
            get
            {
                return control.Location;
            }
            set
            {
                SetProperty("Location", value);
            }
        }

        public string ViewName
        {
            get
            {
                return PlrSurface.GetViewFromControl( control ).ViewName;
            }
            set
            {
                PlrSurface.GetViewFromControl( control ).ViewName = value;
            }
        }
        
        /// <summary>
        /// Goes through the property descriptor instead of assigning to the control directly, so
        /// the designer is told about the change.
        /// </summary>
        private void SetProperty(string propertyName, object value)
        {
            TypeDescriptor.GetProperties(control)[propertyName].SetValue(control, value);
        }
    }

#region Command helpers
    internal class MenuCommandExtended : MenuCommand
    {
        private EventHandler h;
        public MenuCommandExtended(EventHandler h, CommandID command): base(h,command)
        {
            this.h = h;
        }

        /// <summary>
        /// CommandEventArgs go straight to the stored handler. A cancelled checkout ends the
        /// command silently and any other exception is rethrown. Any other argument falls back to
        /// the plain Invoke.
        /// </summary>
        public override void Invoke(object arg)
        {
            CommandEventArgs e = arg as CommandEventArgs;
            if (e != null) {
                if (h != null)
                    try {
                        h(this, e);
                    }
                    catch (CheckoutException ce) {
                        if (ce == CheckoutException.Canceled)
                            return;
                        throw;
                    }
            } else
                Invoke();
        }
    }
    /// <summary>
    /// A simple class that just contains a <see cref="CommandID"/>
    /// </summary>
    internal class CommandEventArgs : EventArgs
    {
        public CommandID CommandId;
        public CommandEventArgs(CommandID commandId)
        {
            CommandId = commandId;
        }
    }

    /// <summary>
    /// A simple class that contains a <see cref="CommandID"/> and an <see cref="IView"/>.
    /// </summary>
    internal class PropCommandEventArgs : CommandEventArgs
    {
        /// <summary>
        /// Starts as null; the sender fills it in when a command concerns a particular view.
        /// </summary>
        public IView View;

        public PropCommandEventArgs(CommandID commandId) : base(commandId)
        {
            View = null;
        }
    }
#endregion

    /// <summary>
    /// A set of <see cref="CommandID"/> objects used for the qualelia menu commands.
    /// </summary>
    internal class PlrMenuCommands
    {
        /// <summary>
        /// A new GUID on each run, so these command IDs match only within one process.
        /// </summary>
        private static readonly Guid m_guid = Guid.NewGuid();

        // these are for the context menu
        public static CommandID Delete = new CommandID(m_guid, 0x01);
        public static CommandID Undo = new CommandID(m_guid, 0x02);
        public static CommandID Redo = new CommandID(m_guid, 0x03);

        // these commands also exist for the toolbar
        public static CommandID StopDesign = new CommandID(m_guid, 0x04);

        public static CommandID ToggleToolbox = new CommandID(m_guid, 0x05);
        public static CommandID Copy = new CommandID(m_guid, 0x06);
        public static CommandID Paste = new CommandID(m_guid, 0x07);
        public static CommandID ShowProperties = new CommandID(m_guid, 0x08);
        public static CommandID PasteIgnoreMouse = new CommandID(m_guid, 0x09);
        public static CommandID ToggleDynamicRegions = new CommandID(m_guid, 0x0A);

        public static CommandID Dynamics = new CommandID(m_guid, 0x0C);
        public static CommandID ToggleDynamics = new CommandID(m_guid, 0x0D);
        public static CommandID ToggleFrameLine = new CommandID(m_guid, 0x0E);
        public static CommandID Group = new CommandID(m_guid, 0x0F);
        public static CommandID Ungroup = new CommandID(m_guid, 0x10);
        public static CommandID ToggleLibrary = new CommandID(m_guid, 0x11);
        public static CommandID TogglePropertyWindow = new CommandID(m_guid, 0x12);
        public static CommandID BringForward = new CommandID(m_guid, 0x13);
        public static CommandID SendBackward = new CommandID(m_guid, 0x14);
        public static CommandID SelectAll = new CommandID(m_guid, 0x15);
    }
}
