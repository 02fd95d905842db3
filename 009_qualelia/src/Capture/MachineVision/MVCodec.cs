/*
 * Codec choice for MachineVision. H264 is implicitly 0 and HEVC is implicitly 1.
 */
namespace qualelia.Capture.MachineVision
{
	/**
	 * <summary>Used codec</summary>
	 */
	public enum MVCodec
	{
		H264,
		HEVC
	}
}
