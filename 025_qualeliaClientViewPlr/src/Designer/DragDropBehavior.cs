/*
 * Hooks drop events of the form designer's behavior service, so that a drag completes only when
 * every dragged control sits directly on the design root control. The dragged components are read
 * by reflection from the designer's drag data object. Drops carrying any other data, or a control
 * from elsewhere, are discarded. After the base drop moves the controls, panel boundaries are
 * refreshed, each moved control's glyph adorners are rechecked and the selection is resynced.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace qualelia.Client.View.Plr.Designer
{
    internal class DragDropBehavior : Behavior
    {
        private readonly BehaviorService behaviorService;
        private readonly IMenuCommandService menuCommandService;
        private readonly PlrDesigner plrDesigner;
        private readonly UserControl designControl;

        /// <summary>
        /// Passing true lets events this behavior does not override go on to the parent behavior.
        /// </summary>
        public DragDropBehavior(BehaviorService behaviorService, PlrDesigner plrDesigner, IMenuCommandService menuCommandService) : base(true, behaviorService)
        {
            this.behaviorService = behaviorService;
            this.menuCommandService = menuCommandService;
            this.plrDesigner = plrDesigner;
            designControl = plrDesigner.DesignerHost.RootComponent as UserControl;
        }

        public override void OnDragDrop(Glyph glyph, DragEventArgs e)
        {
            bool isOffCanvas = false;

            ArrayList dragComponents = new ArrayList();
            try
            {
                // The data object is recognised by its type name and read by reflection rather
                // than through a public type.
                Type dataType = e.Data.GetType();
                if (dataType.Name == "BehaviorDataObject")
                {
                    dragComponents = dataType.GetProperty("DragComponents").GetValue(e.Data, null) as ArrayList;
                }
                else
                    return;

                foreach (var dragComponent in dragComponents)
                {
                    // Handles are compared, so a control whose parent is a nested container counts
                    // as off canvas.
                    if (((Control) dragComponent).Parent.Handle != designControl.Handle)
                    {
                        isOffCanvas = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

                
            // Returning without the base call leaves the controls where they were.
            if (isOffCanvas)
                return;

            base.OnDragDrop(glyph, e);
            
            //PlrViewInstances disappear on moving for some reasons, reset them
            plrDesigner.UpdatePanelBoundariesAndCorner(false);
            foreach (var dragComponent in dragComponents)
            {
                // Runs once per dragged control, after the boundaries are reset.
                plrDesigner.GetMovableGlyphSet((Control)dragComponent).CheckAdornersValidity();
            }

            // Runs last so the selection reflects the moved controls and their rechecked adorners.
            behaviorService.SyncSelection();
        }
    }
}
