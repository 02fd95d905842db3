/*
 * Lazily created singleton that loads the FM458 configuration set and publishes it to iocwd. The
 * first access to Instance builds it, registers it as iocwd's config provider and loads the
 * configs. Each successful Reload hands the new configs to iocwd and empties the cache.
 */
namespace qualelia.Client.IoManager.GenUdp
{
    using System.Windows.Forms;
    using qualelia.Utility;

    internal class Inspector : iomur
    {
        protected static Inspector instance;

        public static Inspector Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Inspector();
                    iocwd.ConfigProvider = instance;
                }
                return instance;
            }
        }

        protected Inspector()
        {
            config_file = ClientPath.GetAbsolutePath("FM458");
            remote_config_path = "%serverpath%FM458";
            base.LoadConfigs();
        }

        public override bool Reload(bool force)
        {
            bool b = base.Reload(force);
            if (b)
            {
                iocwd.SetConfigurations(configs, configNames);
                cache.Clear();
            }
            return b;
        }

        public static string CombinePath(string name, string folder)
        {
            return folder + "\\" + name;
        }

        public static string RemoveFolder(string path, string folder)
        {
            // Expects path to start with folder plus one separator, the inverse of CombinePath:
            // for dir\a.cfg and dir, 4 characters are dropped, leaving a.cfg.
            return path.Remove(0, folder.Length + 1);
        }
    }
}
