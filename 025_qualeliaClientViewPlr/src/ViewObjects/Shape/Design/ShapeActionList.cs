/*
 * Smart-tag action list for shape controls. It adds a ShapeType item to the base items, and reads
 * and writes that value on the ShapeControl, edited through ShapeTypeEditor.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using qualelia.Client.View.Plr.Designer;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Design
{
    internal class ShapeActionList : GenericViewObjectDesignerActionList
    {
        private readonly ShapeControl control;
        private DesignerActionItemCollection actionItems;

        public ShapeActionList(IComponent component) : base(component)
        {
            control = component as ShapeControl;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // The items are built once and cached, so later calls return the same collection and
            // the ShapeType item is added only once.
            if (actionItems != null)
            {
                return actionItems;
            }

            actionItems = base.GetSortedActionItems();
            actionItems.Add(new DesignerActionPropertyItem("ShapeType", Resources.ShapeType));
            return actionItems;
        }

        [Browsable(true), Editor(typeof(ShapeTypeEditor), typeof(UITypeEditor))]
        public ShapeType ShapeType
        {
            get => control.ShapeType;
            set => control.ShapeType = value;
        }
    }
}
