/*
 * Turns a set of views into one Group view and splits a Group back into separate views. Each view
 * keeps its Guid so its dynamic frame placeholders can follow it. Every view is copied by
 * serializing and deserializing it, moved between panel and group coordinates, and the PlrView's
 * DynamicManager shifts that Guid's placeholders by the same amount. Grouping places the group on
 * the union of the views' dynamic regions. Ungrouping adds the group's current location back and
 * gives each copy a unique name within the PlrView. Dynamic command settings travel with each view
 * through PlrViewInstance.
 */
using System.Collections.Generic;
using System.Drawing;
using qualelia.Client.View.Plr.Designer.Serialization;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.Utility;
using qualelia.Client.View.Plr.ViewObjects.Group;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.Designer
{
    internal class Grouper
    {
        public IView Group(IViewHost3 host, List<ContainedView> containedViews)
        {
            //Sort views by zorder
            containedViews.Sort((a, b) => a.View.MainControl.Parent.Controls.GetChildIndex(a.View.MainControl) - b.View.MainControl.Parent.Controls.GetChildIndex(b.View.MainControl));
            
            ControlSerializer serializer = new ControlSerializer();
            ControlDeserializer deserializer = new ControlDeserializer(host);
            Group group = new Group(host);
            
            int minLeft = int.MaxValue;
            int minTop = int.MaxValue;
            int maxRight = int.MinValue;
            int maxBottom = int.MinValue;

            // The host must supply a PlrView service; both the dynamic regions and the placeholder
            // shifts go through its DynamicManager.
            PlrView plrView = host.GetService(typeof(PlrView)) as PlrView;

            List<Rectangle> dynamicRegions = new List<Rectangle>();
            foreach (var containedView in containedViews)
            {
                var view = containedView.View;
                minLeft = System.Math.Min(minLeft, view.MainControl.Left);
                minTop = System.Math.Min(minTop, view.MainControl.Top);
                maxRight = System.Math.Max(maxRight, view.MainControl.Right);
                maxBottom = System.Math.Max(maxBottom, view.MainControl.Bottom);

                var dynamicRegion = plrView.DynamicManager.GetDynamicRegion(containedView);
                dynamicRegions.Add(dynamicRegion);
            }

            // The group covers the union of the dynamic regions, not the controls' own bounds.
            var entireRegion = DynamicsUtility.UnionRectangles(dynamicRegions);

            foreach (var containedView in containedViews)
            {
                var view = containedView.View;
                var guid = containedView.Guid;
                SerializedControl serializedControl = serializer.Serialize(host, view);
                // The group receives a fresh copy; the original view is not moved or reused.
                IView moveView = deserializer.Deserialize(serializedControl);

                // Example: a union at (100, 50) and a view at (130, 70) give a shift of (-100,
                // -50), putting the copy at (30, 20) inside the group.
                var leftShift = -entireRegion.Left;
                var topShift = -entireRegion.Top;

                moveView.MainControl.Left += leftShift;
                moveView.MainControl.Top += topShift;

                ShiftDynamics(plrView, guid, leftShift, topShift);

                //get dynamic command settings
                string dynamicSettings = null;
                if (containedView is PlrViewInstance pvi)
                    dynamicSettings = pvi.GetDynamicSettings();

                group.AddView(moveView, guid, dynamicSettings);
            }
            // Placing the group at the union origin puts a view offset of (30, 20) back at (130,
            // 70) on the panel.
            group.MainControl.Size = entireRegion.Size;
            group.MainControl.Location = entireRegion.Location;
            return group;
        }

        public IView Group(IViewHost3 host, List<IView> views)
        {
            // Each plain view gets a fresh Guid; its dynamic settings come from its parent
            // container when that is a PlrView, and otherwise stay null.
            var views2 = new List<ContainedView>();
            foreach (var view in views)
            {
                string dynCommandSettings = null;
                if (host.GetService<IViewCommander>().GetParentContainer(view) is PlrView plrView)
                {
                    dynCommandSettings = plrView.GetDynamicSettings(view);
                }
                views2.Add(new PlrViewInstance(host, view, System.Guid.NewGuid(),dynCommandSettings));
            }
            return Group(host, views2);
        }

        public List<ContainedView> Ungroup(PlrView plrView, Group group)
        {
            List<ContainedView> list = new List<ContainedView>();
            ControlSerializer serializer = new ControlSerializer();
            ControlDeserializer deserializer = new ControlDeserializer(plrView.ViewHost3);
            // The cast expects the designer host's name-creation service to be this project's
            // NameCreationService.
            NameCreationService nameCreationService = (NameCreationService)plrView.Designer.DesignerHost.GetService(typeof(System.ComponentModel.Design.Serialization.INameCreationService));
            foreach (var item in group.ContainedViews) //Ungroup in z-order
            {
                var view = item.View;
                var guid = item.Guid;

                SerializedControl serializedControl = serializer.Serialize(plrView.ViewHost3, view);
                IView ubn = deserializer.Deserialize(serializedControl);

                // Uses the group's current location, which equals the union origin from Group
                // unless the group has been moved since. Example: a group at (100, 50) and an
                // inner view at (30, 20) give (130, 70).
                int left = group.MainControl.Left;
                int top = group.MainControl.Top;
                ubn.MainControl.Left += left;
                ubn.MainControl.Top += top;
                // Makes each copy's name unique within the PlrView, since a name used inside the
                // group could already be taken there.
                ubn.ViewName = nameCreationService.CreateUniqueName(plrView, ubn.ViewName);
                ShiftDynamics(plrView, guid, left, top);

                //get dynamic command settings
                string dynamicSettings = null;
                if (item is PlrViewInstance pvi)
                    dynamicSettings = pvi.GetDynamicSettings();

                // The Guid is kept, so the placeholders shifted just above still belong to this
                // view.
                PlrViewInstance contained = new PlrViewInstance(plrView.ViewHost3, ubn, guid, dynamicSettings);

                list.Add(contained);
            }
            return list;
        }

        private void ShiftDynamics(PlrView plrView, System.Guid guid, int deltaLeft, int deltaTop)
        {
            // Placeholders are located by the Guid's default string form.
            var viewGuidRef = new ViewGuidReference(guid.ToString());

            plrView.DynamicManager.ShiftDynamicFramePlaceholders(viewGuidRef, deltaLeft, deltaTop);
        }
    }
}
