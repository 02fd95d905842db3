using System;
using System.IO;
using qualelia.Logging;

namespace qualelia.Client
{
	partial class ibacg
	{
		/// <summary>The printer singleton as the view host and the recorder hand it out (same as instance).</summary>
		public static ibacg ibaa
		{
			get { return _instance; }
		}

		/// <summary>
		/// Removes the obsolete print settings file cytaRioPrint.cfg at program end: the settings
		/// now travel with the layout (ReadXml/WriteXml), so the old file is no longer read.
		/// </summary>
		public void ibab()
		{
			try
			{
				if (File.Exists(_configFile))
					File.Delete(_configFile);
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Could not delete {0}: {1}", _configFile, ex.Message);
			}
		}
	}
}
