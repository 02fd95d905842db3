using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace qualelia.View.Utility
{
    public static partial class DragDropHelper
    {
        // The drag objects of the channel trees; GetData finds an object only under its own type.
        static readonly Type[] dragTypes = { typeof(ChannelDragObject), typeof(PQUChannelDragObject), typeof(WagoChannelDragObject) };

        /// <summary>
        /// The channel ids of a drag or clipboard object: those of a channel drag object, else the one
        /// the host reads from the object. With <paramref name="types"/> given, only ids whose
        /// channel type (from the host's IChannelIdParser) is one of them are kept.
        /// </summary>
        public static string[] GetIds(IDataObject data, IViewHost host, params ChannelType[] types)
        {
            var ids = new List<string>();
            if (data == null) return ids.ToArray();
            foreach (Type t in dragTypes)
            {
                if (data.GetData(t) is ChannelDragObject drag && drag.Ids != null)
                {
                    ids.AddRange(drag.Ids);
                    break;
                }
            }
            if (ids.Count == 0 && host != null)
            {
                string id = host.GetChannelIdFromClipboard(data);
                if (!string.IsNullOrEmpty(id)) ids.Add(id);
            }
            ids.RemoveAll(string.IsNullOrEmpty);
            if (types != null && types.Length > 0 && ids.Count > 0)
            {
                // Without a parser the types cannot be told, so nothing passes the filter.
                var parser = (host as IViewHost3)?.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
                ids.RemoveAll(id => parser == null || Array.IndexOf(types, parser.GetChannelType(id)) < 0);
            }
            return ids.ToArray();
        }

        /// <summary>True when the object carries at least one channel id of the given types.</summary>
        public static bool IsDragObjectSupported(IDataObject data, IViewHost host, params ChannelType[] types)
        {
            return GetIds(data, host, types).Length > 0;
        }
    }
}
