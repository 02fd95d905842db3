/*
 * Wraps whatever is dropped on a graph manager and decides whether that drop is allowed.
 * ExtractDragObjectFromClipboard checks data formats in a fixed order: an existing
 * GraphManDragObject, then a ChannelDragObject, then an Inspectra drag, then an id the view host
 * reads from the data. From these it builds a ChannelRef for one id or a SignalIdDragList for
 * several. IsDragObjectSupported tests the same formats against the target manager's
 * AllowChangeSignals, PlrMode and ProviderId, and hands the per-type rules to IsHdDragSupported or
 * IsChannelAllowed. CurrentGraphManager and ContainsVector inspect the wrapped payload to find its
 * source manager and whether it carries vector data.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Logging;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.View.Utility;
using qualelia.View.GraphMan.Common;
using qualelia.View.GraphMan.Traverse;
using qualelia.View.GraphMan.Recorder;

namespace qualelia.View.GraphMan
{
    public class GraphManDragObject
    {
        /// <summary>
        /// Holds the payload: a ChannelRef, SignalIdDragList, YAxis or Graph, which the queries
        /// below test for. Any other IDragDropObject gives a null CurrentGraphManager.
        /// </summary>
        public IDragDropObject DragObject;
        /// <summary>
        /// Set only by the public constructor; the private constructor leaves it null.
        /// </summary>
        private IViewHost host;

        public GraphManDragObject(IDragDropObject obj, IViewHost host)
        {
            DragObject = obj;
            this.host = host;
        }

        /// <summary>
        /// Exactly one id yields a single ChannelRef. Zero or several ids fill a SignalIdDragList,
        /// so an empty drag gives an empty list rather than a null payload.
        /// </summary>
        private GraphManDragObject(ChannelDragObject channelDrag, IViewHost3 host, int provId)
        {
            if (channelDrag.Ids.Length == 1)
                DragObject = ChannelRef.CreateChannelRef(channelDrag.Ids[0], host, provId);
            else
            {
                SignalIdDragList list = new SignalIdDragList(host, provId);
                list.AddRange(channelDrag.Ids);
                DragObject = list;
            }
        }

        #region Static
        // channel types that can always be dragged to a y axis
        private const int YAxisChannelTypes = 0x80C;

        /// <summary>
        /// Returns null when no format matches or the host finds no id. Order matters: a
        /// GraphManDragObject is returned as stored, before any channel format is looked at.
        /// </summary>
        public static GraphManDragObject ExtractDragObjectFromClipboard(IDataObject dataObject, IViewHost3 viewHost, int provId)
        {
            GraphManDragObject data = null;
            //New Object
            if (dataObject.GetDataPresent(typeof(GraphManDragObject).FullName))
            {
                data = (GraphManDragObject)dataObject.GetData(typeof(GraphManDragObject).FullName);
            }
            //qualelia channel picked from an AppPanel
            else if (dataObject.GetDataPresent(typeof(ChannelDragObject).FullName))
            {
                data = new GraphManDragObject((ChannelDragObject)dataObject.GetData(typeof(ChannelDragObject).FullName), viewHost, provId);
            }
            //Inspectra channel picked from an Inspectra AppPanel
            else if (dataObject.GetDataPresent(typeof(InspectraChannelDragObject).FullName))
            {
                InspectraChannelDragObject inspList = (InspectraChannelDragObject)dataObject.GetData(typeof(InspectraChannelDragObject).FullName);
                List<string> channels = new List<string>();
                // The cast to the base ChannelDragObject exposes the Inspectra ids, and each is
                // mapped through GetDataId. Ids with no mapped data id are dropped, so the
                // resulting list can be empty.
                foreach (string insId in ((ChannelDragObject)inspList).Ids)
                {
                    string chan = inspList.GetDataId(insId);
                    if (!string.IsNullOrEmpty(chan)) channels.Add(chan);
                }
                data = new GraphManDragObject(new ChannelDragObject(channels.ToArray()), viewHost, provId);
            }
            //try if it is any other channel id from some external application
            else
            {
                string id = viewHost.GetChannelIdFromClipboard(dataObject);
                if (!String.IsNullOrEmpty(id))
                    data = new GraphManDragObject(ChannelRef.CreateChannelRef(id, viewHost, provId), viewHost);
            }
            return data;
        }

        /// <summary>
        /// With no x axis, any non-zero HD type is accepted. Types that share a bit with the
        /// YAxisChannelTypes mask always pass. Otherwise a time axis admits only time channels and
        /// a length axis defers to AllowChannelId.
        /// </summary>
        private static bool IsHdDragSupported(GraphManager manager, String id)
        {
            HdChannelType type = HdId.GetType(id);

            if (manager.XAxis == null)
                return type != 0;

            if (((int)type & YAxisChannelTypes) != 0)
                return true;

            // time
            if (manager.XAxis is TimeAxis)
                return HdChannelTypeEnum.IsTime(type);

            // length
            HdLengthAxis lengthAxis = manager.XAxis as HdLengthAxis;
            // An x axis that is neither a TimeAxis nor an HdLengthAxis makes this return false for
            // every remaining type.
            return null != lengthAxis &&  // disallow all if axis not set
                   lengthAxis.AllowChannelId(id);  // complicated check for onedimensional result channels
        }

        /// <summary>
        /// nodeCount becomes the number of ids, e.g. 3 for a drag of three channels, and stays 0
        /// when no ChannelDragObject is present or the cast fails. The image is null unless it is a
        /// DragImage.
        /// </summary>
        public static qualelia.View.Utility.DragImage GetDragImage(IDataObject dataObject, out int nodeCount)
        {
            nodeCount = 0;

            //New Object
            if (dataObject.GetDataPresent(typeof(ChannelDragObject).FullName))
            {
                ChannelDragObject chanDrag = dataObject.GetData(typeof(ChannelDragObject).FullName) as ChannelDragObject;
                if (chanDrag == null) return null;
                nodeCount = chanDrag.Ids.Length;
                return chanDrag.DragImage as qualelia.View.Utility.DragImage;
            }
            return null;

        }

        public static bool IsDragObjectSupported(IDataObject dataObject, GraphManager manager)
        {
            if (manager == null || manager.AllowChangeSignals == false)
                return false;

            //New Object
            if (dataObject.GetDataPresent(typeof(ChannelDragObject).FullName))
            {
                ChannelDragObject data = dataObject.GetData(typeof(ChannelDragObject).FullName) as ChannelDragObject;
                // Only the first id decides; the remaining ids of a multi-channel drag are never
                // checked.
                if (data == null || data.Ids.Length == 0 || string.IsNullOrEmpty(data.Ids[0])) return false;

                IChannelIdParser list = GraphManViewPlugin.GetChannelIdParser(manager.ViewHost);
                if (list == null)
                    return false;

                String channelid = data.Ids[0];
                ChannelType type = list.GetChannelType(channelid);
                // An id the parser cannot classify is still accepted as a vector if either
                // traverse vector channel ref accepts its format.
                if (type == ChannelType.Unknown)
                {
                    if (TraverseVectorChannelRefBase.IsCompatibleId(channelid))
                        type = ChannelType.Vector;
                    else if (HdTraverseVectorChannelRefBase.IsCompatibleId(channelid))
                        type = ChannelType.Vector;
                    else
                        return false;
                }
                // Analog-X and vector channels are accepted only when the manager is in PLR mode.
                if (!manager.PlrMode && (type == ChannelType.AnalogX || type == ChannelType.Vector))
                {
                    return false;
                }

                // don't allow recorder channels
                if (type == ChannelType.PlrChannel)
                    return false;

                // A provider id of -2 routes to the axis-aware HD rules; every other provider uses
                // the fixed type table in IsChannelAllowed.
                if (manager.ProviderId == -2)
                    return IsHdDragSupported(manager, channelid);
                return IsChannelAllowed(HdId.GetType(channelid), manager.ProviderId);
            }
            //New Object
            else if (manager.ProviderId == qualelia.HD.Client.HdId.LocalProviderId ||
                     manager.ProviderId == qualelia.HD.Client.HdId.GlobalProviderId
                    )
            {
                if (dataObject.GetDataPresent(typeof(InspectraChannelDragObject).FullName))
                {
                    InspectraChannelDragObject data = dataObject.GetData(typeof(InspectraChannelDragObject).FullName) as InspectraChannelDragObject;
                    if (data == null) return false;
                    return data.ContainsDataIds;
                }
            }
            else if (manager?.ViewHost == null)
            {
                return false;
            }
            else if (dataObject.GetDataPresent(typeof(GraphManDragObject).FullName)) // other graphmanager
            {
                GraphManDragObject chanDrag = dataObject.GetData(typeof(GraphManDragObject).FullName) as GraphManDragObject;
                // A drag from another lanrilio is accepted only from the same view host, and only
                // with the same provider unless this graph takes all providers.
                GraphManager dragManager = chanDrag?.CurrentGraphManager;
                if (dragManager == null)
                    return false;
                if (dragManager != null && dragManager.ViewHost != manager.ViewHost)
                    return false;
                if (dragManager.ProviderId != manager.ProviderId && manager.ProviderId != qualelia.HD.Client.HdId.AllProviders) // no mixed type graphs
                    return false;
                return true;
            }
            else // another channel id from some external application
            {
                // Applies the same checks as the ChannelDragObject branch, except that an Unknown
                // type is rejected outright and PLR channels are not singled out.
                string channelid = manager.ViewHost.GetChannelIdFromClipboard(dataObject);
                if (!String.IsNullOrEmpty(channelid))
                {
                    IChannelIdParser list = GraphManViewPlugin.GetChannelIdParser(manager.ViewHost);
                    if (list == null)
                        return false;

                    ChannelType type = list.GetChannelType(channelid);
                    if (type == ChannelType.Unknown)
                        return false;
                    if (!manager.PlrMode && (type == ChannelType.AnalogX || type == ChannelType.Vector))
                        return false;

                    if (manager.ProviderId == -2)
                        return IsHdDragSupported(manager, channelid);
                    return IsChannelAllowed(HdId.GetType(channelid), manager.ProviderId);
                }
            }
            return false;
        }

        /// <summary>
        /// Maps the graph's provider to the HD channel types it admits, e.g. a global-provider
        /// graph takes Analog or Binary. A provider not listed here admits nothing.
        /// </summary>
        static bool IsChannelAllowed(HdChannelType type, int graphProvider)
        {
            switch (graphProvider)
            {
                case HdId.AllProviders: return type == HdChannelType.Result || type == HdChannelType.Analog || type == HdChannelType.Binary
                        || type == HdChannelType.Geometry;
                case HdId.LocalProviderId: return type == HdChannelType.Result;
                case HdId.GlobalProviderId: return type == HdChannelType.Analog || type == HdChannelType.Binary;
                case HdId.DataModelId:
                    return type == HdChannelType.Result;
            }
            return false;
        }
        #endregion

        #region Queries
        /// <summary>
        /// Finds the source manager through the channel's y axis (null if the channel has no axis),
        /// through the axis itself, or through the graph.
        /// </summary>
        public GraphManager CurrentGraphManager
        {
            get
            {
                ChannelRef cRef = DragObject as ChannelRef;
                if (cRef != null) return cRef.yAxis?.Manager;
                YAxis yAx = DragObject as YAxis;
                if (yAx != null) return yAx.Manager;
                Graph g = DragObject as Graph;
                if (g != null) return g.manager;
                return null;
            }
        }

        /// <summary>
        /// true, if this drag contains a vector channel
        /// </summary>
        public bool ContainsVector
        {
            // For a channel ref, only a VectorChannelRef counts. An axis counts when its graph is
            // a Graph2D. Otherwise the payload itself must be a Graph2D.
            get
            {
                if (DragObject is ChannelRef)
                    return DragObject is VectorChannelRef;
                {
                    YAxis yAx = DragObject as YAxis;
                    if (yAx != null) return yAx.Graph is Graph2D;
                }
                return DragObject is Graph2D;
            }
        }
        #endregion
    }
}
