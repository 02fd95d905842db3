/*
 * Designer for shape controls that exposes a single ShapeActionList. The list is created on the
 * first read of ActionLists and reused on every later read.
 */
using System.ComponentModel.Design;
using qualelia.Client.View.Plr.Designer;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.Design
{
    internal class ShapeDesigner : GenericViewObjectDesigner
    {
        private DesignerActionListCollection actionLists;

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (actionLists == null)
                {
                    actionLists = new DesignerActionListCollection
                                    {
                                        new ShapeActionList(Component)
                                    };
                }

                return actionLists;
            }
        }
    }
}
