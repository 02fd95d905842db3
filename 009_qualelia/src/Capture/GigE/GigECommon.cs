/*
 * Small enumerations for GigE validation state, FLIR AX5 linear settings and GigE SDK choice.
 */
namespace qualelia.Capture.GigE
{
	public enum GigEValidationStatus { Unknown = 0, Valid = 1, Invalid = 2 };

	public enum FlirAx5LinearMode { Off = 0, On = 1 };

	public enum FlirAx5LinearResolution { Low = 0, High = 1 };

	public enum GigESDK { MIL, CVB, eBUS, None = -1, EndOfEnum = 3 };
}
