/*
 * Builds a per-signal table of which measuring locations archive each valid analog or digital
 * signal, and with which profile. It writes the table to a tab-separated text file in code page
 * 1252 and reads such a file back into the archiver configuration. Export gathers the valid
 * signals into a list ordered by signal id, then attaches each ML's name and profile name to the
 * matching QdrSignal. SaveCsv writes one row per ML. LoadFile clears every ML's signal list,
 * refills it from the file's rows, then calls Export so the in-memory table matches what was
 * loaded.
 */
using System;
using System.Collections.Generic;


using System.Windows.Forms;
using System.IO;
using System.Text;
using DevExpress.XtraEditors;

using qualelia.Client.Archiver;

using qualelia.Utility;
using qualelia.Client;
using qualelia.Server.Archiver;

using qualelia.IoConfiguration;

using System.Linq;

namespace qualelia.Client.Archiver {
    internal class ExportQdr {

        /// <summary>
        /// Filled by Export in signal-id order. SaveCsv writes whatever this holds, so an empty
        /// list gives a file with only the header.
        /// </summary>
        public List<QdrSignal> signals;

        public ExportQdr() {
            signals = new List<QdrSignal>();
        }
        public void Export(CIoConfig ioConfig, QdrLevelConfiguration qdr) {
            // Keyed by SignalId so Values come out in id order; Add throws if two valid signals
            // share an id.
            SortedList<qualelia.SignalId, QdrSignal> exportsignals = new SortedList<SignalId, QdrSignal>(1000);

            //find signals to be exported
            foreach (CModule m in ioConfig.Modules) {
                // Pass 0 walks the analog signals and pass 1 the digital ones; signals not marked
                // Valid are left out.
                for (int i = 0; i < 2; i++) {
                    CSignal[] sigs = (i == 0) ? m.Analog : m.Digital;
                    foreach (CSignal signal in sigs) {
                        if (signal.Valid) {
                            exportsignals.Add(signal.Id, new QdrSignal(signal));
                        }
                    }
                }
            }


            //for every ml see if those signals are in
            foreach (MLConfiguration ml in qdr.MLs) {
                foreach (ArchiverSignal sig in ml.Signals) {
                    QdrSignal s;
                    // An ML entry whose signal is not a valid signal of ioConfig is ignored.
                    if (exportsignals.TryGetValue(sig.SignalId, out s))
                        s.AddMl(ml.Name, sig.Profile.Name);
                }
            }

            //convert signals from dirty sorted list to simple list
            signals = new List<QdrSignal>(exportsignals.Count);
            signals.AddRange(exportsignals.Values);

        }

        public void SaveCsv(string filename) {
            using (StreamWriter myFile = new StreamWriter(filename, false, Encoding.GetEncoding(1252))) {
                myFile.WriteLine("Id\tSignal name\tUnit\tMeasuring location\tProfile");
                foreach (QdrSignal s in signals) {
                    // With zero MLs the Ml and Profile columns are written empty.
                    if (s.NrMls <= 1) {
                        myFile.Write("{0}\t{1}\t{2}\t{3}\t{4}\r\n", s.Id, s.Name, s.Unit, s.Ml, s.Profile);
                    }
                    else {
                        // Ml and Profile hold parallel \r\n-joined lists built by AddMl, so index
                        // i of both belongs to the same ML. Example: MLs A and B with profiles p1
                        // and p2 give the rows (id, name, unit, A, p1) and (empty, empty, empty,
                        // B, p2).
                        string[] mls = s.Ml.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        string[] profiles = s.Profile.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        for (int i = 0; i < mls.Length; i++)
                            myFile.Write("{0}\t{1}\t{2}\t{3}\t{4}\r\n", (i == 0) ? s.Id : "", (i == 0) ? s.Name : "", (i == 0) ? s.Unit : "", mls[i], profiles[i]);

                    }
                }
            }
        }

