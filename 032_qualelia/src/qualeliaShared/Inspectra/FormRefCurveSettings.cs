/*
 * Builds a modal list of the curves it is given, one line per curve, under a title taken from the
 * manager and the module. It closes with OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;

namespace qualeliaShared.Inspectra
{
    /// <summary>
    /// Shows the reference curves the manager (FormManageReferenceCurves) read from the server, per module number,
    /// for the module whose page opened it.
    /// </summary>
    internal class FormRefCurveSettings : Form
    {
        private readonly ListBox curves = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public FormRefCurveSettings(object module, Dictionary<int, List<InspectraEnvelopeHolder>> envelopes, FormManageReferenceCurves manager)
        {
            // The title is the manager's text, or the fallback text when there is no manager, and
            // the module's name is added only when the module is an iocalv.
            this.Text = (manager?.Text ?? "Reference curves") + (module is iocalv m ? " - " + m.Name : "");
            this.ClientSize = new Size(420, 300);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            this.AcceptButton = ok;
            // The list that fills the form is added before the bottom-docked button, so the button
            // is docked first and the list fills only the space above it.
            this.Controls.Add(curves);
            this.Controls.Add(ok);
            // Each line is the module number, a colon and the holder's ToString text, in the
            // dictionary's order; envelopes must not be null.
            foreach (KeyValuePair<int, List<InspectraEnvelopeHolder>> entry in envelopes)
                foreach (InspectraEnvelopeHolder holder in entry.Value)
                    curves.Items.Add(entry.Key + ": " + holder);
        }
    }
}
