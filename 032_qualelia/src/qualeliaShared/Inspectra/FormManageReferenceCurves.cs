// The cycle teach panel (qualelia/Client/InspectraCycleTeachControl.cs) reaches the two reference curve forms from
// "using qualeliaShared", the master fan panel from "using qualeliaShared.Inspectra": one class each.
global using FormManageReferenceCurves = qualeliaShared.Inspectra.FormManageReferenceCurves;
global using FormRefCurveSettings = qualeliaShared.Inspectra.FormRefCurveSettings;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using qualelia;

namespace qualeliaShared.Inspectra
{
    /// <summary>
    /// Manages the reference curves (envelopes) the server keeps per module: one folder per module number under
    /// %serverpath%Envelopes (spectra) or %serverpath%EnvelopesCycle (cycles), one .txt file per curve. ioma reads
    /// them through the envelope storage (EnvelopeServerStorage).
    /// </summary>
    internal class FormManageReferenceCurves : Form
    {
        private readonly EnvelopeSource source;

        public FormManageReferenceCurves(EnvelopeSource source)
        {
            this.source = source;
            this.Text = source == EnvelopeSource.Cycle ? "Reference curves" : "Reference spectra";
        }

        public EnvelopeSource Source
        {
            get { return source; }
        }

        /// <summary>
        /// The server's reference curves per module number, sorted, as the envelope storage (EnvelopeServerStorage) loads
        /// them from the server; null when there are none (no server file handler, no curve folder, or no module folder
        /// holding a curve).
        /// </summary>
        public Dictionary<int, List<InspectraEnvelopeHolder>> ioma()
        {
            Dictionary<int, List<InspectraEnvelopeHolder>> loaded = new EnvelopeServerStorage(source).LoadEnvelopes();
            if (loaded == null)
                return null;
            Dictionary<int, List<InspectraEnvelopeHolder>> result = new Dictionary<int, List<InspectraEnvelopeHolder>>();
            foreach (KeyValuePair<int, List<InspectraEnvelopeHolder>> module in loaded)
            {
                if (module.Value.Count == 0)
                    continue;
                module.Value.Sort();
                result[module.Key] = module.Value;
            }
            return result.Count == 0 ? null : result;
        }
    }
}
