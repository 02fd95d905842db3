/*
 * Keeps one running DynamicInstance for each enabled Dynamic in DynamicSettings. Start builds the
 * instances, Stop and Dispose tear them down, and AdvanceTime passes time to each live instance.
 * It also answers layout questions for a contained view: which dynamics reference it, which frame
 * placeholders belong to it, and the rectangle it can cover across all frames.
 * ShiftDynamicFramePlaceholders moves the Left and Top placeholders by a delta and then raises
 * DynamicsChanged. Fill DynamicSettings before Start, because instances are built from it only at
 * that moment.
 */
using System;
using System.Collections.Generic;

using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.Dynamics.Evaluate;
using qualelia.Client.View.Plr.PropertyModel;
using System.Drawing;
using qualelia.Client.View.Plr.Dynamics.Utility;
using System.Linq;

namespace qualelia.Client.View.Plr.Dynamics
{
    public class DynamicManager : IDisposable
    {
        public delegate void DynamicsChangedEvent(List<Dynamic> dynamics);
        public event DynamicsChangedEvent DynamicsChanged;

        /// <summary>
        /// Owned by the manager and exposed through the property below. Changes made after Start do
        /// not affect running instances until the next Start.
        /// </summary>
        private readonly DynamicSettings dynamicSettings = new DynamicSettings();
        private readonly PlrView plrView;
        /// <summary>
        /// Holds only the dynamics that were enabled at the last Start. If the settings list the
        /// same enabled Dynamic twice, Dictionary.Add throws on the duplicate key.
        /// </summary>
        private readonly Dictionary<Data.Dynamic, DynamicInstance> dynamicInstances 
            = new Dictionary<Data.Dynamic, DynamicInstance>();

        public DynamicManager(PlrView plrView)
        {
            this.plrView = plrView;
        }

        public DynamicSettings DynamicSettings
        {
            get { return dynamicSettings; }
        }

        public void Dispose()
        {
            foreach (KeyValuePair<Data.Dynamic, DynamicInstance> keyValuePair in dynamicInstances)
            {
                keyValuePair.Value.Dispose();
            }

            dynamicInstances.Clear();
        }

        public void Start()
        {
            // Clears the previous run first, restoring defaults, so calling Start twice does not
            // leave orphaned instances behind.
            ResetDynamicInstances(true);

            foreach (Data.Dynamic dynamic in dynamicSettings.Dynamics)
            {
                // Disabled dynamics get no instance, so AdvanceTime skips them and a reset never
                // reapplies their default states.
                if (dynamic.Enabled)
                {
                    dynamicInstances.Add(dynamic, DynamicInstanceFactory.CreateDynamicInstance(plrView, dynamic));
                }
            }
        }

        public void Stop()
        {
            // The parameterless Stop always restores each running dynamic's default view states
            // before disposing its instance.
            ResetDynamicInstances(true);
        }

        /// <summary>
        /// Stop(false) disposes the instances but leaves the views in whatever state the dynamics
        /// last applied.
        /// </summary>
        public void Stop(bool bResetToDefault)
        {
            ResetDynamicInstances(bResetToDefault);
        }

        private void ResetDynamicInstances(bool bResetToDefault)
        {
            // Default states are applied while the dictionary is still filled, so only dynamics
            // that were actually started are restored. This must happen before the instances are
            // disposed and the dictionary is cleared.
            if (bResetToDefault)
            {
                QPanelStateManager qPanelStateManager = new QPanelStateManager(plrView);

                foreach (KeyValuePair<Data.Dynamic, DynamicInstance> keyValuePair in dynamicInstances)
                {
                    qPanelStateManager.ApplyStateForViews(keyValuePair.Key.DefaultStates);
                }
            }

            foreach (KeyValuePair<Data.Dynamic, DynamicInstance> keyValuePair in dynamicInstances)
            {
                keyValuePair.Value.Dispose();
            }

            dynamicInstances.Clear();
        }

        /// <summary>
        /// Before Start, or after Stop, the dictionary is empty and this call does nothing.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            foreach (KeyValuePair<Data.Dynamic, DynamicInstance> keyValuePair in dynamicInstances)
            {
                keyValuePair.Value.AdvanceTime(advanceInfos);
            }
        }
        
        /// <summary>
        /// Searches every dynamic in the settings, including disabled ones. A dynamic matches when
        /// any of its views has the same Guid.
        /// </summary>
        public List<Data.Dynamic> GetDynamcisByViewGuid(ViewGuidReference viewGuidReference)
        {
            return DynamicSettings.Dynamics.Where(dynamic => dynamic.GetViews().Any(
                x => x.Guid == viewGuidReference.Guid)).ToList();
        }

