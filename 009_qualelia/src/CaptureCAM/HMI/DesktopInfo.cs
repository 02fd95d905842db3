/*
 * Data contract describing one remote desktop as returned by the HMI service. It holds the
 * desktop's cameras and monitors, host name, IP, WCF port, version, supported capture modes,
 * virtual screen bounds and bit depth. The private fields carry the DataMember markings, so
 * serialization goes through them, and the properties are plain accessors.
 */
using qualelia.CaptureCAM.Utility;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace qualelia.CaptureCAM.HMI
{
	[DataContract]
	public class DesktopInfo
	{
		[DataMember] private List<HMICameraInfo> cameras;
		[DataMember] private List<MonitorInfo> monitors;
		[DataMember] private string hostname;
		[DataMember] private int wcfPort;
		[DataMember] private string ipaddress;
		[DataMember] private System.Version version;
		/// <summary>
		/// Capture modes travel as an int. SupportedModes casts them to and from HMICaptureMode, so
		/// the wire form is the enum's numeric value.
		/// </summary>
		[DataMember] int serializedSupportedModes;
		[DataMember] private Rectangle virtualScreen;
		[DataMember] private int bitDepth;

		public List<HMICameraInfo> Cameras
		{
			get { return cameras; }
			set { cameras = value;}
		}
		public List<MonitorInfo> Monitors
		{
			get { return monitors; }
			set { monitors = value;}
		}
		public string SourceHost
		{
			get { return hostname; }
			set { hostname = value;}
		}
		public int WCFPort
		{
			get { return wcfPort; }
			set { wcfPort = value; }
		}
		public string SourceIP
		{
			get { return ipaddress; }
			set { ipaddress = value; }
		}
		public System.Version Version
		{
			get { return version; }
			set { version = value; }
		}
		public HMICaptureMode SupportedModes
		{
			get { return (HMICaptureMode)serializedSupportedModes; }
			set { serializedSupportedModes = (int) value; }
		}
		public Rectangle VirtualScreen
		{
			get { return virtualScreen; }
			set { virtualScreen = value; }
		}
		public int BitDepth
		{
			get { return bitDepth; }
			set { bitDepth = value; }
		}
	}
}
