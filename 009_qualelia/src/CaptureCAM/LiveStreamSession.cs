/*
 * Describes live camera streams and camera capabilities as data contracts and helpers. A comparer
 * orders stream info for eviction. Stream data scores how well a feed's size fits a requested
 * size, and builds or parses tab-joined stream ids. Color mapping types compare by validation time
 * or by key. A capabilities container parses firmware version strings and maps named analog
 * resolutions to pixel sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections;
using qualelia;

namespace qualelia.CaptureCAM
{
    /// <summary>LiveStreamAscendingPriorityComparer</summary>
    /// <remarks>Sorts 'active' liveEx stream to follow ascending priority sort (sessionId breaks ties)<p/>
    /// i.e. priorities '4,5,6,3,N,N,N,N' -> '3,4,5,6,N,N,N,N' right end is kicked out if request for 5th new stream is made</remarks>
    public class LiveStreamAscendingPriorityComparer : IComparer<CCLiveStreamInfo>
    {
        /// <summary>
        /// Non-null entries sort before nulls, then lower Priority comes first. For example,
        /// priorities 4 and 3 order as 3, 4.
        /// </summary>
        public int Compare(CCLiveStreamInfo x, CCLiveStreamInfo y)
        {
            if (x == null && y == null)
                return 0;
            else if (x != null && y == null)
                return -1;
            else if (x == null && y != null)
                return 1;
            else
            {
                if (x.Priority < y.Priority)
                    return -1;
                 else if (x.Priority > y.Priority)
                    return 1;
                 else
                 {
                    // Ties on priority put the larger SessionId first, so sessions 7 and 2 at the
                    // same priority order as 7, 2.
                    if (x.SessionId > y.SessionId)
                        return -1;
                    else if (x.SessionId < y.SessionId)
                        return 1;
                    else
                        return 0;
                 }
            }
        }
    }

    [DataContract]
    public class CCLiveStreamData : IComparable<CCLiveStreamData>
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int Width { get; set; }
        [DataMember]
        public int Height { get; set; }
        [DataMember]
        public long FrameDuration { get; set; }

        public CCLiveStreamData() { }

        /// <summary>
        /// Copies only the format's width, height and frame duration, so a later change to the
        /// format does not update this object.
        /// </summary>
        public CCLiveStreamData(int id, VideoFormat format)
        {
            Id = id;
            Width = format.Width;
            Height = format.Height;
            FrameDuration = format.FrameDuration;
        }
        /// <summary>
        /// Orders by Width, then Height, then FrameDuration, with Id breaking ties. A null other
        /// sorts before this instance.
        /// </summary>
        public int CompareTo(CCLiveStreamData other)
        {
            if (other == null)
                return 1;

            int cmp = Width.CompareTo(other.Width);
            if (cmp != 0)
                return cmp;

            cmp = Height.CompareTo(other.Height);
            if (cmp != 0)
                return cmp;

            cmp = FrameDuration.CompareTo(other.FrameDuration);
            if (cmp != 0)
                return cmp;

            return Id.CompareTo(other.Id);
        }
        // Determines whether size of feeds fits or exceeds required 'frame resolution'
        public bool FitResolution(int width, int height)
        {
            // A non-positive requested dimension never fits, so ScoreResolutionFit gives it the
            // maximum score.
            if (width <= 0 || height <= 0)
                return false;

            return (Width >= width && Height >= height);
        }
        // Compute resolution mismatch level (as in, requested 600x400 vs actual 800x600), 0 being best possibly fitting match
        public uint ScoreResolutionFit(int width, int height)
        {
            if (width <= 0 || height <= 0)
                return UInt32.MaxValue;

            // Any feed at least as large in both dimensions scores a perfect 0, however much
            // larger it is.
            if (FitResolution(width, height))
                return 0;

            int widthScore = Math.Abs(width - Width);
            int heightScore = Math.Abs(height - Height);

            double aspectRatioScorePercentage = 1;
            // Takes the ratio of the larger to the smaller dimension difference. If one difference
            // is zero, dividing by 0.000001 multiplies the other by a million, which usually
            // forces the clamp below. For example, requesting 800x600 from a 640x600 feed gives
            // 160,000,000 * 96000, which clamps to UInt32.MaxValue.
            if (heightScore > 0 && widthScore > 0)
                aspectRatioScorePercentage = (double)Math.Max(heightScore, widthScore) / (double)Math.Min(heightScore, widthScore);
            else
                aspectRatioScorePercentage = Math.Max(heightScore, widthScore) / 0.000001;

            // Treats both rectangles as sharing a corner. restArea is the area covered by exactly
            // one of them. Requesting 800x600 from a 640x480 feed gives an overlap of 307200, a
            // rest of 172800 and a ratio of 160/120, so the score is 230400.
            int overlapArea = Math.Min(width, Width) * Math.Min(Height, height);
            int restArea = width * height + Width * Height - 2 * overlapArea;
            // Adding 0.5 rounds to nearest; products beyond the uint range score the maximum.
            double score = aspectRatioScorePercentage * restArea + 0.5;
            return score >= UInt32.MaxValue ? UInt32.MaxValue : (uint)score;
        }
        /// <summary>
        /// A positive streamId is appended after a tab, so ("cam", 2) gives "cam\t2". Zero or a
        /// negative value gives the camera id alone.
        /// </summary>
        static public string CreateStreamId(string cameraId, int streamId)
        {
            string id;
            if (streamId > 0)
                id = cameraId + "\t" + streamId.ToString();
            else
                id = cameraId;
            return id;
        }

        /// <summary>
        /// Reverses CreateStreamId. A null or empty id returns false, with cameraId set to id and
        /// streamId 0. A missing or non-numeric second field gives 0, and fields after the second
        /// are ignored.
        /// </summary>
        static public bool ParseStreamId(string id, out string cameraId, out int streamId)
        {
            cameraId = id;
            streamId = 0;
            if (string.IsNullOrEmpty(id))
                return false;

            var split = id.Split('\t');
            cameraId = split[0];
            if (split.Length > 1 && !int.TryParse(split[1], out streamId))
                streamId = 0;
            return true;
        }
    }

    [DataContract]
    public class ColorMappings : IComparable<ColorMappings>
    {
        [DataMember]
        public Int64 ValidationTime { get; set; }
        [DataMember]
        public List<ColorMap> Mappings { get; set; }
        // the two lists for client making the WCF message smaller
        [DataMember]
        public string Colors { get; set; }
        [DataMember]
        public string Keys { get; set; }

        public int CompareTo(ColorMappings other)
        {
            // A null other sorts after this instance, the opposite of CCLiveStreamData.CompareTo.
            if (other == null) return -1;
            return ValidationTime.CompareTo(other.ValidationTime);
        }

        /// <summary>
        /// Compares only the Colors and Keys strings, ignoring case; ValidationTime and Mappings
        /// are not checked. Two null strings count as equal.
        /// </summary>
        public bool IsSame(ColorMappings other)
        {
            if (other == null) return false;
            if (string.Compare(Colors, other.Colors, StringComparison.OrdinalIgnoreCase) != 0) return false;
            if (string.Compare(Keys, other.Keys, StringComparison.OrdinalIgnoreCase) != 0) return false;
            return true;
        }
    }

    [DataContract]
    public class ColorMap : IComparable<ColorMap>
    {
        [DataMember]
        public Double Key { get; set; }
        [DataMember]
        public Int32 ColorCodeRgb { get; set; }

        public int CompareTo(ColorMap other)
        {
            // Orders by Key; as in ColorMappings, a null other sorts last.
            if (other == null) return -1;
            return Key.CompareTo(other.Key);
        }
    }

    [DataContract]
    public class CCLiveStreamSessionParams
    {
        [DataMember]
        public String CameraId;
        [DataMember]
        public Int32 DestPortNr;
        [DataMember]
        public StreamMode Mode;
        [DataMember]
        public Boolean KeyFrameOnly;
        [DataMember]
        public LoginData LoginData;
        [DataMember]
        public bool SupportPrivacyMask;
    }

    // container class for Axis camera capabilities
	public class AxisCameraCapabilities
	{
		/// <summary>
		/// Starts with no resolutions, one camera, no pan-tilt-zoom support, and FirmwareAvailable
		/// false until CameraFirmwareString is assigned.
		/// </summary>
		public AxisCameraCapabilities()
		{
			CameraModel = string.Empty;
			cameraFirmwareString = string.Empty;
			AvailableCodingFormats = string.Empty;
			AvailableResolutions = null;
			AvailableRotations = string.Empty;
			CamerasAvailable = 1;
			SupportsPTZ = false;
			FirmwareAvailable = false;
		}

		public string CameraModel;

		private string cameraFirmwareString;

		public string CameraFirmwareString
		{
			get { return cameraFirmwareString; }
			set
			{
				cameraFirmwareString = value;
				int major = 0;
				int minor = 0;
				int build = 0;
				int revision = 0;

				string[] parts = cameraFirmwareString.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
				major = ParseVersionPart(parts[0], true);
				if (parts.Length == 2)
					minor = ParseVersionPart(parts[1], false);
				else if (parts.Length == 3)
				{
					int.TryParse(parts[1], out minor);
					build = ParseVersionPart(parts[2], false);
				}
				else if (parts.Length > 3)
				{
					int.TryParse(parts[1], out minor);
					int.TryParse(parts[2], out build);
					revision = ParseVersionPart(parts[3], false);
				}
				this.firmware = new Version(major, minor, build, revision);
				// Set after any parse, even one that yields all zeros, so it only records that a
				// firmware string was assigned.
				FirmwareAvailable = true;
			}
		}

		private static int ParseVersionPart(string part, bool bFirstPart)
		{
			int result = 0;
			// A failed match, or digits too long for int, leaves the part at 0.
			var match = System.Text.RegularExpressions.Regex.Match(part, bFirstPart ? "[0-9]+$" : "[0-9]+");
			if (match.Success)
				int.TryParse(match.Value, out result);
			return result;
		}

		public string AvailableCodingFormats;
		public string[] AvailableResolutions;

		/// <summary>
		/// Expects a comma-separated list. Each analog format name is expanded into a PAL and an
		/// NTSC entry, so "D1,640x480" gives "D1 (PAL)", "D1 (NTSC)" and "640x480". A null or empty
		/// input clears the array to null.
		/// </summary>
		public void SetAvailableResolutions(string avRes)
		{
			if (string.IsNullOrEmpty(avRes))
			{
				AvailableResolutions = null;
				return;
			}

			var parts = avRes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			var list = new List<string>(parts.Length);
			foreach (var item in parts)
			{
				if (item == "D1" || item == "4CIF" || item == "2CIFEXP" || item == "2CIF" || item == "CIF" || item == "QCIF")
				{
					list.Add(item + " (PAL)");
					list.Add(item + " (NTSC)");
				}
				else
				{
					list.Add(item);
				}
			}
			this.AvailableResolutions = list.ToArray();
		}

		/// <summary>
		/// Maps a bare analog name to its PAL variant only. Any other string is returned unchanged.
		/// </summary>
		public static string NormalizeResolution(string res)
		{
			if (res == "D1" || res == "4CIF" || res == "2CIFEXP" || res == "2CIF" || res == "CIF" || res == "QCIF")
			{
				return res + " (PAL)";
			}
			return res;
		}

		public static string DenormalizeResolution(string res)
		{
			if (res.EndsWith(" (PAL)"))
			{
				// 6 and 7 are the lengths of the " (PAL)" and " (NTSC)" suffixes, so
				// DenormalizeResolution turns "CIF (NTSC)" back into "CIF".
				return res.Substring(0, res.Length - 6);
			}
			else if (res.EndsWith(" (NTSC)"))
			{
				return res.Substring(0, res.Length - 7);
			}
			return res;
		}

		public static void GetWidthAndHeight(string res, ref int width, ref int height)
		{
			// Splits only on lowercase 'x', so names such as "2CIFEXP (PAL)" fall through to the
			// switch. For "640x480", unparsable numbers become 0. Unknown names leave width and
			// height as the caller passed them.
			var parts = res.Split(new char[] { 'x' });
			if (parts.Length == 2)
			{
				int.TryParse(parts[0], out width);
				int.TryParse(parts[1], out height);
			}
			else switch (res)
			{
				case "D1 (PAL)":
					width = 720;
					height = 576;
					break;
				case "4CIF (PAL)":
					width = 704;
					height = 576;
					break;
				case "2CIFEXP (PAL)":
					width = 704;
					height = 576;
					break;
				case "2CIF (PAL)":
					width = 704;
					height = 288;
					break;
				case "CIF (PAL)":
					width = 352;
					height = 288;
					break;
				case "QCIF (PAL)":
					width = 176;
					height = 144;
					break;
				case "D1 (NTSC)":
					width = 720;
					height = 480;
					break;
				case "4CIF (NTSC)":
					width = 704;
					height = 480;
					break;
				case "2CIFEXP (NTSC)":
					width = 704;
					height = 480;
					break;
				case "2CIF (NTSC)":
					width = 704;
					height = 240;
					break;
				case "CIF (NTSC)":
					width = 352;
					height = 240;
					break;
				case "QCIF (NTSC)":
					width = 176;
					height = 120;
					break;
			}
		}

		public string AvailableRotations;
		public int CamerasAvailable;

		private Version firmware;

		public Version Firmware { get { return firmware; } }

		public bool SupportsPTZ { get; set; }

		/// <summary>
		/// Only the CameraFirmwareString setter can make this true.
		/// </summary>
		public bool FirmwareAvailable { get; private set; }


	}
}
