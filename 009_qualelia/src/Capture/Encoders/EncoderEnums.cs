/*
 * Defines the options used to set up an encoder: Bayer layout, bitrate control, codec, encoder
 * kind, pixel format codes, Nvidia presets and SDK implementation. BitrateControlType, EncoderType
 * and SdkImplementation carry data-contract markings, so a data-contract serializer writes them by
 * member name. The Description texts are passed to the type converter named on those enums.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace qualelia.Capture.Encoders
{
	public enum BayerGrid { Undefined = 0, GB = 1, BG = 2, RG = 3, GR = 4 };

	[DataContract]
	[TypeConverter(typeof(EnumLocalizedDescriptionConverter))]
	public enum BitrateControlType
	{
		[EnumMember] [Description("Invalid")]          Invalid = 0,
		[EnumMember] [Description("Bitrate_Constant")] CBR     = 1,
		[EnumMember] [Description("Bitrate_Variable")] VBR     = 2
	}

	public enum Codec { H264 = 0, HEVC = 1 };

	[DataContract]
	[TypeConverter(typeof(EnumLocalizedDescriptionConverter))]
	public enum EncoderType
	{
		[EnumMember] [Description("Invalid")]        Invalid   = 0,
		[EnumMember] [Description("EncType_Intel")]  Intel_SDK = 1,
		[EnumMember] [Description("EncType_Dummy")]  Dummy     = 2,
		[EnumMember] [Description("EncType_Nvidia")] Nvidia    = 3
	}

	/// <summary>
	/// Each code is kept as a fixed number. Invalid is 0, which is also the value of an unset
	/// field.
	/// </summary>
	public enum FourCC
	{
		Invalid = 0,
		YUY2    = 844715353,
		NV12    = 842094158,
		I444    = 875836489,
		RGBA    = 1094862674
	}

	[TypeConverter(typeof(EnumLocalizedDescriptionConverter))]
	public enum NvPreset
	{
		[Description("NvPreset_Default")]      Default      = 0,
		[Description("NvPreset_HQ")]           HQ           = 1,
		[Description("NvPreset_HP")]           HP           = 2,
		[Description("NvPreset_LowLatencyHQ")] LowLatencyHQ = 3,
		[Description("NvPreset_LowLatencyHP")] LowLatencyHP = 4,
		[Description("NvPreset_Lossless")]     Lossless     = 5
	}

	[DataContract]
	public enum SdkImplementation
	{
		/// <summary>
		/// Auto is 0, so an unset SdkImplementation means Auto.
		/// </summary>
		[EnumMember] Auto     = 0,
		[EnumMember] Software = 1,
		[EnumMember] Hardware = 2
	}
}
