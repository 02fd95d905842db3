/*
 * Provides a channel reference whose data is given directly through SetData instead of coming from
 * a data provider. Its ids carry a "{static}" prefix. CreateCompatibleId adds the prefix once, and
 * NormalizeId removes it before an id is shown or checked for digital type. SetData replaces the
 * channel information, takes the id and paint style from it and repaints the legend. Real-time
 * switching does nothing here.
 */
using System;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace qualelia.View.GraphMan
{
    [Serializable]
    public class StaticChannelRef : ChannelRef
    {
        internal StaticChannelRef(string id, IChannelInfo2 info, IViewHost3 viewHost)
            : base(id, info, viewHost)
        {
        }

        /// <summary>
        /// The finalizer runs the shared dispose path with disposing set to false.
        /// </summary>
        ~StaticChannelRef()
        {
            Dispose(false);
        }

        public static string CreateCompatibleId(string id)
        {
            if (IsCompatibleId(id))
                return id;
            // For example, "abc" becomes "{static}abc", while "{static}abc" is returned unchanged,
            // so the prefix is never doubled.
            return "{static}" + id;
        }

        public static bool IsCompatibleId(string id)
        {
            // A null id throws NullReferenceException here, since StartsWith is called on it.
            return id.StartsWith("{static}");
        }

        public static string NormalizeId(string id)
        {
            if (id.StartsWith("{static}"))
                return id.Substring("{static}".Length);
            return id;
        }



        public override string Name
        {
            get
            {
                // The prefix is removed before display. For example, id "{static}7" with channel
                // name "Temp" gives "7 Temp", and without a channel name it gives just "7".
                string nId = NormalizeId(id);
                if (channelInfo?.Channel != null && !String.IsNullOrEmpty(channelInfo.Channel.Name))
                    return nId + " " + channelInfo.Channel.Name;
                return nId;
            }
        }

        public override bool Digital
        {
            get
            {
                if (channelInfo?.Channel != null)
                    return channelInfo.Channel.Digital;
                // When no channel information is attached, the digital type is looked up from the
                // id without its prefix.
                return GraphManViewPlugin.IsDigital(NormalizeId(id));
            }
        }

        public override bool IsText
        {
            get
            {
                return channelInfo?.Channel != null && channelInfo.Channel.IsText;
            }
        }


        protected override IDataProvider2 DataProvider
        {
            get
            {
                return null; // static channels do not need a data provider
            }
        }


        public void SetData(IChannelInfo2 info)
        {
            channelInfo = info;
          
            if (info != null)
            {
                // The id is taken from the new information, keeping the "{static}" prefix.
                // When info is null, the id and paint style are kept.
                this.id = CreateCompatibleId(info.Id);
                this.paintStyle = info.Channel.Digital ? ChannelPaintStyle.Digital : ChannelPaintStyle.Analog;
            }

            // The legend is repainted only when the reference is attached to an axis.
            _axis?.Graph.legend.Invalidate(false);
        }

        public override void SetRealTime(bool bRealtime)
        {
            //always static, do nothing
        }

        public override ITextChannelData GetTextData()
        {
            if (channelInfo is ITextChannelInfo ci)
                return ci.GetTextData();
            return null;
        }

        public override ChannelRef Clone()
        {
            // The copy refers to the same channel information and host objects, and it carries
            // over the paint style, color index and pen width.
            return new StaticChannelRef(this.id, this.channelInfo, this.host) {paintStyle = this.paintStyle, colorIndex = this.colorIndex, penWidth = this.penWidth};
        }
    }
}
