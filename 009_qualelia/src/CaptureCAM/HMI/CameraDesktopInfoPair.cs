/*
 * Couples a camera entry with the desktop that reports it and exposes their fields together. It
 * also decides whether a given camera name, host and port refer to this pair.
 */
using System;
using System.Net;
using qualelia.CaptureCAM.HMI;
using qualelia.Logging;

namespace qualelia.CaptureCAM.HMI
{
	public class CameraDesktopInfoPair
	{
		private HMICameraInfo camera;
		private DesktopInfo desktop;

		public CameraDesktopInfoPair(HMICameraInfo camera, DesktopInfo desktop)
		{
			this.camera = camera;
			this.desktop = desktop;
		}

		public HMICameraInfo Camera
		{
			get { return camera; }
		}
		public DesktopInfo Desktop
		{
			get { return desktop; }
		}
		public string CameraName
		{
			get { return camera.CameraName; }
		}
		public string SourceHost
		{
			get { return desktop.SourceHost; }
		}
		public string SourceIP
		{
			get { return desktop.SourceIP; }
		}
		public int DataPort
		{
			get { return camera.DataPort; }
		}
		public System.Version Version
		{
			get { return desktop.Version; }
		}
		public string Status
		{
			get { return camera.Status; }
		}

		public bool MatchesCam(string name, string host, int port)
		{
			// The name is compared case-insensitively. The host may match either the desktop's
			// host name or its IP, and the port must then equal the desktop's WCF port. For
			// example, "cam1" with host "HMI01" and port 8000 matches camera "Cam1" on a desktop
			// named "hmi01" with WCFPort 8000.
			if (Camera == null || Desktop == null || string.IsNullOrEmpty(name))
				return false;
			else if (string.Compare(name, CameraName, StringComparison.OrdinalIgnoreCase) != 0)
				return false;
			else if (string.Compare(Desktop.SourceHost, host, StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(Desktop.SourceIP, host, StringComparison.OrdinalIgnoreCase) == 0)
				return Desktop.WCFPort == port;
			else
			{
				bool bEqual = false;
				try
				{
					// Only "localhost" gets a second try: it is replaced by this machine's name
					// and compared with the desktop host name. Any other unmatched host returns
					// false, and so does a failing lookup.
					if (string.Compare(host, "localhost", StringComparison.OrdinalIgnoreCase) == 0)
					{
						host = System.Net.Dns.GetHostName();
						bEqual = true;
					}
				}
				catch (System.Exception x)
				{
					qualeliaLogger.Log(x);
				}
				return bEqual && string.Compare(Desktop.SourceHost, host, StringComparison.OrdinalIgnoreCase) == 0 && Desktop.WCFPort == port;
			}
		}
	}
}
