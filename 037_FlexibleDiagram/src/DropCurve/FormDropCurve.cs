using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.PQU;
using FlexibleDiagram.Settings;
using qualelia.Client.View;

namespace FlexibleDiagram
{
    /// <summary>
    /// The wizard shown when several channels, a vector or a PQU signal are dropped: the curve page
    /// built for the dropped ids; OK saves the page, putting the new curve into the manager settings.
    /// </summary>
    internal class FormDropCurve : DialogForm
    {
        private readonly ControlCurves control;

        public FormDropCurve(ManagerSettings managerSettings, CurveSettings curveSettings, IViewHost3 host, PQUInfo info, List<string> dragIds, bool pquView)
            : base(curveSettings.Name, new Size(640, 520))
        {
            control = new ControlCurves(managerSettings, curveSettings, host, info, dragIds, pquView) { Dock = DockStyle.Fill };
            Controls.Add(control);
            control.BringToFront();
            control.LoadProperties();
        }

        /// <summary>False when the dropped objects give no curve to edit.</summary>
        public bool Valid => control.Valid;

        protected override void OnOK() => control.SaveProperties();
    }
}
