using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace jallaNex
{
    // The file holder as the FM458 inspector (qualelia/Client/IoManager/GenUdp/Inspector.cs) names it: config_file is the
    // local folder of the copies, remote_config_path the server folder they come from; LoadConfigs lists the files of the
    // local folder (configs their paths, configNames their names) and Reload brings the copies up to date with the server
    // and lists them again.
    partial class SimadynFileHolder
    {
        protected readonly ArrayList configs = new ArrayList();
        protected readonly List<string> configNames = new List<string>();

        /// <summary>What was read from the listed files, by name; the files listed anew make it stale.</summary>
        protected readonly Hashtable cache = new Hashtable();

        protected string config_file
        {
            get { return m_clientpath; }
            set { m_clientpath = value; }
        }

        protected string remote_config_path
        {
            get { return servername; }
            set { servername = value; }
        }

        protected void LoadConfigs()
        {
            configs.Clear();
            configNames.Clear();
            if (string.IsNullOrEmpty(m_clientpath) || !Directory.Exists(m_clientpath))
                return;
            foreach (string file in Directory.GetFiles(m_clientpath))
            {
                configs.Add(file);
                configNames.Add(Path.GetFileNameWithoutExtension(file));
            }
        }

        /// <summary>Updates the copies from the server (again when forced) and lists them; true when they were read.</summary>
        public virtual bool Reload(bool force)
        {
            bool read = LoadFromServer(force);
            if (read)
                LoadConfigs();
            return read;
        }
    }
}
