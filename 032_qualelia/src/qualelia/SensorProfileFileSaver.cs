using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using cytaRio.Shared;

namespace qualelia
{
    /// <summary>
    /// Writes profiles of an editor into a folder, each into its own profile file named after it (with its protection),
    /// asking before a file is overwritten.
    /// </summary>
    public class SensorProfileFileSaver
    {
        public const string Extension = ".inSpectraProfile";

        private readonly List<ProfileBase> profiles;
        private readonly ProfileContainer container;

        public SensorProfileFileSaver(List<ProfileBase> profiles, ProfileContainer container)
        {
            this.profiles = profiles;
            this.container = container;
        }

        /// <summary>The files written (a profile whose file the user did not want overwritten is left out).</summary>
        public List<string> SaveProfilesWithDialogs(string folder)
        {
            var written = new List<string>();
            foreach (ProfileBase profile in profiles)
            {
                if (!container.Profiles.Contains(profile))
                    continue;
                string file = Path.Combine(folder, string.Join("_", profile.ProfileName.Split(Path.GetInvalidFileNameChars())) + Extension);
                if (File.Exists(file) && MessageBox.Show(file, profile.ProfileName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    continue;
                var protection = new CProtectedElementsOnlyProtectionManager();
                CProtectionScheme scheme = container.Protection.GetProtectionScheme(profile);
                if (scheme != null)
                    protection.AddProtectedElement(profile, scheme);
                new CExportInspectraProfilesToIO(new List<IProtectableElement> { profile }, protection).Export(file);
                written.Add(file);
            }
            return written;
        }
    }
}
