using System;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// A text channel: its samples are strings, read through the ITextChannelInfo of the channel.
	/// While paused a copy of the text data is shown, as ChannelRef does for numeric data.
	/// </summary>
	[Serializable]
	public class TextChannelRef : ChannelRef
	{
		protected ITextChannelData clonedTextData;

		internal TextChannelRef(string id, IChannelInfo2 info, IViewHost3 viewHost)
			: base(id, info, viewHost)
		{
		}

		public override bool IsText
		{
			get { return true; }
		}

		public override bool Digital
		{
			get { return false; }
		}

		public override ITextChannelData GetTextData()
		{
			if (clonedTextData != null)
				return clonedTextData;
			ITextChannelInfo info = channelInfo as ITextChannelInfo;
			return info != null ? info.GetTextData() : null;
		}

		public override void SetRealTime(bool bRealtime)
		{
			base.SetRealTime(bRealtime);
			if (bRealtime)
				clonedTextData = null;
			else if (clonedTextData == null)
			{
				ITextChannelInfo3 info = channelInfo as ITextChannelInfo3;
				if (info != null)
					clonedTextData = info.CloneTextData();
			}
		}

		/// <summary>The text valid at the timestamp instead of a formatted number.</summary>
		public override string GetText(long timestamp, double scalePos, bool bInterpolate)
		{
			ITextChannelData data = GetTextData();
			if (data == null)
				return string.Empty;
			return data.GetValue(timestamp) ?? string.Empty;
		}
	}

	/// <summary>
	/// A vector channel: one sub channel per element (IVectorChannelInfo2.SubChannels). Shown in a
	/// 2D graph, element i is read with GetData(i). While paused the element data are copies.
	/// </summary>
	[Serializable]
	public class VectorChannelRef : ChannelRef
	{
		protected IChannelData[] clonedSubChannels;

		internal VectorChannelRef(string id, IChannelInfo2 info, IViewHost3 viewHost)
			: base(id, info, viewHost)
		{
		}

		public override bool IsVector
		{
			get { return true; }
		}

		public override bool Digital
		{
			get { return false; }
		}

		protected IChannelInfo2[] SubChannels
		{
			get
			{
				IVectorChannelInfo2 info = channelInfo as IVectorChannelInfo2;
				return info != null ? info.SubChannels : null;
			}
		}

		/// <summary>Number of elements of the vector.</summary>
		public virtual int GetDimension()
		{
			IChannelInfo2[] subs = SubChannels;
			return subs != null ? subs.Length : 0;
		}

		/// <summary>Data of element index, or null when there is no such element.</summary>
		public virtual IChannelData GetData(int index)
		{
			if (clonedSubChannels != null && index >= 0 && index < clonedSubChannels.Length)
				return clonedSubChannels[index];
			IChannelInfo2[] subs = SubChannels;
			if (subs == null || index < 0 || index >= subs.Length || subs[index] == null)
				return null;
			return subs[index].Data;
		}

		public override void SetRealTime(bool bRealtime)
		{
			base.SetRealTime(bRealtime);
			if (bRealtime)
			{
				clonedSubChannels = null;
				return;
			}
			if (clonedSubChannels != null)
				return;
			IChannelInfo2[] subs = SubChannels;
			if (subs == null)
				return;
			clonedSubChannels = new IChannelData[subs.Length];
			for (int i = 0; i < subs.Length; i++)
				clonedSubChannels[i] = subs[i] != null ? subs[i].CloneData() : null;
		}
	}
}
