using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace qualelia.Client.View.Plr.Designer
{
    /// <summary>
    /// The control that is the root of the behavior designer form.
    /// Its root designer handles drag and drop differently than the normal UserControl.
    /// </summary>
    [Designer(typeof(PlrDocumentDesigner), typeof(IRootDesigner))]
    public class UserControlWithDragDropHandling : UserControl
    {
        /// <summary>
        /// Set by the owning designer; while null, mouse activation is not forwarded.
        /// </summary>
        public PlrDesigner PlrDesigner;

        public UserControlWithDragDropHandling()
        {
            // make double buffered to avoid repaint issues when moving embedded controls
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }
    
        protected override void WndProc(ref Message m)
        {
            // for some reason OnMouseDown is not called in this designer
            // I use the WndProc here to notify the PlrDesigner about it, so PlrDesigner will call message.HandleMouseDown
            if (PlrDesigner != null && m.Msg == 0x0021) {//WM_MOUSEACTIVATE
                // WM_MOUSEACTIVATE stands in for the missing mouse-down, so this runs before the
                // base handler sees the message.
                PlrDesigner.HandleMouseDown();
            }
            base.WndProc(ref m);
        }

        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }
    }

    internal class PlrDocumentDesigner : DocumentDesigner
    {
        protected override void OnDragDrop(DragEventArgs de)
        {
            string draggedObjectType = de.Data?.GetType().Name;

            // Drops are accepted only while a mouse drag tool is active or when the data object's
            // runtime type name is exactly "BehaviorDataObject"; renaming that type silently
            // blocks drops.
            bool isOk = (MouseDragTool != null || draggedObjectType == "BehaviorDataObject");
            if (isOk)
                base.OnDragDrop(de);
        }
    }
}
