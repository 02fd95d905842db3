using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;
using qualelia;

namespace qualeliaShared.Inspectra
{
    /// <summary>
    /// Manages the reference curves (envelopes) the server keeps per module: one folder per module number under
    /// %serverpath%Envelopes (spectra) or %serverpath%EnvelopesCycle (cycles), one .txt file per curve. ioma reads
    /// them through the server's file handler.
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

        /// <summary>The server folder of the curves of this source.</summary>
        public string ServerDir
        {
            get { return source == EnvelopeSource.Cycle ? "%serverpath%EnvelopesCycle" : "%serverpath%Envelopes"; }
        }

        /// <summary>
        /// The server's reference curves per module number, sorted; null when there are none (no server file handler,
        /// no curve folder, or no module folder holding a curve).
        /// </summary>
        public Dictionary<int, List<InspectraEnvelopeHolder>> ioma()
        {
            IPdaServerFiles files = (iomjp.ape?.ioma as IPdaServerManager2)?.GetServerSideFileHandler();
            if (files == null)
                return null;
            Dictionary<int, List<InspectraEnvelopeHolder>> result = new Dictionary<int, List<InspectraEnvelopeHolder>>();
            try
            {
                foreach (FileSystemEntry entry in files.Browse(ServerDir, false) ?? new FileSystemEntry[0])
                {
                    int module;
                    if (entry.IsFile || !int.TryParse(entry.Name, out module))
                        continue;
                    List<InspectraEnvelopeHolder> holders = new List<InspectraEnvelopeHolder>();
                    foreach (ServerFileInfo file in files.GetFilesInfo(ServerDir + @"\" + module, "*.txt") ?? new ServerFileInfo[0])
                    {
                        string path = File.Exists(file.UNCFileName ?? "") ? file.UNCFileName : file.LocalFileName;
                        InspectraEnvelopeHolder holder = new InspectraEnvelopeHolder(module, source);
                        holder.ParseEnvelopeFile(path);
                        holders.Add(holder);
                    }
                    if (holders.Count == 0)
                        continue;
                    holders.Sort();
                    result[module] = holders;
                }
            }
            catch (Exception ex)
            {
                qualelia.Logging.qualeliaLogger.Log("Error loading reference curves from the server: ", ex);
                return null;
            }
            return result.Count == 0 ? null : result;
        }
    }
}