        /// <summary>
        /// Replaces the signal lists of the MLs in controllerConfig.QdrLevel with the file's rows,
        /// matching ML and profile names in lower case. A row is skipped if it has fewer than five
        /// tab-separated fields, an empty ML or profile, or a signal, ML or profile that cannot be
        /// found.
        /// </summary>
        public void LoadFile(string filename, CIoConfig ioConfig, ArchiverConfiguration controllerConfig) {
            // FileShare.ReadWrite lets the file be read while another program holds it open for
            // writing.
            using (FileStream fs = System.IO.File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader myFile = new StreamReader(fs, Encoding.GetEncoding(1252))) {
                QdrLevelConfiguration qdr = controllerConfig.QdrLevel;
                Dictionary<string, MLConfiguration> mls = new Dictionary<string, MLConfiguration>(qdr.MLs.Count);
                foreach (MLConfiguration m in qdr.MLs) {
                    // Cleared before reading, so an ML with no rows in the file ends up with no
                    // signals. Adding to the dictionary throws if two ML names are equal once
                    // lower-cased.
                    m.Signals.Clear();
                    mls.Add(m.Name.ToLower(), m);
                }

                String line = myFile.ReadLine();

                CSignal signal = null;
                MLConfiguration currentMl = null;
                Profile currentProfile = null;

                //skip first line
                line = myFile.ReadLine();
                for (; line != null; line = myFile.ReadLine()) {
                    if (line.Length == 0)
                        continue;
                    string[] s = line.Split('\t');
                    if (s.Length >= 5) {
                        // An empty id marks a continuation row as written by SaveCsv and reuses
                        // the previous row's signal. A failed Search leaves signal null, so that
                        // signal's continuation rows are skipped too.
                        if (s[0].Length != 0) {
                            signal = ioConfig.Search(s[0]);
                            if (signal == null)
                                continue;
                        }
                        else if (signal == null)
                            continue;
                        string mlname = s[3].ToLower();
                        if (mlname.Length == 0)
                            continue;
                        // The last ML and profile are cached so consecutive rows with the same
                        // name skip the lookup. A failed TryGetValue leaves currentMl null, so the
                        // next row looks it up again.
                        if (currentMl == null || currentMl.Name.ToLower() != mlname) {
                            if (!mls.TryGetValue(mlname.ToLower(), out currentMl))
                                continue;
                        }
                        string profilename = s[4].ToLower();
                        if (profilename.Length == 0)
                            continue;
                        if (currentProfile == null || currentProfile.Name.ToLower() != profilename) {
                            currentProfile = controllerConfig.GetProfile(profilename);
                            if (currentProfile == null)
                                continue;
                        }
                        // Each accepted row appends a new entry; a row repeated in the file is
                        // added again.
                        currentMl.Signals.Add(new ArchiverSignal(signal.Id, currentProfile));
                    }
                }

                // Rebuilds signals from the updated MLs so a following SaveCsv reflects what was
                // loaded.
                Export(ioConfig, qdr);
            }
        }
    }

    /// <summary>
    /// Holds a copy of a signal's id text, name and unit, plus the MLs and profiles it is archived
    /// with, as two strings kept in step.
    /// </summary>
    internal class QdrSignal {
        private string id;
        private string name;
        private string unit;

        private string mls;
        private string profiles;

        private int nrMls;

        public QdrSignal(CSignal signal) {
            this.id = signal.Id.ToString();
            this.name = signal.Name;
            this.unit = signal.Unit;
            this.mls = "";
            this.profiles = "";
            this.nrMls = 0;
        }

        public string Id {
            get { return id; }
        }

        public string Name {
            get { return name; }
        }

        public string Unit {
            get { return unit; }
        }
        public string Ml {
            get { return mls; }
        }

        public string Profile {
            get { return profiles; }
        }

        public int NrMls {
            get { return nrMls; }
        }

        /// <summary>
        /// The first call assigns directly so there is no leading separator. AddMl("A", "p1") then
        /// AddMl("B", "p2") gives Ml "A\r\nB", Profile "p1\r\np2" and NrMls 2.
        /// </summary>
        public void AddMl(string ml, string profile) {
            if (nrMls == 0) {
                mls = ml;
                profiles = profile;
            }
            else {
                mls = mls + "\r\n" + ml;
                profiles = profiles + "\r\n" + profile;
            }
            nrMls++;
        }
    }
}