        /// <summary>
        /// Looks up every placeholder instance id in every frame of every dynamic. For example, 2
        /// frames and 3 ids make 6 lookups. Distinct then collapses repeated results into one entry
        /// each.
        /// </summary>
        public List<FramePlaceholder> GetFramePlaceholders(ViewGuidReference viewGuidReference)
        {              
            List<FramePlaceholder> framePlaceholders = new List<FramePlaceholder>();           
            List<PlaceholderInstance> placeholderInstances = GetPlaceholderInstances(viewGuidReference);
            foreach (Data.Dynamic d in DynamicSettings.Dynamics)
            {
                foreach (Data.Frame frame in d.Frames)
                {
                    foreach(PlaceholderInstance placeholderInstance in placeholderInstances)
                    {
                        framePlaceholders.Add(frame.FindFramePlaceholderByGuid(placeholderInstance.Id));
                    }
                }
            }
            return framePlaceholders.Distinct().ToList();
        }

        /// <summary>
        /// Concatenates each dynamic's placeholder instances for the view, in settings order, and
        /// keeps any duplicates.
        /// </summary>
        private List<PlaceholderInstance> GetPlaceholderInstances(ViewGuidReference viewGuidReference)
        {
            List<PlaceholderInstance> placeholderInstances = new List<PlaceholderInstance>();

            foreach (Data.Dynamic dynamic in DynamicSettings.Dynamics)
            {
                List<PlaceholderInstance> toAdd = dynamic.Placeholders.GetPlaceholderInstances(viewGuidReference);
                placeholderInstances.AddRange(toAdd);
            }

            return placeholderInstances;
        }

        /// <summary>
        /// For each frame of each dynamic that references the view, it builds a rectangle from that
        /// view's placeholders. The result is the union of those rectangles.
        /// </summary>
        public Rectangle GetDynamicRegion(ContainedView containedView)
        {
            ViewGuidReference vgr = new ViewGuidReference(containedView.Guid.ToString());
            List<FramePlaceholder> framePlaceholders = GetFramePlaceholders(vgr);

            // A view with no placeholders simply keeps its main control's current bounds.
            if (framePlaceholders.Count == 0)
                return new Rectangle(containedView.View.MainControl.Location, containedView.View.MainControl.Size);

            List<Rectangle> unionList = new List<Rectangle>();

            foreach(Data.Dynamic d in GetDynamcisByViewGuid(vgr))
            {
                foreach(Data.Frame frame in d.Frames)
                {
                    List<int> left = new List<int>();
                    List<int> top = new List<int>();
                    List<int> width = new List<int>();
                    List<int> height = new List<int>();

                    foreach (FramePlaceholder placeholder in frame.FramePlaceholders)
                    {
                        // A frame can hold placeholders for other views, so only those found for
                        // this view are counted.
                        if (framePlaceholders.Contains(placeholder))
                        {
                            // Each property value is cast to int. Placeholders for names other
                            // than these four are ignored.
                            switch(placeholder.Property.Name)
                            {
                                case "Top":
                                    top.Add((int) placeholder.Property.Value);
                                    break;
                                case "Left":
                                    left.Add((int) placeholder.Property.Value);
                                    break;
                                case "Width":
                                    width.Add((int) placeholder.Property.Value);
                                    break;
                                case "Height":
                                    height.Add((int) placeholder.Property.Value);
                                    break;
                            }  
                        }
                    }

                    //if a dynamic has a frame connected to a view, but that frame has no placeholders set for x, y, width or height,
                    //use the settings from the plugin instead.
                    if (top.Count == 0)
                    {
                        top.Add(containedView.View.MainControl.Top);
                    }
                    if (left.Count == 0)
                    {
                        left.Add(containedView.View.MainControl.Left);
                    }
                    if (width.Count == 0)
                    {
                        width.Add(containedView.View.MainControl.Width);
                    }
                    if (height.Count == 0)
                    {
                        height.Add(containedView.View.MainControl.Height);
                    }

                    // Takes the smallest Left and Top and the largest Width and Height within one
                    // frame. For example, Left values 10 and 30 with Width values 50 and 80 give
                    // x=10 and width=80.
                    unionList.Add(new Rectangle(left.Min(), top.Min(), width.Max(), height.Max()));

                }
            }
            return DynamicsUtility.UnionRectangles(unionList);
        }

        /// <summary>
        /// Adds the deltas to the view's Left and Top placeholder values and leaves Width and
        /// Height unchanged.
        /// </summary>
        public void ShiftDynamicFramePlaceholders(ViewGuidReference viewGuidReference, int deltaLeft, int deltaTop)
        {
            foreach(FramePlaceholder placeholder in GetFramePlaceholders(viewGuidReference))
            { 
                // Entries from GetFramePlaceholders can be null, so they are skipped here.
                if(placeholder != null)
                {
                    switch(placeholder.Property.Name)
                    {
                        case "Left":
                            placeholder.Property.Value = ((int)placeholder.Property.Value) + deltaLeft;
                            break;
                        case "Top":
                            placeholder.Property.Value = ((int)placeholder.Property.Value) + deltaTop;
                            break;
                    }
                }
            }

            // Listeners receive the dynamics that reference the view, after the values have
            // already been changed.
            List<Data.Dynamic> dynamics = GetDynamcisByViewGuid(viewGuidReference);
            if(DynamicsChanged != null)
            {
                DynamicsChanged(dynamics);
            }
        }
    }
}
