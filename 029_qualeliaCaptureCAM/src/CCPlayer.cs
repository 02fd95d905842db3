/*
 * A user control offers a player interface (commands, login, zoom, rotation, overlay, export,
 * sequences, synchronization and events). Its members store values in fields or return fixed
 * results, and its visible content is a CCErrorPresenter that fills it. At construction the
 * presenter shows the localized "PlayerNotInstalled" message, formatted with
 * RequiredPlayerVersion. Static Initialize sets process-wide flags and creates the lock and the
 * address cache, which the static constructor leaves null. Disposal runs Dispose, then
 * ReleasePlayer, then DisposePlayer, whose body runs only once.
 */
namespace qualelia.CaptureCAM
{
	using System;
	using System.Collections.Generic;
	using System.Net.Sockets;

	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Net.NetworkInformation;
	using qualelia.CaptureCAM.Utility;


	public class CCPlayer : System.Windows.Forms.UserControl
	{

		// settings
		public static System.Collections.Generic.Dictionary<string, bool> ServerAddressIsV4Cache = null;
		public static object ServerVersionCacheLock = null;
		public static bool PlayerInstalled = false;
		public static string RequiredPlayerVersion = null;
		public static bool IsActiveX = false;

		/// <summary>
		/// Set by DisposePlayer so that its body runs only once. It is protected so that subclasses
		/// can test it.
		/// </summary>
		protected bool bDisposed = false;

		// playback parameters
		private CCPlayerCommand cmd = CCPlayerCommand.Stop;
		private string serverAddress = "";
		private string sourceName = "";
		private string userName = null;
		private string password = null;
		private bool bKeyFramesOnly = false;
		/// <summary>
		/// This field is private and nothing here sets it true, so ActualKeyFramesOnly equals
		/// KeyFramesOnly in this class.
		/// </summary>
		private bool bForcedKeyFrameOnly = false;

		private qualelia.CaptureCAM.StreamMode liveStreamMode = StreamMode.Main;
		private qualelia.CaptureCAM.StreamMode actLiveStreamMode = StreamMode.Auto;

		// gui
		private CCErrorPresenter errorPresenter;
		private bool bKeepAR = true;

		private VideoFormat format = null;
		private Point zoomCenter = new Point(0, 0);
		/// <summary>
		/// A value of -1 marks the unzoomed state. SetZoom stores 1.0 as -1 and ZoomFactor returns
		/// the absolute value, so an unzoomed player reads 1.
		/// </summary>
		private double zoomFactor = -1;
		private CCPlayerStatus status = CCPlayerStatus.Stopped;
		private System.EventHandler statusChanged;
		private System.EventHandler commandCompleted;
		private long gotoTimeCode = 0;
		private double replaySpeed = 1.0;

		// image adjustment, color, overlay & rotation
		private CImageAdjustment imageAdj;
		private CImageOverlay imageOverlay;
		private System.EventHandler redrawOverlay;

		private System.EventHandler exportFileDeleted;
		private int iRotation = 0;
		private bool bFlip = false;
		private System.EventHandler defaultDisplayLoaded;

		private bool bGotoCompleteOnError = false;

		private bool bShowDebugInfo = false;

		/// <summary>
		/// Recreates the lock and the cache on every call, so calling it again discards earlier
		/// cache entries. It must run before anything uses those statics, because they start out
		/// null.
		/// </summary>
		public static void Initialize(bool bActiveX, string logPath, bool bPlayerInstalled, 
									 string requiredVersion, string layoutFileName)
		{
			IsActiveX = bActiveX;
			PlayerInstalled = bPlayerInstalled;
			RequiredPlayerVersion = requiredVersion;

			ServerVersionCacheLock = new object();
			ServerAddressIsV4Cache = new System.Collections.Generic.Dictionary<string, bool>();
		}

		/// <summary>
		/// Forwards to the full overload with a null layout file name.
		/// </summary>
		public static void Initialize(bool bActiveX, string logPath, bool bPlayerInstalled,
									 string requiredVersion)
		{
			Initialize(bActiveX, logPath, bPlayerInstalled, requiredVersion, null);
		}




