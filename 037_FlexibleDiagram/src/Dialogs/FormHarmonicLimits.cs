using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;

namespace FlexibleDiagram
{
    /// <summary>
    /// Chooses the limits a PQU harmonic curve is coloured by (none, the server's, custom); OK makes
    /// the curve's colours follow the PQU limits.
    /// </summary>
    internal class FormHarmonicLimits : DialogForm
    {
        private readonly CurveSettings settings;
        private readonly ComboBox cbLimitType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };

        public FormHarmonicLimits(IViewHost3 host, CurveSettings settings, ManagerSettings managerSettings)
            : base(settings.Name, new Size(280, 90))
        {
            this.settings = settings;
            foreach (LimitType t in new[] { LimitType.NoLimits, LimitType.ServerLimits, LimitType.CustomLimits })
                cbLimitType.Items.Add(t);
            cbLimitType.SelectedItem = settings.PQUSettings.LimitType;
            Controls.Add(cbLimitType);
            cbLimitType.BringToFront();
        }

        protected override void OnOK()
        {
            settings.PQUSettings.LimitType = (LimitType)cbLimitType.SelectedItem;
            settings.DynamicColors = DynamicColorType.PQULimits;
        }
    }
}
