using System;
using System.IO;
using System.Reflection;
using qualelia.Logging;
using qualelia.Utility;

namespace qualelia.Client
{
	/// <summary>
	/// Makes the qualeliaCapture-CAM player assemblies of the installed player folder available to
	/// the client: Main calls LoadCaptureCAM before the main window and UnloadCaptureCAM after it;
	/// the view plug-in loader takes View.qualeliaCapture.dll from that folder when it holds one,
	/// so the plug-in matches the installed player.
	/// </summary>
	internal static class qualeliaCaptureCAMLoader
	{
		const string PlayerFolderName = "qualeliaCapture-CAM";
		static string s_playerFolder;

		static string PlayerFolder
		{
			get { return ClientPath.GetAbsolutePath(PlayerFolderName); }
		}

		public static void LoadCaptureCAM()
		{
			if (s_playerFolder != null)
				return;
			string folder = PlayerFolder;
			if (!Directory.Exists(folder))
			{
				qualeliaLogger.Log(Level.Debug, "qualeliaCapture-CAM player not installed: " + folder);
				return;
			}
			s_playerFolder = folder;
			AppDomain.CurrentDomain.AssemblyResolve += OnResolve;
			qualeliaLogger.Log(Level.Debug, "qualeliaCapture-CAM player folder: " + folder);
		}

		public static void UnloadCaptureCAM()
		{
			if (s_playerFolder == null)
				return;
			AppDomain.CurrentDomain.AssemblyResolve -= OnResolve;
			s_playerFolder = null;
		}

		/// <summary>The plug-in from the player folder, or null when the player holds none (then the Plugins copy is used).</summary>
		public static Assembly LoadCamViewPlugin(string fileName)
		{
			if (s_playerFolder == null)
				return null;
			string path = Path.Combine(s_playerFolder, fileName);
			if (!File.Exists(path))
				return null;
			try
			{
				return Assembly.LoadFrom(path);
			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(Level.Exception, "Loading " + path + " failed: " + ex.Message);
				return null;
			}
		}

		static Assembly OnResolve(object sender, ResolveEventArgs args)
		{
			string folder = s_playerFolder;
			if (folder == null)
				return null;
			string path = Path.Combine(folder, new AssemblyName(args.Name).Name + ".dll");
			return File.Exists(path) ? Assembly.LoadFrom(path) : null;
		}
	}
}
