/*
 * Exposes a camera signal as a channel of data type 4, reading the video server and camera from
 * the wrapped signal.
 */
using qualelia.Client.Data;
using qualelia.IoConfiguration;

namespace cytaRio.Client.View;

internal class CameraChannel : SignalChannel, ICameraChannel, IChannel
{
	public override int DataType => 4;

	public string VideoServer => (_signal as CCameraSignal).VideoServer;

	public string Camera => (_signal as CCameraSignal).Camera;

	public CameraChannel(CCameraSignal sig)
		: base(sig)
	{
	}
}
