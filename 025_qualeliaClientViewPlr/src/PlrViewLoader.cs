/*
 * Restores a PLR view from the XML that PlrViewSaver writes, and from older layouts, while timing
 * each view object's load for debug output. LoadFromXml stops design and loads the surface and
 * designer. It then loads the dynamics, one view object per ViewObject element through LoadView,
 * and finally the placeholder instances. Version 2 files read dynamics and placeholders in the
 * current form. Any other version goes through the backward loader, and the placeholders found
 * inside the old dynamics become the view's placeholder instances. A view object whose type is
 * unknown, or whose settings fail to load, is kept as an ErrorView holding its type and raw
 * settings XML.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using qualelia.Client.View.Plr.Dynamics;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.View.Utility;
using qualelia.Client.View.Plr.QPanelSettings;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr
{
    /// <summary>
    /// Records load timings: one total for the whole PLR view and a running average per view object
    /// type, keyed in a sorted dictionary so the debug output is ordered by type name.
    /// </summary>
    internal class LoadStatistics
    {
        private readonly IDictionary<string, QualeliaMath.Averager> viewLoadTimeAveragers = new SortedDictionary<string, QualeliaMath.Averager>();
        private DateTime beginLoadTime;
        private DateTime beginLoadViewTime;
        private string currentLoadingViewType;
        private TimeSpan totalLoadTime;

        public void BeginLoadPlr()
        {
            beginLoadTime = DateTime.UtcNow;
        }

        public void EndLoadPlr()
        {
            totalLoadTime = DateTime.UtcNow - beginLoadTime;
        }

        public void BeginLoadView(string viewType)
        {
            beginLoadViewTime = DateTime.UtcNow;
            currentLoadingViewType = viewType;
        }

        /// <summary>
        /// Must follow BeginLoadView. The elapsed time is credited to the type recorded there, and
        /// that type's averager is created on its first sample.
        /// </summary>
        public void EndLoadView()
        {
            QualeliaMath.Averager averager;
            if (!viewLoadTimeAveragers.TryGetValue(currentLoadingViewType, out averager))
            {
                averager = new QualeliaMath.Averager();
                viewLoadTimeAveragers.Add(currentLoadingViewType, averager);
            }

            averager.Add((DateTime.UtcNow - beginLoadViewTime).Milliseconds);
        }

        /// <summary>
        /// Writes one "type=averagems" line per view type to the debug output.
        /// </summary>
        public void PrintStatisticsToDebug()
        {
            foreach (var viewLoadTimeAveragerKeyValuePair in viewLoadTimeAveragers)
            {
                System.Diagnostics.Debug.WriteLine($"{viewLoadTimeAveragerKeyValuePair.Key}={viewLoadTimeAveragerKeyValuePair.Value.GetAverage()}ms");
            }
        }
    }

    /// <summary>
    /// Loads one PlrView. Each loader has its own statistics, so the timings cover only loads made
    /// through that instance.
    /// </summary>
    internal class PlrViewLoader
    {
        private readonly PlrView plrView;
        private readonly LoadStatistics loadStatistics = new LoadStatistics();

        public PlrViewLoader(PlrView plrView)
        {
            this.plrView = plrView;
        }

        /// <summary>
        /// Needs a PlrView child with Name and Version attributes and a ViewObjects child; if one
        /// is missing or the version is not numeric, the load throws. Design is stopped before
        /// anything is replaced.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            loadStatistics.BeginLoadPlr();

            plrView.Surface.InitialDesignMode = false;
            plrView.Designer.StopDesign();

            XmlElement plrNode = xmlIn["PlrView"];
            plrView.ViewName = plrNode.Attributes["Name"].Value;
            // Only the value 2 selects the current format; for example, "1" takes the backward
            // branches for both dynamics and placeholders.
            int version = int.Parse(plrNode.Attributes["Version"].Value);
            plrView.Surface.LoadFromXml(plrNode);
            plrView.Designer.LoadFromXml(plrNode);

            // dynamics have to be deserialized first, to create placeholder in mapping before viewObjects are deserialized
            List<PlaceholderInstance> oldPlaceholderInstances = new List<PlaceholderInstance>();
            XmlElement dynamicsNode = plrNode["Dynamics"];
            if (dynamicsNode != null)
            {
                if (version == 2)
                {
                    plrView.DynamicManager.DynamicSettings.LoadFromXml(dynamicsNode);
                }
                else
                {
                    // In the backward layout the placeholders sit inside each dynamic. They are
                    // gathered here and applied after the view objects are loaded.
                    plrView.DynamicManager.DynamicSettings.LoadFromXmlBackward(dynamicsNode);
                    foreach (Dynamics.Data.Dynamic dynamic in plrView.DynamicManager.DynamicSettings.Dynamics)
                    {
                        oldPlaceholderInstances.AddRange(dynamic.Placeholders.Elements);
                    }
                }
            }

            var viewObjectsNode = plrNode["ViewObjects"];
            foreach (XmlNode viewNode in viewObjectsNode.SelectNodes("ViewObject"))
            {
                LoadView(viewNode);
            }

            // The existing placeholder instances are dropped before the loaded ones are added, so
            // a reload does not keep the previous set.
            plrView.PlaceholderInstances.Clear();
            if (version == 2)
            {
                var placeholdersNode = plrNode["Placeholders"];
                if (placeholdersNode != null)
                {
                    foreach (XmlNode placeholderInstanceNode in placeholdersNode.GetElementsByTagName("PlaceholderInstance"))
                    {
                        var placeholderInstance = new PlaceholderInstance();
                        placeholderInstance.LoadFromXml(placeholderInstanceNode);
                        plrView.PlaceholderInstances.Add(placeholderInstance);
                    }
                }
            }
            else
            {
                plrView.PlaceholderInstances.AddRange(oldPlaceholderInstances);
            }

            loadStatistics.EndLoadPlr();
            loadStatistics.PrintStatisticsToDebug();
        }

        /// <summary>
        /// Builds one view object from a ViewObject element and adds it to the PLR view with its
        /// dynamic region, move channels, invert flags, and visible and enable conditions.
        /// </summary>
        private void LoadView(XmlNode viewNode)
        {
            string guid = null;

            string type = viewNode.Attributes["Type"].Value;
            loadStatistics.BeginLoadView(type);
            IView view = ViewObjectManager.CreateViewObject(type, plrView.ViewHost3, plrView);
            // Defaults are no dynamic movement, no inversion and fresh conditions. The region ends
            // up equal to the control's bounds unless a DynamicPosition element overrides it.
            Rectangle region = Rectangle.Empty;
            MoveChannel moveChannelX = new MoveChannel();
            MoveChannel moveChannelY = new MoveChannel();
            bool bInvertX = false;
            bool bInvertY = false;
            SignalOrUserCondition visibleCondition = new SignalOrUserCondition();
            SignalOrUserCondition enableCondition = new SignalOrUserCondition();

            // An unknown type still yields a control, so the element's content is kept. Its name
            // and guid are not read, which leaves guid null.
            if (view == null)
            {
                view = new ErrorView(string.Format(Resources.UnknownViewObjectType, type), string.Empty, type, viewNode["ViewObjectSettings"].InnerXml);
            }
            else
            {
                string name = XmlHelper.LoadElementString(viewNode, "Name", null);
                view.ViewName = name ?? view.ViewName;
                guid = XmlHelper.LoadElementString(viewNode, "Guid", null);
            }

            // standard
            view.MainControl.Location = XmlHelper.LoadElementPoint(viewNode, "Location", view.MainControl.Location);
            view.MainControl.Size = XmlHelper.LoadElementSize(viewNode, "Size", view.MainControl.Size);
            // Example: Location 10,20 and Size 100,50 with no DynamicPosition give the region (10,
            // 20, 100, 50).
            region.Location = view.MainControl.Location;
            region.Size = view.MainControl.Size;

            // dynamic position
            XmlNode dynamicPositionNode = viewNode["DynamicPosition"];
            // When this element is present, a missing RegionSize or RegionLocation falls back to
            // empty values, not to the control bounds.
            if (dynamicPositionNode != null)
            {
                region.Size = XmlHelper.LoadElementSize(dynamicPositionNode, "RegionSize", Size.Empty);
                region.Location = XmlHelper.LoadElementPoint(dynamicPositionNode, "RegionLocation", Point.Empty);
                moveChannelX.LoadFromXml(dynamicPositionNode["X"]);
                moveChannelY.LoadFromXml(dynamicPositionNode["Y"]);
                bInvertX = XmlHelper.LoadElementBool(dynamicPositionNode, "InvertX", false);
                bInvertY = XmlHelper.LoadElementBool(dynamicPositionNode, "InvertY", false);
            }

            // dynamic visibility
            visibleCondition.LoadFromXml(viewNode["DynamicVisible"]);
            enableCondition.LoadFromXml(viewNode["DynamicEnable"]);

            // A command button setting Visible=false becomes an always-false visible condition.
            // Visible=true, or a missing element, leaves the loaded condition alone.
            if (view is ViewObjects.CommandButton.CommandButtonViewObject /* for compatibility with version 2.0 */)
            {
                var viewObjectSettingsNode = viewNode["ViewObjectSettings"];
                if (viewObjectSettingsNode != null)
                {
                    viewObjectSettingsNode = viewObjectSettingsNode["CommandButtonViewObject"];
                    if (viewObjectSettingsNode != null)
                    {
                        if (!XmlHelper.LoadElementBool(viewObjectSettingsNode, "Visible", true))
                        {
                            visibleCondition.Condition = PropertyCondition.False;
                        }
                    }
                }
            }

            // view object settings
            if (!(view is ErrorView))
            {
                // If loading the settings fails, the view is replaced by an ErrorView at the same
                // location and size. The guid is cleared, and any exception from disposing the
                // failed view is ignored.
                try
                {
                    view.LoadFromXml(viewNode["ViewObjectSettings"]);
                }
                catch (Exception e)
                {
                    var errorView = new ErrorView(e.Message, e.ToString(), type, viewNode["ViewObjectSettings"].InnerXml);
                    errorView.MainControl.Location = view.MainControl.Location;
                    errorView.MainControl.Size = view.MainControl.Size;

                    guid = null;
                    try
                    {
                        view.Dispose();
                    }
                    catch
                    {
                    }
                    view = errorView;
                }
            }

            // When the guid is null, as it is for every ErrorView, or is not a valid Guid, the
            // constructor throws and the catch adds the view without a guid. The region, channels,
            // invert flags and conditions read above are then not applied.
            try
            {
                var plrViewInstance = plrView.AddView(view, new Guid(guid));
                plrViewInstance.DynamicRegion = region;
                plrViewInstance.InvertX = bInvertX;
                plrViewInstance.InvertY = bInvertY;
                plrViewInstance.ChannelX = moveChannelX;
                plrViewInstance.ChannelY = moveChannelY;
                plrViewInstance.VisibleCondition = visibleCondition;
                plrViewInstance.EnableCondition = enableCondition;
            }
            catch
            {
                plrView.AddView(view);
            }

            // Reached whether the guid path or the fallback was taken, so it pairs with
            // BeginLoadView above.
            loadStatistics.EndLoadView();
        }

        /// <summary>
        /// Appends the text of each ChannelId element found under each Dynamic element below
        /// plrNode's Dynamics child. It neither clears nor deduplicates the caller's list, and adds
        /// nothing when there is no Dynamics child.
        /// </summary>
        public static void GetChannelsForDynamics(XmlNode plrNode, List<string> channels)
        {
            XmlNode dynamicsNode = plrNode["Dynamics"];
            if (dynamicsNode == null)
            {
                return;
            }

            // Both queries search all descendants, so a ChannelId inside nested Dynamic elements
            // is added once for each enclosing Dynamic.
            foreach (XmlNode dynamicNode in dynamicsNode.SelectNodes("descendant::Dynamic"))
            {
                foreach (XmlNode channelNode in dynamicNode.SelectNodes("descendant::ChannelId"))
                {
                    channels.Add(channelNode.InnerText);
                }
            }
        }
    }
}
