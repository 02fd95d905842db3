// The DP sniffer browser's CPU combo is the S7 address book combo (iomadr) under the names the browser calls.
global using S7CpuComboBox = iomadr;

using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>The S7 address book combo's members under the names the DP sniffer browser gives them.</summary>
internal static class S7CpuComboBoxNames
{
    extension(iomadr)
    {
        /// <summary>Makes the combos' images and the address books they offer ready.</summary>
        public static void Initialize()
        {
            iomadr.InitArtwork();
            qualelia.Client.S7ProfibusAdbManager.Instance.ReadAdbFiles(false);
        }

        /// <summary>Puts an address book combo in place of <paramref name="cb"/> (iomadr.Retrofit).</summary>
        public static iomadr Attach(ComboBox cb) => iomadr.Retrofit(cb);
    }

    extension(iomadr combo)
    {
        /// <summary>The project type of the address books offered (ProjectTypeFilter).</summary>
        public S7ProjectType ProjectType
        {
            get => combo.ProjectTypeFilter;
            set => combo.ProjectTypeFilter = value;
        }

        /// <summary>The address book (CPU) chosen (AddressbookName; "" none).</summary>
        public string Type
        {
            get => combo.AddressbookName;
            set => combo.AddressbookName = value;
        }
    }
}
