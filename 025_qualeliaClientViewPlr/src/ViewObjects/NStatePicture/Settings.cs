/*
 * Holds the settings of an n-state picture view: value ranges that each map to an image and a size
 * mode, plus a catch-all default state and a no-channel state. NStatePictureSettings fills itself
 * from the profiler section in its constructor, and LoadFromXml can then overlay layout values on
 * top. The first PictureState element read from a layout becomes the default state and the rest
 * become the range list. Images are fetched by path through the host's ILayoutFileBackupStorage
 * service, which can also be handed base64 image bytes embedded in the layout. Saving asks
 * ILayoutFileBackupSaving to back up each path when images are kept in the layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using System.Linq;
using System.Linq.Expressions;

namespace qualelia.Client.View.Plr.ViewObjects.NStatePicture {
	/// <summary>
	/// One range-to-image entry. NaN bounds mark the no-channel state and infinite bounds mark the
	/// default state; CompareTo orders entries by min, then by max.
	/// </summary>
	internal class NStatePictureState : IComparable<NStatePictureState> {
		public Image image;
		public float max, min;
		public SizeMode mode;
		public string path;

		/// <summary>
		/// Set by LoadFromXml when the layout carried embedded image bytes that were handed to the
		/// backup storage; NStatePictureSettings.LoadFromXml reads it to turn SaveImagesInLayout
		/// on.
		/// </summary>
		public bool hasImageForBackupStorage = false;

		/// <summary>
		/// Copies the numbers and the path, and clones the image so the copy holds its own Image
		/// instance rather than the source's.
		/// </summary>
		public NStatePictureState(NStatePictureState ps) {
			min = ps.min; max = ps.max; mode = ps.mode; path = ps.path;
			image = (Image)ps.image.Clone();
		}

		public NStatePictureState(string path, Image image, float min, float max, SizeMode mode) {
			this.min = min; this.max = max; this.mode = mode; this.path = path;
			this.image = image;

		}

		/// <summary>
		/// Called only from LoadFromXml, which sets every field itself.
		/// </summary>
		private NStatePictureState() {
		}

		/// <summary>
		/// True for user-defined ranges; false for the no-channel state (NaN bounds) and the
		/// default state (infinite bounds).
		/// </summary>
		public bool IsUserState {
			get {
				return !(float.IsNaN(min) || float.IsNaN(max) || float.IsInfinity(min) || float.IsInfinity(max));
			}
		}

		/// <summary>
		/// Reads one PictureState element; a missing min or max becomes 0, and a missing mode
		/// becomes SizeMode value 0, the defaults of a fresh instance.
		/// </summary>
		public static NStatePictureState LoadFromXml(IViewHost3 viewHost3, XmlNode xmlIn) {
			NStatePictureState state = new NStatePictureState();
			state.min = (float)XmlHelper.LoadElementDouble(xmlIn, "min", state.min);
			state.max = (float)XmlHelper.LoadElementDouble(xmlIn, "max", state.max);
			state.mode = (SizeMode)XmlHelper.LoadElementInt(xmlIn, "mode", (int)state.mode);
			state.path = XmlHelper.LoadElementString(xmlIn, "path", string.Empty);
			// With no path there is nothing to load, so the built-in default image is used.
			if (!string.IsNullOrEmpty(state.path))
			{
				// Embedded base64 bytes are registered with the backup storage under the path
				// before LoadAsync is called for that same path.
				var layoutFileBackupStorage = viewHost3.GetService<ILayoutFileBackupStorage>();
				var imageBase64 = XmlHelper.LoadElementString(xmlIn, "image");
				if (layoutFileBackupStorage != null && !string.IsNullOrEmpty(imageBase64))
				{
					layoutFileBackupStorage.AddBackup(state.path, Convert.FromBase64String(imageBase64));
					state.hasImageForBackupStorage = true;
				}
				if (layoutFileBackupStorage != null)
					layoutFileBackupStorage.LoadAsync(state.path, (stream, isFromFile) => {
						try
						{
							state.image = Image.FromStream(stream);
							if (state.image == null)
								state.image = Resources.imgDefault;
						}
						catch (Exception) { state.image = Resources.imgDefault; }
					});
				else if (state.image == null)
					state.image = Resources.imgDefault;
			} else
				state.image = Resources.imgDefault;

			return state;
		}

		/// <summary>
		/// Orders by min, then by max: [0,5] sorts before [0,7], and [1,2] sorts after both.
		/// </summary>
		public int CompareTo(NStatePictureState other) {
			if (min == other.min) {
				if (max == other.max)
					return 0;
				else
					return (max < other.max) ? -1 : 1;
			} else
				return (min < other.min) ? -1 : 1;
		}

		/// <summary>
		/// Writes min, max, mode and path only. The image itself is never written here; its path is
		/// passed to the backup saver when saveImageInLayout is set and that service exists.
		/// </summary>
		public void SaveToXml(IViewHost3 viewHost3, XmlTextWriter xmlOut, bool saveImageInLayout) {
			ILayoutFileBackupSaving backupSaver = viewHost3.GetService<ILayoutFileBackupSaving>();
			xmlOut.WriteStartElement("PictureState");
			XmlHelper.AddElement(xmlOut, "min", min);
			XmlHelper.AddElement(xmlOut, "max", max);
			XmlHelper.AddElement(xmlOut, "mode", (int)mode);
			XmlHelper.AddElement(xmlOut, "path", path);
			if (saveImageInLayout && backupSaver != null)
				backupSaver.BackupFile(path);
			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// The no-channel and default states get fixed resource texts; any other state shows its
		/// range, for example min 0 and max 5 give "[0, 5]".
		/// </summary>
		public override string ToString() {
			if (float.IsNaN(min) || float.IsNaN(max))
				return Resources.NoChannel;
			if (float.IsInfinity(min) || float.IsInfinity(max))
				return Resources.Default;
			return String.Format("[{0}, {1}]", min, max);
		}
	}

	/// <summary>
	/// Whole configuration of one view. channelId starts as "unassigned" and states starts empty
	/// before the profiler values are applied.
	/// </summary>
	internal class NStatePictureSettings {

		public static string RegistrySection = @"Preferences\NStatePicture";
		public Color back;
		public string channelId;
		public NStatePictureState defaultState;
		public NStatePictureState noState;

		public bool SaveImagesInLayout;

		public bool showTooltip;
		public List<NStatePictureState> states;
		public int updateTime;
		public UserInteractionSettings userInteractionSettings;

		public NStatePictureSettings() {
			channelId = "unassigned";
			states = new List<NStatePictureState>(1);

			SaveImagesInLayout = false;

			userInteractionSettings = new UserInteractionSettings(PlrViewPlugin.Profiler);

			LoadFromRegistry();
		}

		/// <summary>
		/// Deep copy. The new instance first re-reads the profiler, then each field listed here is
		/// overwritten; the default state and each range state go through the image-cloning copy
		/// constructor. noState stays as the value the new instance loaded from the profiler.
		/// </summary>
		public NStatePictureSettings Clone() {
			NStatePictureSettings settings = new NStatePictureSettings();
			settings.back = this.back;
			settings.channelId = this.channelId;
			settings.updateTime = this.updateTime;
			settings.showTooltip = this.showTooltip;
			settings.SaveImagesInLayout = this.SaveImagesInLayout;
			settings.userInteractionSettings = this.userInteractionSettings.Clone();
			settings.defaultState = new NStatePictureState(this.defaultState);
			List<NStatePictureState> states = new List<NStatePictureState>(this.states.Count);
			foreach (NStatePictureState state in this.states) {
				states.Add(new NStatePictureState(state));
			}
			settings.states = states;
			return settings;
		}

		/// <summary>
		/// Reads the background, the update interval (200 when absent), the tooltip and
		/// layout-saving flags, and builds the no-channel and default states from their stored
		/// image paths.
		/// </summary>
		public void LoadFromRegistry() {
			Profiler profiler = PlrViewPlugin.Profiler;

			back = profiler.ReadProfileColor(RegistrySection, "back", Color.Black);
			updateTime = profiler.ReadProfileInt(RegistrySection, "updateTime", 200);

			Image image; string path = string.Empty; SizeMode mode = SizeMode.Center;
			// An empty stored path, or a file that cannot be loaded, falls back to the built-in
			// no-channel image.
			try {
				mode = (SizeMode)profiler.ReadProfileInt(RegistrySection, "no_mode", 0);
				path = profiler.ReadProfileString(RegistrySection, "no_path", string.Empty);
				if (path.Length > 0) {
					image = Image.FromFile(path);
				} else {
					image = Resources.imgNoChannel;
				}
			} catch {
				image = Resources.imgNoChannel;
			}
			// NaN bounds make this the no-channel state, as tested by IsUserState and ToString.
			noState = new NStatePictureState(path, image, float.NaN, float.NaN, mode);

			try {
				mode = (SizeMode)profiler.ReadProfileInt(RegistrySection, "def_mode", 0);
				path = profiler.ReadProfileString(RegistrySection, "def_path", string.Empty);
				if (path.Length > 0) {
					image = Image.FromFile(path);
				} else {
					image = Resources.imgDefault;
				}
			} catch {
				image = Resources.imgDefault;
			}
			// Bounds of negative and positive infinity make this the catch-all default state.
			defaultState = new NStatePictureState(path, image, float.NegativeInfinity, float.PositiveInfinity, mode);

			showTooltip = profiler.ReadProfileBool(RegistrySection, "showTooltip", true);

			SaveImagesInLayout = profiler.ReadProfileBool(RegistrySection, "SaveImagesInLayout", false);

			userInteractionSettings.LoadFromRegistry();
		}

		/// <summary>
		/// Each missing element keeps the current value. The first PictureState child becomes the
		/// default state, matching the write order in SaveToXml; the remaining children replace the
		/// range list in document order.
		/// </summary>
		public void LoadFromXml(IViewHost3 host, XmlNode xmlIn) {
			back = XmlHelper.LoadElementColor(xmlIn, "back", back);
			channelId = XmlHelper.LoadElementString(xmlIn, "channelID", channelId);
			updateTime = XmlHelper.LoadElementInt(xmlIn, "updateTime", updateTime);
			showTooltip = XmlHelper.LoadElementBool(xmlIn, "showTooltip", showTooltip);
			SaveImagesInLayout = XmlHelper.LoadElementBool(xmlIn, "SaveImagesInLayout", SaveImagesInLayout);
			XmlNodeList states = xmlIn.SelectNodes("child::PictureState");
			defaultState = NStatePictureState.LoadFromXml(host, states[0]);
			this.states.Clear();
			for (int i = 1; i < states.Count; i++) {
				this.states.Add(NStatePictureState.LoadFromXml(host, states[i]));
			}
			// If any range state carried embedded image bytes, SaveImagesInLayout is forced on, so
			// SaveToXml backs those paths up again.
			if (this.states.Any(state => state.hasImageForBackupStorage))
				SaveImagesInLayout = true;

			userInteractionSettings.LoadFromXml(xmlIn);
		}

		/// <summary>
		/// Writes preferences only: the channel and the range list are not stored, just the paths
		/// and modes of the no-channel and default states.
		/// </summary>
		public void SaveToRegistry() {
			Profiler profiler = PlrViewPlugin.Profiler;
			profiler.WriteProfileColor(RegistrySection, "back", back);
			profiler.WriteProfileInt(RegistrySection, "updateTime", updateTime);
			profiler.WriteProfileString(RegistrySection, "no_path", noState.path);
			profiler.WriteProfileInt(RegistrySection, "no_mode", (int)noState.mode);
			profiler.WriteProfileString(RegistrySection, "def_path", defaultState.path);
			profiler.WriteProfileInt(RegistrySection, "def_mode", (int)defaultState.mode);
			profiler.WriteProfileBool(RegistrySection, "showTooltip", showTooltip);
			profiler.WriteProfileBool(RegistrySection, "SaveImagesInLayout", SaveImagesInLayout);

			userInteractionSettings.SaveToRegistry();
		}

		/// <summary>
		/// The default state must be written before the range states so that LoadFromXml reads it
		/// back as the first PictureState. noState is not written to the layout.
		/// </summary>
		public void SaveToXml(IViewHost3 host, XmlTextWriter xmlOut) {
			XmlHelper.AddElement(xmlOut, "back", back);
			XmlHelper.AddElement(xmlOut, "channelID", channelId);
			XmlHelper.AddElement(xmlOut, "updateTime", updateTime);
			XmlHelper.AddElement(xmlOut, "showTooltip", showTooltip);
			XmlHelper.AddElement(xmlOut, "SaveImagesInLayout", SaveImagesInLayout);
			defaultState.SaveToXml(host, xmlOut, SaveImagesInLayout);
			foreach (NStatePictureState state in states) {
				state.SaveToXml(host, xmlOut, SaveImagesInLayout);
			}

			userInteractionSettings.SaveToXml(xmlOut);
		}
	}
}
