/*
 * Wraps HD camera channels as graph channels. The static factory picks a time-based or a
 * length-based wrapper from the channel's type and throws NotSupportedException for any other
 * type. Both wrappers inherit requests and scaling from their base channel, report no channel
 * data, and expose the camera name and video server of the underlying channel.
 */
using System;
using qualelia.Client.Data;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
	static class HdCameraChannel
	{
		public static HdChannel Create(IHdChannel chan)
		{
			switch (chan.Type)
			{
				case HdChannelType.TimeCamera: return new HdTimeCameraChannel(chan);
				case HdChannelType.LengthCamera: return new HdLengthCameraChannel(chan);
				default: throw new NotSupportedException();
			}
		}
	}

	class HdTimeCameraChannel : HdTimeChannel, ICameraChannel, IChannel
	{
		IHdCameraChannel hdChannel;

		public HdTimeCameraChannel(IHdChannel chan) : base(chan)
		{
			// chan must also implement IHdCameraChannel. Otherwise the as cast gives null, and
			// Camera and VideoServer throw when read.
			hdChannel = chan as IHdCameraChannel;
		}

		public override IChannelData Data
		{
			get
			{
				return null;
			}
		}

		public override IChannelData CloneData()
		{
			return null;
		}

		public string Camera
		{
			get { return hdChannel.CameraName; }
		}

		public string VideoServer
		{
			get { return hdChannel.CameraServer; }
		}
	}

	class HdLengthCameraChannel : HdLengthChannel, ICameraChannel, IChannel
	{
		IHdCameraChannel hdChannel;

		public HdLengthCameraChannel(IHdChannel chan) : base(chan)
		{
			// The same precondition applies as in the time wrapper: without IHdCameraChannel,
			// hdChannel is null.
			hdChannel = chan as IHdCameraChannel;
		}

		public override IChannelData Data
		{
			get
			{
				return null;
			}
		}

		public override IChannelData CloneData()
		{
			return null;
		}

		public string Camera
		{
			get { return hdChannel.CameraName; }
		}

		public string VideoServer
		{
			get { return hdChannel.CameraServer; }
		}
	}
}
