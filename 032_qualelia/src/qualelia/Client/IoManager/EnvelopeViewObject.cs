/*
 * Pairs one InspectraEnvelope with a list of EnvelopeRow objects, one per entry in its Values,
 * indexed 0 to Count-1. The rows are rebuilt in the same list instance when the envelope is
 * replaced or ReloadBands is called, so holders of EnvelopeRows see the new rows.
 */
using System.Collections.Generic;
using cytaRio.Shared.Inspectra;

namespace qualelia.Client.IoManager
{
    internal class EnvelopeViewObject
    {
        private InspectraEnvelope envelope;
        private List<EnvelopeRow> envelopeRows;

        public EnvelopeViewObject(InspectraEnvelope envelope)
        {
            this.envelope = envelope;
            this.envelopeRows = new List<EnvelopeRow>();
            UpdateEnvelopeRows();
        }

        public string Name
        {
            get
            {
                if (envelope == null)
                {
                    return string.Empty;
                }
                return envelope.Name;
            }
        }

        public virtual InspectraEnvelope Envelope
        {
            get { return envelope; }
            // Replacing the envelope rebuilds the rows at once, so no row keeps pointing at the
            // old envelope.
            set
            {
                envelope = value;
                UpdateEnvelopeRows();
            }
        }

        /// <summary>
        /// Call after bands are added to or removed from the envelope, because the number of rows
        /// is fixed when they are built.
        /// </summary>
        public void ReloadBands()
        {
            UpdateEnvelopeRows();
        }

        public List<EnvelopeRow> EnvelopeRows
        {
            get { return envelopeRows; }
        }

        public void UpdateEnvelopeRows()
        {
            if (envelopeRows == null)
                return;
            envelopeRows.Clear();
            // A null envelope leaves the row list empty.
            if (envelope != null)
            {
                for (int i = 0; i < envelope.Values.Count; i++)
                {
                    envelopeRows.Add(new EnvelopeRow(i, envelope));
                }
            }
        }

        public override string ToString()
        {
            if (envelope == null)
            {
                return string.Empty;
            }
            return envelope.ToString();
        }
    }
}
