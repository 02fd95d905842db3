/*
 * Holds the server's port number and language and persists them in the XML file cytaRioServer.cfg,
 * which sits next to the assembly. Load starts from defaults and keeps them when the file or its
 * ServerConfiguration root is missing. If reading fails, it logs the error and falls back to
 * defaults. Save only edits an existing file with that root, updating or appending the two
 * elements. If the file or root is absent, Save writes nothing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;

using qualelia.Logging;
using qualelia.Utility;

namespace qualelia
{
	/// <summary>
	/// configuration of server, saved in cytaRioServer.cfg
	/// </summary>
	public class CServerConfig
	{
		public CServerConfig()
		{			
			Default();
		}		

		int m_serverPortNr;
		string m_Language;

		public int ServerPortNr
		{
			get { return m_serverPortNr; }
			// Clamps to the valid TCP port range 1..65535, so 0 becomes 1 and 70000 becomes 65535;
			// this also applies to values read in Load.
			set { m_serverPortNr = Math.Max(1, Math.Min(65535, value)); }
		}
		
		public string Language
		{ get { return m_Language; }
		  set { m_Language = value; }
		} 

		public void Default()
		{
			ServerPortNr = PdaCommDefaultSettings.ServerPort;
			m_Language = "";
		}

		#region serialization


		public static string Directory()
		{
			return Path.GetDirectoryName(typeof(CServerConfig).Assembly.Location);
		}
		

		public static CServerConfig Load()
		{
			CServerConfig ret = new CServerConfig();
			string path = Path.Combine(CServerConfig.Directory(), "cytaRioServer.cfg");
			
			// A missing file is not an error; the defaults set by the constructor are returned.
			if (!File.Exists(path)) return ret;			

			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(path);
				XmlNode configrootNode = doc["ServerConfiguration"];
				if (configrootNode == null) return ret;

				// Each read passes the current default value along to XmlHelper.
				ret.ServerPortNr = XmlHelper.LoadElementInt(configrootNode, "ServerPortNr", ret.ServerPortNr);
				ret.Language = XmlHelper.LoadElementString(configrootNode, "Language", ret.Language);
					
				return ret;
			}
			catch (Exception ex)
			{ 
				qualeliaLogger.Log(Level.Debug, String.Format("Error loading server configuration : {0}", ex.Message));

				// Resets both values, because the port may already have been assigned before a
				// later step threw.
				ret.Default();
			}
			
			return ret;
		}

		public void Save()
		{
			try
			{
				string path = Path.Combine(CServerConfig.Directory(), "cytaRioServer.cfg");

				XmlDocument doc = new XmlDocument();
				// Save never creates the file: if it does not exist, Load throws and the catch
				// only logs at Debug level.
				doc.Load(path);
				XmlNode configrootNode = doc["ServerConfiguration"];
				if (configrootNode == null) return;

				SaveValue(configrootNode, "ServerPortNr", ServerPortNr.ToString());	
				SaveValue(configrootNode, "Language", Language);

				doc.Save(path);

			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(Level.Debug, String.Format("Error writing server configuration : {0}", ex.Message));
			}
		}

		private void SaveValue(XmlNode configrootNode, string name, string value)
		{
			// Niederschreiben der Wertes mit einem XML-Wert 
			XmlNode node = configrootNode[name];
			// Existing elements are edited in place, so other content of the file survives a save.
			if (node != null)
				node.InnerText = value;
			else			
				XmlHelper.AddElement(configrootNode, name, value);				
		}


		#endregion
	}
}
