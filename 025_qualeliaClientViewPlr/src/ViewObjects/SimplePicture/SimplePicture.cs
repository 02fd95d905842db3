/*
 * Shows one image in a picture box and keeps it in step with a file chosen by one of three path
 * modes: a fixed file, a path built from a text channel value and a pattern, or the files of a
 * monitored folder. Settings holds the configuration, takes its display defaults from the registry
 * and round-trips to layout XML. ApplySettings turns Settings into a running Mode.PathMode whose
 * FileFound event feeds LoadPicture, moved onto the picture's thread when needed. AdvanceTime
 * passes channel values for the path, newest selection and transform into the view whenever the
 * host calls it. Each image put in the box by LoadPicture is a rotated or flipped copy made by
 * TransformImage, and a separate default image is shown when the file name is empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using qualelia.View.Utility;
using System.Xml;
using System.IO;

namespace qualelia.Client.View.Plr.ViewObjects.SimplePicture
{
	/// <summary>
	/// The picture box made in the constructor is the MainControl handed to the host; this object
	/// owns that control, the context menu and the default image until Dispose.
	/// </summary>
	internal class SimplePicture : IMultiSourceView, IView, IDisposable, IViewWithProperties2, IViewWithProperties
	{
		/// <summary>
		/// Stored in the registry and XML as integers, so the numbers must stay fixed;
		/// SetPictureSizeMode maps Center to CenterImage, Fit to Zoom, and Stretch or any unknown
		/// number to StretchImage.
		/// </summary>
		public enum SizeMode
		{
			Center = 0,
			Fit = 1,
			Stretch = 2,
		}

		/// <summary>
		/// Chooses which Mode.PathMode ApplySettings builds; XML stores it as its integer, and
		/// layouts without that element are read through a UseChannelId flag instead.
		/// </summary>
		public enum PathModeSetting
		{
			Static,
			Dynamic,
			MonitorFolder
		}

		/// <summary>
		/// The live instance is handed to the properties control in ShowProperties and becomes view
		/// state only when ApplySettings runs.
		/// </summary>
		public class Settings
		{
			public Color BackColor;
			public SizeMode SizeMode;
			public PathModeSetting PathMode;
			public string ChannelId;
			public string FileName;
			public string Pattern;
			public string MonitorFolder;
			public string FileExtension;
			public bool IncludeSubDirs;
			/// <summary>
			/// Reference-type members; Clone calls their own Clone instead of copying the
			/// reference.
			/// </summary>
			public DynValueSettings SelectNewest = new DynValueSettings(0);
			public DynValueSettings TransformMode = new DynValueSettings(0);
			public bool SaveInLayout;
			public TimeSpan UpdateTime;

			/// <summary>
			/// Field defaults come first, then LoadFromRegistry overrides the four values it
			/// stores; path, pattern, folder and channel always start empty here, and layout XML
			/// loaded later overrides all of them.
			/// </summary>
			public Settings()
			{
				PathMode = PathModeSetting.Static;
				ChannelId = string.Empty;
				FileName = string.Empty;
				Pattern = string.Empty;
				MonitorFolder = string.Empty;
				SaveInLayout = false;
				UpdateTime = TimeSpan.FromMilliseconds(200);
				FileExtension = ".jpg";
				IncludeSubDirs = true;
				LoadFromRegistry();
			}

			/// <summary>
			/// Stores only the display preferences used as defaults for new views; path-related
			/// fields live only in layout XML.
			/// </summary>
			public void SaveToRegistry()
			{
				Profiler profiler = PlrViewPlugin.Profiler;
				profiler.WriteProfileColor(RegistrySection, "BackColor", BackColor);
				profiler.WriteProfileInt(RegistrySection, "SizeMode", (int)SizeMode);
				profiler.WriteProfileBool(RegistrySection, "SaveInLayout", SaveInLayout);
				// UpdateTime is stored as whole milliseconds, so 1.5 s is written as 1500; the XML
				// save and both loads use the same total.
				profiler.WriteProfileInt(RegistrySection, "UpdateTime", (int)UpdateTime.TotalMilliseconds);
			}
			/// <summary>
			/// Missing registry values fall back to black, Center (0), and the current SaveInLayout
			/// and UpdateTime, which during construction are false and 200 ms.
			/// </summary>
			public void LoadFromRegistry()
			{
				Profiler profiler = PlrViewPlugin.Profiler;
				BackColor = profiler.ReadProfileColor(RegistrySection, "BackColor", Color.Black);
				SizeMode = (SizeMode)profiler.ReadProfileInt(RegistrySection, "SizeMode", 0);
				SaveInLayout = profiler.ReadProfileBool(RegistrySection, "SaveInLayout", SaveInLayout);
				UpdateTime = TimeSpan.FromMilliseconds(profiler.ReadProfileInt(RegistrySection, "UpdateTime", (int)UpdateTime.TotalMilliseconds));
			}

			public void SaveToXml(XmlTextWriter xmlOut)
			{
				XmlHelper.AddElement(xmlOut, "BackColor", BackColor);
				XmlHelper.AddElement(xmlOut, "SizeMode", (int)SizeMode);
				XmlHelper.AddElement(xmlOut, "PathMode", (int)PathMode);
				XmlHelper.AddElement(xmlOut, "UpdateTime", (int)UpdateTime.TotalMilliseconds);
				// For example a Static view with a channel id writes it as InvalidChannelId, and
				// LoadFromXml reads that name back only while the loaded mode is also not Dynamic,
				// so the id is kept but used as ChannelId only in Dynamic mode.
				XmlHelper.AddElement(xmlOut, (PathMode == PathModeSetting.Dynamic) ? "ChannelId" : "InvalidChannelId", ChannelId);
				XmlHelper.AddElement(xmlOut, "Pattern", Pattern);
				XmlHelper.AddElement(xmlOut, "MonitorFolder", MonitorFolder);
				XmlHelper.AddElement(xmlOut, "IncludeSubDirs", IncludeSubDirs);
				// The dynamic-value settings get their own wrapping elements; LoadFromXml passes
				// the matching child node back to their LoadFromXml.
				xmlOut.WriteStartElement("SelectNewest");
				SelectNewest.SaveToXml(xmlOut);
				xmlOut.WriteEndElement();
				xmlOut.WriteStartElement("TransformMode");
				TransformMode.SaveToXml(xmlOut);
				xmlOut.WriteEndElement();
				XmlHelper.AddElement(xmlOut, "FileName", FileName);
				XmlHelper.AddElement(xmlOut, "FileExtension", FileExtension);
				XmlHelper.AddElement(xmlOut, "SaveInLayout", SaveInLayout);
			}
			/// <summary>
			/// Most values default to their current content, so elements missing from a layout keep
			/// what the constructor or registry set.
			/// </summary>
			public void LoadFromXml(XmlNode xmlIn)
			{
				BackColor = XmlHelper.LoadElementColor(xmlIn, "BackColor", BackColor);
				SizeMode = (SizeMode)XmlHelper.LoadElementInt(xmlIn, "SizeMode", (int)SizeMode);
				UpdateTime = TimeSpan.FromMilliseconds(XmlHelper.LoadElementInt(xmlIn, "UpdateTime", (int)UpdateTime.TotalMilliseconds));

				// PathMode has to be settled before the channel id, because it decides which
				// element name the id is read from.
				if (xmlIn["PathMode"] != null)
				{
					PathMode = (PathModeSetting)XmlHelper.LoadElementInt(xmlIn, "PathMode");
				}
				else
				{
					// Without a PathMode element, UseChannelId true maps to Dynamic with pattern
					// "{0}", which a Pattern element replaces if present; false maps to Static.
					bool useChannelId = XmlHelper.LoadElementBool(xmlIn, "UseChannelId", (PathMode == PathModeSetting.Dynamic) ? true : false);
					PathMode = useChannelId ? PathModeSetting.Dynamic : PathModeSetting.Static;

					if (PathMode == PathModeSetting.Dynamic)
					{
						Pattern = "{0}";
					}
				}
				ChannelId = XmlHelper.LoadElementString(xmlIn, (PathMode == PathModeSetting.Dynamic) ? "ChannelId" : "InvalidChannelId", ChannelId);

				Pattern = XmlHelper.LoadElementString(xmlIn, "Pattern", Pattern);
				MonitorFolder = XmlHelper.LoadElementString(xmlIn, "MonitorFolder", MonitorFolder);
				IncludeSubDirs = XmlHelper.LoadElementBool(xmlIn, "IncludeSubDirs", IncludeSubDirs);

				SelectNewest.LoadFromXml(xmlIn["SelectNewest"]);
				// A SelectNewest element holding a bare non-negative number is taken as a fixed
				// value with no channel, e.g. 1 gives DefaultValue 1 and an empty ChannelId; the
				// default -1 keeps what the nested load produced.
				int selectNewestDef = XmlHelper.LoadElementInt(xmlIn, "SelectNewest", -1);
				if (selectNewestDef >= 0)
				{
					SelectNewest.ChannelId = string.Empty;
					SelectNewest.DefaultValue = selectNewestDef;
				}

				TransformMode.LoadFromXml(xmlIn["TransformMode"]);

				FileExtension = XmlHelper.LoadElementString(xmlIn, "FileExtension", FileExtension);
				SaveInLayout = XmlHelper.LoadElementBool(xmlIn, "SaveInLayout", SaveInLayout);
				
				//migration:
				if (xmlIn["Picture"] != null) SaveInLayout = true;

				// An empty or missing extension falls back to the constructor's ".jpg".
				if (string.IsNullOrEmpty(FileExtension))
				{
					FileExtension = ".jpg";
				}
				FileName = XmlHelper.LoadElementString(xmlIn, "FileName", FileName);
			}

			/// <summary>
			/// The Settings constructor still reads the registry first, but the initializer
			/// overwrites each of those values.
			/// </summary>
			public Settings Clone()
			{
				return new Settings
				{
					BackColor = BackColor,
					SizeMode = SizeMode,
					PathMode = PathMode,
					ChannelId = ChannelId,
					FileName = FileName,
					Pattern = Pattern,
					MonitorFolder = MonitorFolder,
					IncludeSubDirs = IncludeSubDirs,
					SelectNewest = SelectNewest.Clone(),
					TransformMode = TransformMode.Clone(),
					SaveInLayout = SaveInLayout,
					UpdateTime = UpdateTime,
					FileExtension = FileExtension
				};
			}

		}

		/// <summary>
		/// Used both as the view type name and as the XML element wrapping this view's layout data.
		/// </summary>
		public const string PluginViewType = "SimplePicture";
		private string name = Plr.Properties.Resources.SimplePicture;
		private bool realTime = true;
		private bool locked, hidden;

		public Settings settings;
		/// <summary>
		/// Shared by the registry calls in Settings and by the print settings of the picture box.
		/// </summary>
		private const string RegistrySection = @"Preferences\SimplePicture";
		/// <summary>
		/// Copy of settings.UpdateTime taken in ApplySettings, so the UpdateTime property reports
		/// the last applied value.
		/// </summary>
		private TimeSpan updateTime;

		private Shared.PrintPictureBox picture;
		private ContextMenuStrip contextMenu;
		private readonly IViewHost3 host;
		/// <summary>
		/// Null only before the first ApplySettings, which stops and replaces it on every call.
		/// </summary>
		private Mode.PathMode pathMode;

		/// <summary>
		/// Holds the channel subscriptions of the three holders below; GetChannels reports them and
		/// Dispose releases them.
		/// </summary>
		private readonly Channel.DynValueSubscriptionManager dynValueSubscriptionManager;
		private readonly Channel.DynValueHolder pathDynValue;
		private readonly Channel.DynValueHolder selectNewestDynValue;

		private readonly Channel.DynValueHolder transformModeDynValue;

		/// <summary>
		/// Shown when LoadPicture gets an empty name: the built-in no-channel bitmap, or in Dynamic
		/// and MonitorFolder modes the file named by settings.FileName.
		/// </summary>
		private Image defaultImage;
		private string defaultImageFileName;
		/// <summary>
		/// Name and last write time of the shown file; LoadPicture compares both to skip reloading
		/// an unchanged file.
		/// </summary>
		private string currentFileName;
		private DateTime currentFileLastWriteTime;
		
		/// <summary>
		/// Rotation or flip applied by TransformImage; a change from settings or from the transform
		/// channel forces a reload of currentFileName.
		/// </summary>
		private PictureTransformMode curTransform;

		/// <summary>
		/// Order matters: the holders must exist before ApplySettings assigns them, and the default
		/// image and picture box before LoadPicture draws.
		/// </summary>
		public SimplePicture(IViewHost host)
		{
			this.host = (IViewHost3)host;

			dynValueSubscriptionManager = new Channel.DynValueSubscriptionManager(this.host);
			pathDynValue = new Channel.DynValueHolder(dynValueSubscriptionManager);
			selectNewestDynValue = new Channel.DynValueHolder(dynValueSubscriptionManager);

			transformModeDynValue = new Channel.DynValueHolder(dynValueSubscriptionManager);

			curTransform = PictureTransformMode.None;
			currentFileName = null;
			currentFileLastWriteTime = new DateTime();

			LoadDefaultImage(string.Empty);

			settings = new Settings();
			picture = new Shared.PrintPictureBox(RegistrySection);
			picture.MouseUp += new MouseEventHandler(Picture_MouseUp);
			picture.DragEnter += new DragEventHandler(Picture_DragEnter);
			picture.DragDrop += new DragEventHandler(Picture_DragDrop);

			// currentFileName is still null, so the empty name counts as a change and the default
			// image is drawn.
			LoadPicture(string.Empty, false);
			ApplySettings();
		}

		private void SetPictureSizeMode(SizeMode mode)
		{
			switch (mode)
			{
				case SizeMode.Center:
					picture.SizeMode = PictureBoxSizeMode.CenterImage;
					break;
				case SizeMode.Fit:
					picture.SizeMode = PictureBoxSizeMode.Zoom;
					break;
				case SizeMode.Stretch:
					picture.SizeMode = PictureBoxSizeMode.StretchImage;
					break;
				default:
					picture.SizeMode = PictureBoxSizeMode.StretchImage;
					break;
			}
		}

		/// <summary>
		/// Example: if the path mode reports "a.jpg" twice with the same write time, the second
		/// call returns early; once the file is rewritten its time differs and it reloads. bForce
		/// skips this check for transform changes.
		/// </summary>
		private void LoadPicture(string fileName, bool bForce)
		{
			DateTime oNewLastWriteTime = new DateTime();
			try
			{
				// A missing or unreadable file keeps the default DateTime, so repeated reports of
				// it compare equal and are skipped.
				if (!string.IsNullOrWhiteSpace(fileName) && File.Exists(fileName))
				{
					oNewLastWriteTime = File.GetLastWriteTime(fileName);
				}
			}
			catch (Exception)
			{
			}

			if (!bForce && currentFileName == fileName && oNewLastWriteTime == currentFileLastWriteTime)
			{
				return;
			}

			currentFileName = fileName;
			currentFileLastWriteTime = oNewLastWriteTime;

			if (!string.IsNullOrEmpty(fileName))
			{
				// TransformImage works on a clone, so the decoded image is disposed right after; a
				// stream that is not a valid image is ignored and the previous picture stays.
				this.host.GetService<ILayoutFileBackupStorage>().LoadAsync(fileName, (Stream stream, bool isFromFile) =>
				{
					try
					{
						Image newImage = Image.FromStream(stream);				
						TransformImage(newImage);
						newImage.Dispose();
					}
					catch (Exception)
					{
					}
				});
			}
			else
			{
				// An empty name shows the fallback image with the current transform.
				TransformImage(defaultImage);
			}
		}

		private void TransformImage(Image image)
		{
			// The transform is applied to a copy so the source image keeps its orientation and
			// each change of curTransform starts from the unrotated picture. While a fallback file is
			// missing or still loading there is no default image, and the box is left empty.
			var newImage = image?.Clone() as Image;
			switch (curTransform)
			{
				case PictureTransformMode.Rotate90:
					newImage?.RotateFlip(RotateFlipType.Rotate90FlipNone);
					break;
				case PictureTransformMode.Rotate180:
					newImage?.RotateFlip(RotateFlipType.Rotate180FlipNone);
					break;
				case PictureTransformMode.Rotate270:
					newImage?.RotateFlip(RotateFlipType.Rotate270FlipNone);
					break;
				case PictureTransformMode.FlipHorz:
					newImage?.RotateFlip(RotateFlipType.RotateNoneFlipX);
					break;
				case PictureTransformMode.FlipVert:
					// Rotating 180 degrees and then flipping horizontally gives a plain vertical
					// flip.
					newImage?.RotateFlip(RotateFlipType.Rotate180FlipX);
					break;
				default:
					break;
			}
			// The new image is set before the old one is disposed, so the box never holds a
			// disposed image.
			Image oldImage = picture.Image;
			picture.Image = newImage;
			picture.UpdateBaseSizeMode();
			oldImage?.Dispose();
		}

		/// <summary>
		/// Returns early when the name is unchanged and an image is loaded, so ApplySettings can
		/// call it every time.
		/// </summary>
		private void LoadDefaultImage(string newDefaultImageFileName)
		{
			if (newDefaultImageFileName == defaultImageFileName && defaultImage != null)
			{
				return;
			}

			if (defaultImage != null)
			{
				defaultImage.Dispose();
				defaultImage = null;
			}

			// Setting the stored write time to now makes the next LoadPicture comparison fail in
			// practice, so the view redraws even with an unchanged file name.
			currentFileLastWriteTime = DateTime.Now;

			defaultImageFileName = newDefaultImageFileName;
			if (!string.IsNullOrEmpty(defaultImageFileName))
			{
				// The fallback image arrives asynchronously; until then defaultImage is null and
				// an empty name shows nothing, and a decode failure leaves it null.
				this.host.GetService<ILayoutFileBackupStorage>().LoadAsync(defaultImageFileName, (Stream stream, bool isFromFile) =>
				{
					try
					{
						defaultImage = Image.FromStream(stream);
					}
					catch (Exception)
					{
					}
				});
			}
			else
			{
				if (defaultImage == null)
				{
					defaultImage = new Bitmap(Plr.Properties.Resources.imgNoChannel);
					defaultImageFileName = string.Empty;
				}
			}
		}

		/// <summary>
		/// Rebuilds view state from settings; called from the constructor, file drop, layout load
		/// and the properties dialog.
		/// </summary>
		private void ApplySettings()
		{
			updateTime = settings.UpdateTime;

			picture.BackColor = settings.BackColor;
			SetPictureSizeMode(settings.SizeMode);
			// The static transform value is applied at once; when TransformMode has a channel,
			// AdvanceTime later overrides it.
			var t = (PictureTransformMode)(Int32)settings.TransformMode.DefaultValue;
			if (t != curTransform) 
			{
				curTransform = t;
				LoadPicture(currentFileName, true);
			}
			string newChannelId = (settings.PathMode == PathModeSetting.Dynamic) ? settings.ChannelId : string.Empty;
			pathDynValue.ChannelId = newChannelId;

			// The old path mode is unsubscribed and stopped before its replacement starts, so its
			// late FileFound events no longer reach LoadPicture.
			if (pathMode != null)
			{
				pathMode.FileFound -= PathMode_FileFound;
				pathMode.Stop();
			}

			selectNewestDynValue.DynValueSettings = settings.SelectNewest;
			transformModeDynValue.DynValueSettings = settings.TransformMode;

			// Static mode uses FileName as the image itself with the built-in bitmap as fallback;
			// the other modes use FileName as the fallback shown when they give an empty name.
			LoadDefaultImage(settings.PathMode == PathModeSetting.Static ? string.Empty : settings.FileName);

			switch (settings.PathMode)
			{
				case PathModeSetting.Static:
					pathMode = new Mode.StaticMode(settings.FileName);
					break;
				case PathModeSetting.Dynamic:
					pathMode = new Mode.DynamicMode(settings.Pattern, settings.ChannelId);
					break;
				case PathModeSetting.MonitorFolder:
					pathMode = new Mode.MonitorFolderMode(settings.MonitorFolder, settings.FileExtension);
					break;
			}

			pathMode.FileFound += PathMode_FileFound;
			pathMode.Start();
		}

		private delegate void LoadPictureHandler(string fileName, bool bForce);
		/// <summary>
		/// Path modes may report from another thread, so the load is queued onto the picture's UI
		/// thread with BeginInvoke; otherwise it runs directly.
		/// </summary>
		private void PathMode_FileFound(string fileName)
		{
			if (picture.InvokeRequired && !picture.IsDisposed)
			{
				picture.BeginInvoke(new LoadPictureHandler(LoadPicture), fileName, false);
			}
			else
			{
				LoadPicture(fileName, false);
			}
		}

		#region IView implementation

		#region IDisposable Members

		/// <summary>
		/// The subscriptions and path mode are stopped first so no values or file reports arrive
		/// while the controls are torn down.
		/// </summary>
		public void Dispose()
		{
			dynValueSubscriptionManager.Dispose();

			if (pathMode != null)
			{
				pathMode.FileFound -= PathMode_FileFound;
				pathMode.Stop();
			}

			if (picture != null)
			{
				Image image = picture.Image;
				picture.MouseUp -= Picture_MouseUp;
				picture.DragEnter -= Picture_DragEnter;
				picture.DragDrop -= Picture_DragDrop;
				picture.Dispose();
				picture = null;

				// picture.Image is normally a TransformImage copy, but LoadFromXml can place
				// defaultImage itself in the box; that one is disposed only once, below.
				if (image != null && image != defaultImage)
				{
					image.Dispose();
				}
			}

			if (contextMenu != null)
			{
				contextMenu.Dispose();
				contextMenu = null;
			}

			if (defaultImage != null)
			{
				defaultImage.Dispose();
				defaultImage = null;
			}
		}

		#endregion

		/// <summary>
		/// The menu is built on the first right-click and reused; a locked view still shows it, but
		/// disabled.
		/// </summary>
		private void Picture_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (contextMenu == null)
				{
					contextMenu = new ContextMenuStrip();

					var emi = new ToolStripMenuItem(Plr.Properties.Resources.Properties + "...", Plr.Properties.Resources.ShowProperties, OnShowProperties);
					contextMenu.Items.Add(emi);
				}
				contextMenu.Enabled = !locked;
				contextMenu.Show(picture, new Point(e.X, e.Y));
			}
		}

		private void Picture_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Only the first dropped file is used, and dropping switches the view to Static mode
		/// whatever mode was set.
		/// </summary>
		private void Picture_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				var fileNames = e.Data.GetData(DataFormats.FileDrop) as string[];
				if ((fileNames == null) || (fileNames.Length == 0))
					return;

				this.settings.FileName = fileNames[0];
				this.settings.PathMode = PathModeSetting.Static;
				ApplySettings();
			}
		}

		protected void OnShowProperties(object sender, EventArgs e)
		{
			ShowProperties(picture.FindForm());
		}


		#endregion

		#region IMultiSourceView implementation

		public event EventHandler BeginDrag, EndDrag;

		public Control MainControl
		{
			get { return picture; }
		}

		public string ViewType
		{
			get { return PluginViewType; }
		}

		public string ViewName
		{
			get { return name; }
			set { name = value; }
		}

		public bool Locked
		{
			get { return locked; }
			set { locked = value; }
		}

		public bool Hidden
		{
			get { return hidden; }
			set { hidden = false; }
		}

		public bool Realtime
		{
			get { return realTime; }
			set { realTime = value; }
		}

		public TimeSpan UpdateTime
		{
			get
			{
				return updateTime;
			}
		}

		/// <summary>
		/// Skipped while realTime is false, between HandleBeginDrag and HandleEndDrag.
		/// </summary>
		public void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			if (!realTime)
			{
				return;
			}

			if (settings.PathMode == PathModeSetting.Dynamic)
			{
				string channelTextValue = pathDynValue.ReadString(advanceInfos);
				pathMode.SetTextChannelValue(channelTextValue);
			}

            // Read on every call, in every mode, and passed on to the path mode.
            pathMode.SelectNewest = (int)selectNewestDynValue.ReadPrevious(advanceInfos);

			// A static transform setting was already applied in ApplySettings, so only a
			// channel-driven transform is read here.
			if (!transformModeDynValue.Static)
			{
				var t = (PictureTransformMode)(Int32)transformModeDynValue.ReadPrevious(advanceInfos);
				if (t != curTransform) 
				{
					curTransform = t;
					LoadPicture(currentFileName, true);
				}
			}

		}

		public void AdvanceTime(long timeRef, bool bTimeResync)
		{
		}

		public void HandleBeginDrag()
		{
			realTime = false;
		}

		public void HandleEndDrag()
		{
			realTime = true;
		}

		protected void OnBeginDrag(EventArgs e)
		{
			BeginDrag?.Invoke(this, e);
		}

		protected void OnEndDrag(EventArgs e)
		{
			EndDrag?.Invoke(this, e);
		}

		#endregion

		#region IViewData Members

		public void OnChannelsUpdated()
		{
		}

		/// <summary>
		/// Writes the settings and then the print settings inside one SimplePicture element; with
		/// SaveInLayout set, the file is also passed to the backup service.
		/// </summary>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement(PluginViewType);
			
			settings.SaveToXml(xmlOut);

			// backup temporarily
			var backupStorage = this.host.GetService<ILayoutFileBackupSaving>();
			if (backupStorage != null && settings.SaveInLayout)
			{
				backupStorage.BackupFile(settings.FileName);
			}

			picture.PrintSettings.SaveToXml(xmlOut);

			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// Expects the parent node and reads everything from its SimplePicture child.
		/// </summary>
		public void LoadFromXml(XmlNode xmlIn)
		{
			xmlIn = xmlIn[PluginViewType];

			settings.LoadFromXml(xmlIn);

			// A Picture element with image data becomes the default image for FileName, and
			// SaveInLayout is switched on so the image stays stored with the layout.
			Image image = XmlHelper.LoadElementImage(xmlIn, "Picture", null);
			if (image != null)
			{
				if (ReferenceEquals(picture.Image, defaultImage))
				{
					picture.Image = image;
				}
				defaultImage?.Dispose();
				defaultImage = image;
				defaultImageFileName = settings.FileName;
				settings.SaveInLayout = true;

				// use the temp backup if this file is empty
				var backupStorage = this.host.GetService<ILayoutFileBackupStorage>();
				if (backupStorage != null)
				{
					// The Base64 text is decoded and registered under FileName, the same name
					// later passed to LoadAsync.
					byte[] backupData = Convert.FromBase64String(XmlHelper.LoadElementString(xmlIn, "Picture"));
					backupStorage.AddBackup(settings.FileName, backupData);
				}
			}

			picture.PrintSettings.LoadFromXml(xmlIn);

			// Runs last so the path mode starts with the fully loaded settings and print settings.
			ApplySettings();
			picture.UpdateBaseSizeMode();
		}

		#endregion

		#region IViewWithChannels

		public void AddChannel(string id)
		{ }

		public void GetChannels(System.Collections.Generic.List<string> channels)
		{
			this.dynValueSubscriptionManager.GetChannels(channels);
		}

		#endregion

		#region IViewWithProperties

		/// <summary>
		/// The setup control receives the live settings object; Save is subscribed only while the
		/// modal dialog is open, and each Save runs ApplySettings.
		/// </summary>
		public void ShowProperties(IWin32Window parent)
		{
			BeforePropertiesShown?.Invoke(null, this);

			var propDlg = new GenericViewProperties();
			IViewPreferencesNode setupNode =
				propDlg.AddNode(Plr.Properties.Resources.SimplePicture, Plr.Properties.Resources.npic_small, null, () => 
				new SimplePictureControl(settings, false, host), false);
			
			PropertiesShown?.Invoke(setupNode, this);
			
			setupNode.Nodes.Add(new PrintPropertiesNode(picture.PrintSettings));
			propDlg.Save += OnApplyProperties;
			using (ViewPropertiesForm dlg = new ViewPropertiesForm(propDlg))
			{
				dlg.ShowDialog(parent);
			}
			propDlg.Save -= OnApplyProperties;
		}

		public event DynamicPropertiesEventHandler BeforePropertiesShown,
			PropertiesShown,
			PropertiesApplied;

		private void OnApplyProperties(object sender, EventArgs e)
		{
			ApplySettings();

			PropertiesApplied?.Invoke(null, this);
		}

		#endregion

		#region static methods

		/// <summary>
		/// Builds the global preferences node from a fresh Settings, which starts from the registry
		/// defaults.
		/// </summary>
		public static IViewPreferencesNode CreatePreferencesNode(IViewHost host)
		{
			return new DynamicViewPropertiesNode(Plr.Properties.Resources.SimplePicture, Plr.Properties.Resources.npic_small, 
				() => new SimplePictureControl(new Settings(), true, host), false);
		}

		/// <summary>
		/// Print defaults come from the same registry section as the view.
		/// </summary>
		public static PrintColorSettings GetDefaultPrintSettings()
		{
			return new Shared.PicturePrintSettings(RegistrySection);
		}

		#endregion
	}
}
