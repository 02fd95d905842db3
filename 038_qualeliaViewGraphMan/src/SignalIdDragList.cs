/*
 * Collects dragged channel ids and places them where they are dropped. AddRange sorts the ids into
 * vector and other channels using the host's channel id parser, and OnDrop then creates channel
 * references through the host's data provider. Vector channels are always dropped one at a time;
 * other channels are either dropped one at a time or grouped into new graphs and y axes, depending
 * on the drop target, the DropChannelsMode preference and the Shift or Ctrl key.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Client.Data;
using qualelia.HD.Client;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
    using Range = qualelia.Client.Data.TimeRange;
    class SignalIdDragList : IDragDropObject
    {
        /// <summary>
        /// Ids split by AddRange; OnDrop handles vectorChannelIds first, then channelIds.
        /// </summary>
        private List<string> channelIds, vectorChannelIds;
        private IViewHost3 viewHost;
        int providerId;

        public SignalIdDragList(IViewHost3 viewHost, int providerId)
        {
            this.viewHost = viewHost;
            this.providerId = providerId;
            channelIds = new List<string>();
            vectorChannelIds = new List<string>();
        }

        public void AddRange(string[] ids)
        {
            // Without a parser every id is treated as an ordinary channel.
            var cip = GraphManViewPlugin.GetChannelIdParser(viewHost);
            if (cip == null)
            {
                channelIds.AddRange(ids);
                return;
            }
            foreach (var id in ids)
            {
                if (cip.GetChannelType(id) == ChannelType.Vector)
                    vectorChannelIds.Add(id);
                else
                    channelIds.Add(id);
            }
        }

        public void OnDrop(object dropOver, int position, Point dropPoint)
        {
            var dp = (viewHost.GetService(typeof(IDataProvider2)) as IDataProvider2);
            // Without an IDataProvider2 service the drop does nothing at all.
            if (dp == null)
                return;
            if (vectorChannelIds.Count > 0)
            {
                //advanced types
                if (this.providerId == -2)
                {
                    foreach (var id in vectorChannelIds)
                        ChannelRef.CreateChannelRef(id, this.viewHost, -2)
                            .OnDrop(dropOver, position, dropPoint);
                }
                else
                {
                    IChannelInfo2[] refs;
                    // refs comes back in the same order as the ids, so refs[i] belongs to
                    // vectorChannelIds[i].
                    dp.AddReferencesEx(vectorChannelIds.ToArray(), out refs);

                    for (int i = 0; i < vectorChannelIds.Count; i++)
                        DropChannel(vectorChannelIds[i], refs[i], dropOver, position, dropPoint);
                }
            }
            IChannelInfo2[] cri = null;
            // For provider -2 no references are added; cri holds nulls of the right length, and
            // the channel references are created without info.
            if (this.providerId == -2)
                cri = new IChannelInfo2[channelIds.Count];
            else dp.AddReferencesEx(channelIds.ToArray(), out cri);
            // One channel is always dropped directly, whatever the mode; with no channels nothing
            // happens.
            if (channelIds.Count == 1)
            {
                DropChannel(channelIds[0], cri[0], dropOver, position, dropPoint);
            }
            else if (channelIds.Count > 1)
            {
                DropChannelsMode dcm = Preferences.Advanced.DropChannelsMode;
                // SingleYAxis mode sets both flags, and singleGraph is tested first; in Default
                // mode, Shift wins over Ctrl when both are held.
                bool singleGraph =
                    (dcm == DropChannelsMode.SingleYAxis) ||
                    ((dcm == DropChannelsMode.Default) && ((Control.ModifierKeys & Keys.Shift) == Keys.Shift));
                bool multipleGraphs =
                    (dcm == DropChannelsMode.SingleYAxis) || (dcm == DropChannelsMode.YAxisForEach) ||
                    ((dcm == DropChannelsMode.Default) && ((Control.ModifierKeys & Keys.Control) == Keys.Control));

                var analog = new List<ChannelRef>(channelIds.Count);
                var digital = new List<ChannelRef>(channelIds.Count);
                var gm = dropOver as GraphManager;
                if (gm != null)
                {
                    //drop on a lanrilio
                    if (!singleGraph && !multipleGraphs)
                    {
                        //multiple normal graphs
                        for (int i = 0; i < this.channelIds.Count; i++)
                            DropChannel(channelIds[i], cri[i], dropOver, position, dropPoint);
                    }
                    else
                    {
                        for (int i = 0; i < this.channelIds.Count; i++)
                        {
                            var cr = ChannelRef.CreateChannelRef(channelIds[i], this.viewHost, cri[i],
                                this.providerId);
                            if (cr.Digital)
                                digital.Add(cr);
                            else analog.Add(cr);
                        }
                        // PointToClient treats dropPoint as screen coordinates; the resulting
                        // client point picks the index at which the new graph is inserted.
                        dropPoint = gm.PointToClient(dropPoint);
                        position = gm.GetGraphIndexFromPoint(dropPoint.X, dropPoint.Y);
                        var gt = GraphType.YT;
                        // The first analog channel, else the first digital one, decides the graph
                        // type: an HD length channel gives a YL graph, anything else YT.
                        var prChannel = analog.Count > 0 ? analog[0] : digital.Count > 0 ? digital[0] : null;
                        if (prChannel is HdChannelRef && HdChannelTypeEnum.IsLength(HdId.GetType(prChannel.Id)))
                            gt = GraphType.YL;
                        var gr = gm.CreateGraph(gt, position);
                        if (singleGraph)
                        {
                            //create a single y axis for all the channels
                            YAxis ya = new YAxis(gr, new ScaleDouble(-10000, 10000));
                            if (analog.Count > 0)
                                ya.AddChannels(analog, -1);
                            if (digital.Count > 0)
                                ya.AddChannels(digital, -1);
                        }
                        else if (multipleGraphs)
                        {
                            // Digital channels share one axis scaled 0 to 1, and each analog
                            // channel gets its own axis.
                            if (digital.Count > 0)
                                new YAxis(gr, new ScaleDouble(0, 1)).AddChannels(digital, -1);
                            Range range = gr.xAxis.Range;
                            foreach (var ch in analog)
                                new YAxis(gr, new ScaleDouble(-10000, 10000)).AddChannel(ch, -1);
                        }
                    }
                }
                else
                {
                    var gr = dropOver as Graph;
                    if (gr != null)
                    {
                        //dropping to a graph
                        for (int i = 0; i < this.channelIds.Count; i++)
                        {
                            var cr = ChannelRef.CreateChannelRef(channelIds[i], this.viewHost, cri[i],
                                this.providerId);
                            if (cr.Digital)
                                digital.Add(cr);
                            else analog.Add(cr);
                        }
                        // On an existing graph, digital channels join its first y axis; analog
                        // ones get either one new shared axis or one new axis each.
                        YAxis ya = gr.yAxises[0];
                        if (ya != null && digital.Count > 0)
                            ya.AddChannels(digital, -1);
                        if (analog.Count > 0)
                        {
                            if (singleGraph)
                            {
                                new YAxis(gr, new ScaleDouble(-10000, 10000)).AddChannels(analog, -1);
                            }
                            else
                            {
                                Range range = gr.xAxis.Range;
                                foreach (var ch in analog)
                                    new YAxis(gr, new ScaleDouble(-10000, 10000)).AddChannel(ch, -1);
                            }
                        }
                    }
                    else if (dropOver is YAxis || dropOver is ChannelRef)
                    {
                        for (int i = 0; i < this.channelIds.Count; i++)
                            DropChannel(this.channelIds[i], cri[i], dropOver, position <= 0 ? position : position++,
                                dropPoint);
                    }
                }

                // The last channel added, analog before digital, becomes the selected channel of
                // its manager.
                ChannelRef pcr = null;
                if (analog.Count > 0)
                    pcr = analog[analog.Count - 1];
                else if (digital.Count > 0)
                    pcr = digital[digital.Count - 1];
                if (pcr != null && pcr.yAxis != null && pcr.yAxis.Manager != null)
                    pcr.yAxis.Manager.SetSelectedChannel(pcr, pcr);
            }
        }

        private void DropChannel(string id, IChannelInfo2 info, object dropOver, int position, Point dropPoint)
        {
            // Creates the reference for one id with its provider info and lets the reference
            // handle the drop itself.
            ChannelRef.CreateChannelRef(id, this.viewHost, info, this.providerId)
                .OnDrop(dropOver, position, dropPoint);
        }
    }
}
