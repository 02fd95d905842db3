/*
 * Loads, saves and clones the client settings, picks the config file from the command line and
 * builds desktop shortcuts that start the client with another config. SetConfigurationFileName
 * must run first, because ReadCfg, WriteCfg and CreateShortcut all use the static file name it
 * stores. ReadCfg parses the XML into a fresh instance over the constructor defaults. WriteCfg
 * serializes the same set of values, with the two static save-password flags kept through Profiler
 * instead of the file. CreateShortcut writes the config into a new folder, either switching this
 * client to that folder or copying into it, and points a desktop link at it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;

using qualelia.Logging;
using qualelia.Utility;

namespace qualelia.Client
{
	/// <summary>
	/// Configuration containing all info to write to / read from config file
	/// </summary>
	[Serializable]
	public partial class ClientConfiguration : ICloneable
	{
		/// <summary>
		/// Sets the defaults that ReadCfg falls back on when the file is missing or unreadable, and
		/// that LoadFromXml keeps for any element it does not find. The HD server defaults to an
		/// empty host on port 9180.
		/// </summary>
		public ClientConfiguration()
		{
			ServerInfo = new ServerInfo();
			AutoReconnect = true;
            HdServerInfo = new ServerInfo("", 9180);
            Monitor = 0;
            FormPlacement = "";
            LayoutFile = ClientPath.GetAbsolutePath("CurrentLayout.lay");
            ActiveXConfig = new ActiveXConfiguration();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Makes a deep copy by round-tripping the object graph through BinaryFormatter in memory.
        /// Every referenced field type must therefore be serializable, or Serialize throws. The
        /// static password flags are not instance state, so the copy shares them.
        /// </summary>
        public ClientConfiguration Clone()
        {
            ClientConfiguration ret;
            MemoryStream mem = new MemoryStream();
            BinaryFormatter form = new BinaryFormatter();
            form.Serialize(mem, this);
            // The stream must be rewound after writing, or Deserialize would start reading at the
            // end.
            mem.Position = 0;
            ret = (ClientConfiguration)form.Deserialize(mem);

            return ret;
        }

		public ServerInfo ServerInfo;
		public bool AutoReconnect;
        public ServerInfo HdServerInfo;

        public int Monitor;

        public string FormPlacement;
        public string LayoutFile;
        /// <summary>
        /// Static, so these flags belong to the whole process rather than one instance. ReadCfg and
        /// WriteCfg read and write them through Profiler, not through the XML file.
        /// </summary>
        public static bool SavePasswordPda;
        public static bool SavePasswordHd;
        public ActiveXConfiguration ActiveXConfig;

        // ---------- get/set methods -------------
        static private string cfgFileName;   
        static public string CfgFileName
        {
            get { return cfgFileName; }
        }

        static public string GetDefaultCfgFileName()
        {
            return ClientPath.GetAbsolutePath("cytaRioClient.cfg");
        }

        /// <summary>
        /// Scans the arguments for the first one starting with /config: (case-insensitive) and
        /// stops there. For example, /config:"dir\a.cfg" yields dir\a.cfg after the 8-character
        /// prefix and the surrounding quotes are stripped. An existing file is used as given. For a
        /// missing file its directory is created and the name is still taken. If creating the
        /// directory throws, an error box is shown and the default name stays. With no such
        /// argument the default file name is kept.
        /// </summary>
        static public void SetConfigurationFileName(string[] args)
        {
            cfgFileName = GetDefaultCfgFileName();
            for (int argNr = 0; argNr < args.Length; argNr++)
            {
                string argUpper = args[argNr].ToUpper();
                if (argUpper.StartsWith("/CONFIG:"))
                {
                    // The name is cut from the original argument, so only the prefix test ignores
                    // case and the path keeps its spelling.
                    string filename = args[argNr].Substring(8, argUpper.Length - 8);
                    if (filename.StartsWith("\""))
                        filename = filename.Remove(0, 1);
                    if (filename.EndsWith("\""))
                        filename = filename.Remove(filename.Length - 1, 1);

                    //now search for existing filename
                    if (File.Exists(filename))
                    {
                        cfgFileName = filename;
                        break;
                    }
                    else
                    {
                        try
                        {
                            string dirName = System.IO.Path.GetDirectoryName(filename);
                            Directory.CreateDirectory(dirName);
                            cfgFileName = filename;
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(qualelia.Shared.Res_Client._(qualelia.Shared.Res_Client.ErrCannotFindConfigFile, filename),
                                "",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break; // following arguments are ignored
                    }
                }
            }

            // Runs after every branch, so the root path always follows the directory of whichever
            // config file was chosen.
            ClientPath.SetRootPath(System.IO.Path.GetDirectoryName(cfgFileName));
        }
		
		// ------------ implementation methods -------------

        // Read the configuration from the config file
        static public ClientConfiguration ReadCfg()
        {
            SavePasswordPda = Profiler.ReadProfileBool("", "SavePassword", false);
            SavePasswordHd = Profiler.ReadProfileBool("", "SavePasswordHd", false);

            if (File.Exists(CfgFileName))
            {
                try
                {
                    using (FileStream fs = File.Open(CfgFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(fs);
                        ClientConfiguration config = new ClientConfiguration();
                        // Loading onto a freshly constructed object means any element absent from
                        // the file keeps its constructor default.
                        config.LoadFromXml(doc);
                        return config;
                    }
                }
                catch (Exception ex)
                {
                    qualeliaLogger.Log(Level.Exception, qualelia.Shared.Res_Client._(qualelia.Shared.Res_Client.ErrorLoadCfg, ex.Message));
                }
            }
            //IF this has failed, return defaults.
            return new ClientConfiguration();
        }

        /// <summary>
        /// FileMode.Create truncates an existing file. The Profiler writes happen before the try,
        /// so only file and XML errors are caught; they are logged and reported as false.
        /// </summary>
        public bool WriteCfg()
        {
            Profiler.WriteProfileBool("", "SavePassword", SavePasswordPda);
            Profiler.WriteProfileBool("", "SavePasswordHd", SavePasswordHd);
            try
            {
                //Open file for writing
                using (FileStream fs = File.Open(CfgFileName, FileMode.Create))
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.Indent = true;
                    using (XmlWriter writer = XmlWriter.Create(fs, settings))
                    {
                        SaveToXml(writer);
                    }
                }
            }
            catch (Exception ex)
            {
                qualeliaLogger.Log(Level.Exception, qualelia.Shared.Res_Client._(qualelia.Shared.Res_Client.ErrorSaveCfg, ex.Message));
                return false;
            }
            return true;
        }

						
        // Save the configuration to XML

        protected void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("ClientConfiguration");
            writer.WriteStartElement("Servers");
            writer.WriteStartElement("Server");
            SaveServerInfo(writer, this.ServerInfo, SavePasswordPda);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("HdServers");
            writer.WriteStartElement("HdServer");
            SaveServerInfo(writer, this.HdServerInfo, SavePasswordHd);
            writer.WriteEndElement();
            writer.WriteEndElement();
            XmlHelper.AddElement(writer, "Monitor", this.Monitor);
            XmlHelper.AddElement(writer, "FormPlacement", this.FormPlacement);

                       
            writer.WriteEndElement(); 
        }
        /// <summary>
        /// Writes one server entry. Without savePassword the password is left out of the file
        /// but kept for the running client.
        /// </summary>
        private static void SaveServerInfo(XmlWriter writer, ServerInfo info, bool savePassword)
        {
            string password = info.Password;
            try
            {
                if (!savePassword)
                    info.Password = "";
                info.SaveToXml(writer);
            }
            finally
            {
                // Runs in finally so the in-memory password comes back even if the server's
                // SaveToXml throws.
                info.Password = password;
            }
        }

        // Load the configuration from XML

        protected void LoadFromXml(XmlNode rootNode)
        {
            // Passed an XmlDocument, this indexer finds the root element. A file with another root
            // is ignored and leaves all defaults.
            XmlNode configNode = rootNode["ClientConfiguration"];
            if (configNode == null)
                return;
            XmlNode servers = configNode["Servers"];
            if (servers != null)
            {
                XmlNode server = servers["Server"];
                if (server != null)
                    this.ServerInfo.LoadFromXml(server);
            }
            XmlNode hdServers = configNode["HdServers"];
            if (hdServers != null)
            {
                XmlNode hdServer = hdServers["HdServer"];
                if (hdServer != null)
                    this.HdServerInfo.LoadFromXml(hdServer);
            }
            // The current value is passed as the fallback for a missing element, so the
            // constructor default survives.
            this.Monitor = XmlHelper.LoadElementInt(configNode, "Monitor", this.Monitor);
            this.FormPlacement = XmlHelper.LoadElementString(configNode, "FormPlacement", this.FormPlacement);                       
        }

        /// <summary>
        /// Makes a named config folder under basePath, asking before reusing an existing one, and
        /// then puts a desktop link to the client with /config:"&lt;folder&gt;\cytaRioClient.cfg".
        /// This is the same form SetConfigurationFileName parses. Any exception, including a failed
        /// file copy, ends in an error box over parentForm.
        /// </summary>
        public void CreateShortcut(Control parentForm, string name, string basePath, bool bSwitch)
        {
            try
            {
                string configPath = System.IO.Path.Combine(basePath, name);
                // create directory and/or ask for overwrite
                if (Directory.Exists(configPath))
                {
                    if (MessageBox.Show(parentForm, qualelia.Shared.Res_Client._(qualelia.Shared.Res_Client.ShortcutOverwrite, name), "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                        return;
                }
                else
                    Directory.CreateDirectory(configPath);

                // save configuration
                string newConfigFilePath;
                // Switching moves this running client to the new folder: the static file name, the
                // root path and the layout file name all point there before writing. The layout
                // file itself is not copied in this branch.
                if (bSwitch)
                {
                    ClientPath.SetRootPath(configPath);
                    cfgFileName = System.IO.Path.Combine(configPath, "cytaRioClient.cfg");
                    newConfigFilePath = cfgFileName;
                    LayoutFile = ClientPath.GetAbsolutePath(System.IO.Path.GetFileName(LayoutFile));
                    WriteCfg();
                }
                else
                {
                    // Without switching, the current file is rewritten in place and then copied,
                    // together with an existing layout file, into the new folder. The client keeps
                    // its current file.
                    WriteCfg();
                    newConfigFilePath = System.IO.Path.Combine(configPath, "cytaRioClient.cfg");
                    File.Copy(cfgFileName, newConfigFilePath, true);
                    if (File.Exists(LayoutFile))
                        File.Copy(LayoutFile, System.IO.Path.Combine(configPath, "CurrentLayout.lay"), true);
                }

                // create client shortcut
                string appPath = Application.ExecutablePath;
                string shortcutFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), name + ".lnk");
                Shortcut shortcut = new Shortcut(shortcutFile);
                shortcut.TargetPath = appPath;
                shortcut.Arguments = "/config:\"" + newConfigFilePath + "\"";
                shortcut.WorkingDirectory = System.IO.Path.GetDirectoryName(appPath);
                shortcut.IconLocation = appPath;
                shortcut.ShowWindow = 0;
                shortcut.Save();
             }
            catch (Exception ex)
            {
                MessageBox.Show(parentForm, ex.Message, parentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
    }
}
