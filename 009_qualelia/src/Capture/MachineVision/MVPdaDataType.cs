/*
 * Lists the data types a PDA signal can carry, with Invalid as the zero default. Data-contract
 * markings serialize each value by member name, and EnumDescriptionConverter receives each
 * Description text.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace qualelia.Capture.MachineVision
{
	[DataContract]
	[TypeConverter(typeof(EnumDescriptionConverter))]
	public enum MVPdaDataType
	{
		[EnumMember][Description("Invalid")]  Invalid  = 0,
		[EnumMember][Description("BOOLEAN")]  BOOLEAN  = 1,
		[EnumMember][Description("BYTE")]     BYTE     = 2,
		[EnumMember][Description("INT")]      INT      = 3,
		[EnumMember][Description("DINT")]     DINT     = 4,
		[EnumMember][Description("FLOAT")]    FLOAT    = 5,
		[EnumMember][Description("STRING")]   STRING   = 6
	}
}