		public static void Uninitialize()
		{	}

		/// <summary>
		/// A connection succeeds only if some process accepts TCP over IPv4 on that port. Any
		/// exception, such as a bad address, a refused connection or a timeout, gives false.
		/// </summary>
		public static bool IsQualeliaServer(string address)
		{
			// check that the port is in use, hopefully by qualelia server

			Socket s = null;
			try
			{
				s =  new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				s.Connect(address, 14809);                              // NOTE THAT PORT 14809 (imgsrv LISTEN_PORT) IS HARDCODED HERE
				s.Close(1000);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Always returns false with both outputs set to 0.
		/// </summary>
		public static unsafe bool GetStartAndEndTimeOfFile(string fileName, ref long startTime, ref long endTime)
		{
			startTime = 0;
			endTime = 0;
			return false;
		}

		public unsafe CCPlayer()
		{
			// If any setup step throws, the finally block disposes the base control so the
			// exception does not leave a half-built control behind.
			bool failed = true;

			try
			{
				serverAddress = "";
				sourceName = "";
				cmd = CCPlayerCommand.Stop;
				bShowDebugInfo = false;
				liveStreamMode = StreamMode.Main;
				actLiveStreamMode = StreamMode.Auto;
				
				// gui
				bKeepAR = true;

				gotoTimeCode = 0;
				replaySpeed = 1.0;
				zoomFactor = -1;
				zoomCenter = new Point(0, 0);
				status = CCPlayerStatus.Stopped;
				format = null;

				// The presenter is docked to fill the whole player, and DisplayBounds reports its
				// bounds.
				errorPresenter = new CCErrorPresenter();
				errorPresenter.Dock = System.Windows.Forms.DockStyle.Fill;

				this.Controls.Add(errorPresenter);

				imageAdj = new CImageAdjustment(this, null);
				imageOverlay = new CImageOverlay(this, null);

				// The message is shown at once with image index 0. If Initialize has not run,
				// RequiredPlayerVersion is still null here.
				errorPresenter.SetErrorText(Localizer.Format("PlayerNotInstalled", RequiredPlayerVersion), 0);
				this.BackColor = Color.Black;
				CreateControl();
				failed = false;
			}
			finally
			{
				if (failed)
					base.Dispose(true);
			}
		}

		public System.Guid Id
		{ 
			get
			{
				return new Guid();
			}
		}

		public string TargetBuildPlatform
		{
			get
			{
				return "";
			}
			set
			{
			}
		}

		public CCPlayerCommand Command
		{
			get { return cmd; }
			set { cmd = CCPlayerCommand.Stop; }
		}

		public string ServerAddress
		{
			get { return serverAddress; }
			set { serverAddress = value; }
		}

		public string SourceName
		{
			get { return sourceName; }
			set { sourceName = value; }
		}

		public bool KeyFramesOnly
		{
			get { return bKeyFramesOnly; }
			set { bKeyFramesOnly = value; }
		}

		/// <summary>
		/// True when either the requested or the forced key-frame-only flag is set.
		/// </summary>
		public bool ActualKeyFramesOnly
		{
			get { return bKeyFramesOnly || bForcedKeyFrameOnly; }
		}

		public bool KeepAspectRatio
		{
			get { return bKeepAR; }
			set { bKeepAR = value; }
		}

		public long GotoTimeCode
		{
			get { return gotoTimeCode; }
			set { gotoTimeCode = value; }
		}

		public double ReplaySpeed
		{
			get { return replaySpeed * 100; }
			set { replaySpeed = value; }
		}

		public bool GotoCompleteOnError
		{
			get { return bGotoCompleteOnError; }
			set { bGotoCompleteOnError = value; }
		}

		public string UserName { get { return userName; } }

		public string Password { get { return password; } }

		public LoginData LoginData { get { return null; } }

		public bool ServerIsV4 { get { return true; } } 

		public void SetLogin(LoginData logindata)
		{ }

		public void SetLogin(string userName, string password)
		{
			this.userName = userName;
			this.password = password;
		}

		public event System.EventHandler<CCLoginEventArgs> LoginChanged
		{ add { } remove { } }

		public event System.EventHandler ExportFileDeleted
		{ 
			add { exportFileDeleted += value; }
			remove { exportFileDeleted -= value; }
		}

		public void Seek(int nrFrames)
		{			
		}

		public bool WaitGotoComplete(int timeoutInMs)
		{
			return true;
		}

		public bool Pause()
		{
			return Pause(null);
		}

		public bool Pause(System.ValueType pauseTime)
		{
			return true;
		}

		public bool Resume(double speed)
		{
			return true;
		}

		public void StartReplay(double rspeed)
		{	
		}

		public void InitStatusPaused()
		{
		}

		#region IIImageView Members

		/// <summary>
		/// Minimum size to show the whole image.
		/// </summary>
		public Rectangle ZoomRectangle
		{
			get
			{
				// The image size is taken from the control's own width and height.
				return new Rectangle(0, 0, ImageWidth, ImageHeight);
			}
	 
		}

		public Point ZoomCenter
		{
			get
			{
				return zoomCenter;
			}
		}

		public double ZoomFactor
		{
			get
			{
				return Math.Abs(zoomFactor);
			}
		}

		/// <summary>
		/// Example: SetZoom(p, 1.0) stores -1 and ZoomFactor reads 1. SetZoom(p, 2.5) stores 2.5
		/// unchanged.
		/// </summary>
		public void SetZoom(Point zoomCenter, double zoomFactor)
		{
			this.zoomFactor = zoomFactor == 1.0 ? -1 : zoomFactor;
			this.zoomCenter = zoomCenter;
		}


		#endregion IIImageView Members

		#region IImage Members

		public VideoFormat Format
		{
			get
			{
				return format;
			}
		}

		/// <summary>
		/// Reports the control's width, so ImageWidth and ImageHeight follow resizes of the player.
		/// </summary>
		public int ImageWidth
		{
			get
			{
				return this.Width;
			}
		}

		public int ImageHeight
		{
			get
			{
				return this.Height;
			}
		}

		public CImageAdjustment ImageAdjustment
		{
			get { return imageAdj; }
		}

		public bool IsImageAdjustmentSupported
		{
			get 
			{
				return true;
			}
		}

		public int Rotation
		{
			get { return iRotation; }
			set
			{ 
				iRotation = value;
			}
		}

		public bool Flip
		{
			get { return bFlip; }
			set
			{
				bFlip = value;
			}
		}

		public event System.EventHandler DefaultDisplayLoaded
		{ 
			add { defaultDisplayLoaded += value;}
			remove { defaultDisplayLoaded -= value;}
		}

		public object GetProperty(string name)
		{
			return null;
		}

		public void SetProperty(string name, object value)
		{
		}

		#endregion IImage Members

		#region IImageOverlay interface implementation
    
		public CImageOverlay ImageOverlay
		{
			get { return imageOverlay; }
		}

		public Rectangle DisplayBounds
		{
			get { return errorPresenter.Bounds; }
		}

		public event System.EventHandler RedrawOverlay
		{ 
			add{ redrawOverlay += value; }  
			remove{ redrawOverlay -= value; }
		}

		#endregion IImageOverlay Members

		#region ISearchVideo Members

		public CCSequence GetSequence(string name)
		{
			return null;
		}
		public List<CCSequence> GetSequences(string nameFilter, long beginFilter, long endFilter)
		{
			return null;
		}

		public List<CCSequence> GetSequences()
		{
			// Passes no name filter and the full range from 0 to long.MaxValue.
			return GetSequences(null, 0, long.MaxValue);
		}

		#endregion ISearchVideo Members

		public long CurrentTimeCode
		{
			// Reports the last value set through GotoTimeCode.
			get { return gotoTimeCode; }
		}

		/// <summary>
		/// Returns the frame interval of the source.
		/// </summary>
		public long FrameDuration
		{
			get
			{
				// Reads the field once into a local, so the null check and the access use the same
				// object.
				VideoFormat vf = format;
				if (vf != null)
					return vf.FrameDuration;
				return 0L;
			}
		}

		/// <summary>
		/// Returns the current CaptureCAM player state.
		/// </summary>
		public CCPlayerStatus Status
		{
			get
			{
				return status;
			}
		}

		public event System.EventHandler StatusChanged
		{ 
			add { statusChanged += value; }
			remove { statusChanged -= value; }
		}

		public event System.EventHandler<CCStatusChangedEventArgs> StatusChangedEx
		{ add { } remove { } }

		public event System.EventHandler<CCCommandChangedEventArgs> CommandChanged
		{ add { } remove { } }

		public event System.EventHandler CommandCompleted
		{ 
			add { commandCompleted += value; }
			remove { commandCompleted -= value; }
		}

		public event System.EventHandler EosReached
		{ add { } remove { } }

		public event System.EventHandler VideoFormatChanged
		{ add { } remove { } }

		public event System.EventHandler SpeedChanged
		{ add { } remove { } }

		public event System.EventHandler KeyFramesOnlyChanged
		{ add { } remove { } }

		public void ShowLogFile()
		{
		}

		public override string ToString()
		{
			 // Joins with a backslash, so server "srv" and source "cam1" give srv\cam1.
			 return serverAddress + "\\" + sourceName;  
		}

		public bool IsExportAllowed()
		{
			return true;
		}

		public bool Export(string destinationFileName, long begin, long end, ICCExportProgress callback)
		{
			return false;
		}

		public Bitmap GetCurrentImage()
		{
			return null;
		}

		public void GetErrorImageAndText(ref Image errorImage, ref string errorText)
		{
			// Delegates to the presenter, which returns the camera picture and the current
			// message.
			errorPresenter.GetErrorImageAndText(ref errorImage, ref errorText);
		}

		public void ToggleShowDebugInfo()
		{
			bShowDebugInfo = !bShowDebugInfo;
		}

		public void ResetDebugInfoCounters()
		{

		}

		public Guid PreferredSynchronizationMaster
		{
			get
			{	
				return Guid.Empty;	}
			set
			{		}
		}

		public bool IsSynchronizationMaster
		{
			get
			{	
				return false;	}
		}

		public bool CanBeSynchronizationMaster
		{
			get
			{	return false;	}
		}

		public void ForceSynchronizationUpdate()
		{	
		}

		public event EventHandler SynchronizationUpdated	
		{ add{} remove{} }

		public StreamMode LiveStreamMode
		{
			get { return liveStreamMode; }
		}

		public StreamMode ActualLiveStreamMode
		{
			get { return actLiveStreamMode; }
		}

		public CCPlayerLiveStream LiveStreamSelection
		{
			get { return CCPlayerLiveStream.Main; }
			set { }
		}

		public int CurrentLiveStream { get { return 0; } }

		public CCLiveStreamData[] LiveStreams { get { return null; } }

		public bool IsPTZAllowed()
		{
			return false;
		}

		private void ReleasePlayer()
		{		
			DisposePlayer();
		}

		/// <summary>
		/// bDisposed makes a second call do nothing.
		/// </summary>
		protected void DisposePlayer()
		{
			if (!bDisposed)
			{
				bDisposed = true; //allow this function just once

				Command = CCPlayerCommand.Stop;
			}
		}

		/// <summary>
		/// The explicit path releases the player, and the finally block still disposes the base if
		/// that throws. The finalizer path only calls the base.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleasePlayer();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Starts every static at its default. Initialize must be called to create the cache and
		/// the lock.
		/// </summary>
		static CCPlayer()
		{
			ServerAddressIsV4Cache = null;
			ServerVersionCacheLock = null;
			PlayerInstalled = false;
			RequiredPlayerVersion = null;
			IsActiveX = false;
		}

	}
} // qualelia.CaptureCAM
