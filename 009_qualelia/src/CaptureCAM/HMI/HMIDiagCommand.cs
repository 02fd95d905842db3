/*
 * Diagnose request sent to the HMI service. The command type travels as an int, and the extra
 * argument travels as bytes produced by ObjectSerializer from an object.
 */
using qualelia.CaptureCAM.Utility;
using System.Runtime.Serialization;
using qualelia.Capture;

namespace qualelia.CaptureCAM.HMI
{
	[DataContract]
	public class HMIDiagCommand
	{
		[DataMember]
		public int commandType;
		[DataMember]
		public byte[] extra;

		public HMICommandType CommandType
		{
			get { return (HMICommandType)commandType; }
			set { commandType = (int)value; }
		}
		public object Extra
		{
			// Each read deserializes the bytes again, so it returns a new object rather than the
			// one assigned.
			get {return ObjectSerializer.ByteArrayToObject(extra);}
			set {extra = ObjectSerializer.ObjectToByteArray(value);}
		}
	}
}
