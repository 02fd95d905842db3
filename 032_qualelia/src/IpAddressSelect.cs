using System.Net;
using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Picks a network adapter of the server and an IP address: the adapters come from the server's
/// network configuration (ioma: NetworkConfiguration; null empties the list), the address is
/// typed (ioma: string; invalid text is shown red) and iomb is the chosen adapter's name.
/// ioma takes a configuration or a text (the obfuscated class overloads it by type), so it is one
/// property of a value that converts from both; it is a class so that null stays a plain null.
/// </summary>
public class IpAddressSelect : UserControl
{
    /// <summary>A setting ioma takes: the network configuration or the address text.</summary>
    public sealed class Setting
    {
        internal readonly NetworkConfiguration Configuration;
        internal readonly string Text;

        private Setting(NetworkConfiguration configuration, string text) { Configuration = configuration; Text = text; }

        public static implicit operator Setting(NetworkConfiguration configuration) { return new Setting(configuration, null); }
        public static implicit operator Setting(string text) { return new Setting(null, text ?? ""); }
        public static implicit operator string(Setting s) { return s?.Text ?? ""; }
    }

    private readonly ComboBox adapters = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
    private readonly TextBox address = new TextBox { Dock = DockStyle.Top };

    public IpAddressSelect()
    {
        Controls.Add(address);
        Controls.Add(adapters);
        Height = adapters.Height + address.Height + 4;
        address.TextChanged += (s, e) =>
        {
            IPAddress parsed;
            address.ForeColor = address.Text.Length == 0 || IPAddress.TryParse(address.Text, out parsed) ? System.Drawing.SystemColors.WindowText : System.Drawing.Color.Red;
        };
    }

    public Setting ioma
    {
        get { return address.Text; }
        set
        {
            if (value == null || value.Text == null)
                Fill(value?.Configuration);
            else
                address.Text = value.Text;
        }
    }

    /// <summary>Name of the chosen adapter; empty when none is chosen.</summary>
    public string iomb
    {
        get { return (adapters.SelectedItem as NetworkAdapter)?.ToString() ?? ""; }
    }

    /// <summary>The network configuration the adapters came from.</summary>
    public NetworkConfiguration Configuration { get; private set; }

    private void Fill(NetworkConfiguration configuration)
    {
        Configuration = configuration;
        adapters.Items.Clear();
        if (configuration?.Adapters == null)
            return;
        foreach (NetworkAdapter adapter in configuration.Adapters)
            adapters.Items.Add(adapter);
        if (adapters.Items.Count > 0)
            adapters.SelectedIndex = 0;
    }
}
